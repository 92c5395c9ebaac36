/*
 * Runs the loading transition into the Fight scene. Start closes the top and bottom panels with
 * tweens, and the tween's callback schedules a Spine loading animation and starts ToFight. ToFight
 * loads the scene in the background but holds activation until the animation's End handler sets
 * isAnimationFinish. That flag is the only state passed between the Spine callback and the
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class UILoading : MonoBehaviour {
    public GameObject top;
    public GameObject bottom;
    public GameObject chilun;
    public GameObject YellowQuan;
    public GameObject neichilun;
    public GameObject centen;
    public GameObject loadingRes;

    public UILabel lblLoading;


    bool isBegin = false;
    bool isBeginAdd = false;

    int loadingnum = 0;

    public int ScenesID;

    public GameObject spinechilun;

    public GameObject la;

    AsyncOperation _async;
    // Use this for initialization
    void Start () {
        Close();
	}
	
	// Update is called once per frame
	void Update () {

	     
	}

    void  Close()
    {
        TweenPosition tp1= TweenPosition.Begin(top, 0.5f, new Vector3(0, 142, 0));
        TweenPosition.Begin(bottom, 0.5f, new Vector3(0, -142, 0));
        tp1.eventReceiver = this.gameObject;
        // NGUI calls this method by name on eventReceiver, so the string must match ReadyToStep1
        // exactly.
        tp1.callWhenFinished = "ReadyToStep1";
    }

    void ReadyToStep1()
    {
        
        Invoke("Setp1", 0.5f);
        // The coroutine is started by its name string, so StopCoroutine with that same name can
        // stop it.
        StartCoroutine("ToFight");
    }
    SkeletonAnimation skeletonAnimation;
    bool isAnimationFinish = false;
    public void Event (Spine.AnimationState state, int trackIndex, Spine.Event e) {
        Debug.Log(trackIndex + " " + state.GetCurrent(trackIndex) + ": event " + e + ", " + e.Int);
    }
    void Setp1()
    {

    
        la = NGUITools.AddChild(MusicController.Instance.gameObject, NetworkResources.GetInstance().UIBundle.Load("UILoadingAnimation") as GameObject);


        la.transform.localPosition = new Vector3(1500f, 0f);
        

        skeletonAnimation = la.transform.GetChild(0).gameObject.GetComponent<SkeletonAnimation>();
        skeletonAnimation.state.Event += Event;
        // Every time a track ends, loding_over is queued on track 1. The flag is set only when the
        // entry that ended is loding_over, and that releases ToFight.
        skeletonAnimation.state.End += (state, trackIndex) => {
            Debug.Log("start: " + state.GetCurrent(trackIndex));
            skeletonAnimation.state.AddAnimation(1, "loding_over", false, 0);
            if(state.GetCurrent(trackIndex).ToString()== "loding_over")
            {
                
                isAnimationFinish = true;
            }
            
        };

    }


    void Step2()
    {
        NGUITools.SetActive(centen, true);
        TweenRotation.Begin(centen, 0.3f, Quaternion.Euler(0, 0, 180));
       

        // ShowIsLoading fades centen back and forth, and two seconds later ChangeToOpen picks the
        // next scene from ScenesID.
        Invoke("ShowIsLoading", 0.5f);
    }

    void ShowIsLoading()
    {
        NGUITools.SetActive(loadingRes, true);
        isBeginAdd = true;
        TweenColor tc= TweenColor.Begin(centen, 0.5f, new Color(1, 1, 1, 0.2f));
        tc.style = UITweener.Style.PingPong;
        isBegin = false;
        Invoke("ChangeToOpen", 2f);
    }

    void ChangeToOpen()
    {
        // Only ScenesID 2 leads anywhere. Any other value leaves the scene as it is.
        switch (ScenesID)
        {
            case 2:
                SceneController.enterFight();
                break;
        }
    }



    /// <summary>
    /// 关闭加载并打开战斗节目
    /// </summary>
    /// <returns>The fight.</returns>
    IEnumerator ToFight()
    {
        

        _async = Application.LoadLevelAsync("Fight");
        // With activation held back, the load runs while the animation plays, and the scene
        // switches only after the flag is set.
        _async.allowSceneActivation = false;
        while (! isAnimationFinish)
        {
            // Checks the flag every 0.1 seconds.
            yield return new WaitForSeconds(0.1f);
        }
        _async.allowSceneActivation = true;

        // The animation object is destroyed as soon as activation is allowed.
        Destroy(la);
        yield return _async;
    }

}
