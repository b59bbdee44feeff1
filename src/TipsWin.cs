using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class TipsWin : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
       
    }
    // Update is called once per frame
    void Update()
    {

    }
    public void initText(string text)
    {
        // Only the first Text child under this window receives the string.
        GetComponentInChildren<Text>().text = text;
    }
}
