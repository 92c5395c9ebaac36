/*
 * Starts the coroutine named WebRequestMethod on WebRequestObject, either at Start or when
 * clickEvent is clicked; a click also plays the button sound and destroys this object.
 */
using UnityEngine;

public class WebError : MonoBehaviour
{
    public MonoBehaviour WebRequestObject = null;

    public string WebRequestMethod = null;

    public UIEventListener clickEvent;

    public bool autoDelegate;

    // Use this for initialization
    void Start()
    {
        if (autoDelegate)
        {
            AutoDelegate();
        }
        else
        {
            clickEvent.onClick = errorDelegate;
        }
    }

    public void errorDelegate(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        WebRequestObject.StartCoroutine(WebRequestMethod);
        NGUITools.Destroy(gameObject);
    }

    public void AutoDelegate()
    {
        WebRequestObject.StartCoroutine(WebRequestMethod);
    }
}
