/*
 * Opens the loading curtain. Open slides the top and bottom panels 1420 units apart over 0.5
 * seconds, and release then hands this object to MemoryManager.release.
 */
using UnityEngine;

public class UILoadingOpen : MonoBehaviour {
    public GameObject top;
    public GameObject bottom;
    public GameObject chilun;
    public GameObject YellowQuan;
    public GameObject neichilun;
    public GameObject centen;

    public GameObject loadingRes;

    // Use this for initialization
	void Start () {
	    
	}

	public void Open()
    {
        TweenPosition.Begin(top, 0.5f, new Vector3(0, 1420, 0));
        TweenPosition.Begin(bottom, 0.5f, new Vector3(0, -1420, 0));

        // The delay equals the tween length, so release runs as the panels finish moving.
        Invoke("release", 0.5f);
    }
    
    public void release()
    {
        MemoryManager.release(gameObject, true);
    }
}
