using System;
using UnityEngine;

/// <summary>
/// Pages a shop's scroll view; its first child is the content, one screen width a page.
/// </summary>
public class ScrollViewPage : MonoBehaviour
{
    public Action<int> OnPageChange;
    private const float pageWidth = 750;

    public void SetCurIndex(int index)
    {
        Transform content = transform.GetChild(0);
        content.localPosition = new Vector3(-index * pageWidth, content.localPosition.y, content.localPosition.z);
        if (OnPageChange != null)
        {
            OnPageChange(index);
        }
    }
}
