/*
 * Routes pointer clicks on a UI object to a delegate; Get reuses the object's listener or adds
 * one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hands each click on its object to onClick.
/// </summary>
public class UIEventListener : MonoBehaviour, IPointerClickHandler
{
    public delegate void VoidDelegate(GameObject go, PointerEventData ed);
    /// <summary>
    /// Assigning replaces any earlier handler; while it is null, clicks are ignored.
    /// </summary>
    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject, eventData);
        }
    }
}
