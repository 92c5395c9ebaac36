/*
 * Runs a pet detail panel. A pet model is spawned into PetModleTrans, dragging over it spins the
 * model, and three buttons slide side panels in. The exit button closes an open side panel first,
 * and destroys the whole panel only when none is open, as tracked by isOpen. Rotation can begin
 * only after SetCurrentPetModle, because that is where the press handler that sets turnAround is
 * hooked.
 */
using UnityEngine;

public class UIPetDetailPanelController : MonoBehaviour {
    public UIEventListener ExitEvent;
    public UIEventListener PetModleTrans;
    private bool StartMoveflg; //按下的标记
    private Vector3 StartMoveV3;//按下的开始坐标
    private bool turnAround;
    private GameObject petModle;
    public UIEventListener btnUpdate;
    public UIEventListener btnBreak;
    public UIEventListener btnChange;
    public GameObject BreakPanel;
    public GameObject UpdatePanel;
    public GameObject ChangePanel;
    public GameObject MiddlePanel;
    private bool isOpen = false;
    void Start()
    {
        ExitEvent.onClick = ExitEventFunction;
        btnBreak.onClick = ShowBreakPanel;
        btnChange.onClick = ShowChangePanel;
        btnUpdate.onClick = ShowUpdatePanel;
    }

    void Update()
    {
        if (turnAround)
        {

            //按下的处理
            if (Input.GetMouseButtonDown(0))
            {
                StartMoveflg = false;
                StartMoveV3 = Input.mousePosition;
                StartMoveflg = true;
            }


            // Releasing the button ends both the drag and the rotate mode, so the next spin needs
            // a new press on the model.
            if (Input.GetMouseButtonUp(0))
            {
                StartMoveflg = false;
                turnAround = false;
            }


            //拖动的处理
            if (StartMoveflg)
            {         
                //运动映射                
                Vector3 toBeRotat = new Vector3(0, petModle.transform.localEulerAngles.y + (StartMoveV3.x - Input.mousePosition.x) * 2f, 0);
                // Target yaw moves 2 degrees per pixel, opposite to the mouse. At y 170, a move
                // from x 300 to 290 aims at 190, and Lerp by deltaTime*20 covers about a third of
                // that gap at 60 fps. Resetting StartMoveV3 each frame makes the delta per frame
                // rather than total.
                petModle.transform.localEulerAngles = Vector3.Lerp(petModle.transform.localEulerAngles, toBeRotat, Time.deltaTime * 20);
                StartMoveV3 = Input.mousePosition;
                
            }
        }
    }
    void ExitEventFunction(GameObject pt)
    {
        MusicCtrl.PlayEffect("button");
        if (isOpen)
        {
            // Every side panel returns to (300,325) and the middle panel to its origin, undoing
            // whichever Show call ran.
            TweenPosition.Begin(BreakPanel, 0.25f, new Vector3(300, 325, 0));
            TweenPosition.Begin(UpdatePanel, 0.25f, new Vector3(300, 325, 0));
            TweenPosition.Begin(ChangePanel, 0.25f, new Vector3(300, 325, 0));
            TweenPosition.Begin(MiddlePanel, 0.25f, Vector3.zero);
            isOpen = false;
        }
        else
        {
            NGUITools.Destroy(this.gameObject);
        }

    }
    void PressEventHandle(GameObject pt, bool press)
    {
        if (press)
        {
            turnAround = true;
        }

    }
    public void SetCurrentPetModle(string petName)
    {
        // "0" is replaced by a fixed prefab name before loading.
        if (petName == "0")
        {
            petName = "YZ_ZD_000";
        }
        petModle = NGUITools.AddChild(PetModleTrans.gameObject, NetworkResources.GetInstance().getPetModelPrefab(petName));
		petModle.transform.localPosition=new Vector3(10f, -130, 500)
;		petModle.transform.localScale=new Vector3(8000, 8000, 8000);
		petModle.transform.eulerAngles=new Vector3(0, 180, 0);
	    // Layer is set on every descendant, since setting it on the root alone does not change
	    // children.
	    foreach (Transform trans in petModle.GetComponentsInChildren<Transform>())
	    {
	        trans.gameObject.layer = 8;
	    }
        Animator anim=petModle.GetComponent<Animator>();
        anim.SetInteger("state", 0);
        PetModleTrans.onPress = PressEventHandle;

    }
    void ShowUpdatePanel(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        // Each Show call slides only its own panel to (-240,325) and shifts the middle panel to
        // (-200,0); isOpen lets the exit button undo it.
        TweenPosition.Begin(UpdatePanel, 0.25f, new Vector3(-240, 325, 0));
        TweenPosition.Begin(MiddlePanel, 0.25f, new Vector3(-200, 0, 0));
        isOpen = true;
    }
    void ShowBreakPanel(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        TweenPosition.Begin(BreakPanel, 0.25f, new Vector3(-240, 325, 0));
        TweenPosition.Begin(MiddlePanel, 0.25f, new Vector3(-200, 0, 0));
        isOpen = true;
    }
    void ShowChangePanel(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        TweenPosition.Begin(ChangePanel, 0.25f, new Vector3(-240, 325, 0));
        TweenPosition.Begin(MiddlePanel, 0.25f, new Vector3(-200, 0, 0));
        isOpen = true;
    }
}
