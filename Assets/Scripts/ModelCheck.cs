/*
 * Lets a model be spun around its vertical axis by dragging. Start sets it up as an NGUI-clickable
 * object and sizes its collider, scale and facing by IsLittle and From. A press on it arms
 * turnAround, and Update then turns it while the left mouse button is held, stopping on release.
 */
using UnityEngine;

public class ModelCheck : GameBase
{
    public bool IsLittle;
    public int From;
    bool turnAround = false;
    bool StartMoveflg;
    Vector3 StartMoveV3;
    // Use this for initialization
	void Start ()
    {
        NGUITools.SetLayer(gameObject, 5);
        BoxCollider bc = sim.safeGetCompontent<BoxCollider>(this.transform);
        if (Application.loadedLevelName != "Login")
        {
            UIWidget uw = sim.addCompontent<UIWidget>(this.transform);
            uw.depth = 10;
        }
        // Full-size models get a 0.3 collider, a scale of 5000 and a half turn about y, while
        // small ones only change their collider when From is 1.
        if (!IsLittle)
        {
            bc.size = Vector3.one * 0.3f;
            transform.localScale = 5000 * Vector3.one;
            transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            if(From == 1)
            {
                bc.size = Vector3.one * 0.05f;
                bc.center = new Vector3(0,0.022f,0);
            }
        }
        UIEventListener el = sim.safeGetCompontent<UIEventListener>(this.transform);
        el.onPress = PressEventHandle;
	}
    void PressEventHandle(GameObject pt, bool press)
    {
        if (press)
        {
            turnAround = true;
        }
    }
	// Update is called once per frame
	void Update () {
        if (turnAround)
        {
            if (Input.GetMouseButtonDown(0))
            {
                StartMoveflg = false;
                StartMoveV3 = Input.mousePosition;
                StartMoveflg = true;
            }
            if (Input.GetMouseButtonUp(0))
            {
                StartMoveflg = false;
                turnAround = false;
            }
            if (StartMoveflg)
            {
                // Horizontal drag becomes yaw at 2 degrees per pixel, eased by Lerp with t equal
                // to deltaTime times 20; a 10 px move to the left sets a target 20 degrees ahead.
                Vector3 StopV3 = new Vector3(0, this.transform.localEulerAngles.y + (StartMoveV3.x - Input.mousePosition.x) * 2, 0);
                this.transform.localEulerAngles = Vector3.Lerp(this.transform.localEulerAngles, StopV3, Time.deltaTime * 20);
                StartMoveV3 = Input.mousePosition;
            }
        }
	}
}
