/*
 * Makes the object jitter by chaining two 0.04-second NGUI rotation tweens about Z, to 320° and
 * then 359°. Each tween names the other in callWhenFinished, so the loop never stops.
 */
using UnityEngine;

public class NiuDanRotate : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		ZhenZhuan();
	}
	
	void ZhenZhuan(){
		TweenRotation tr = TweenRotation.Begin(this.gameObject,0.04f,Quaternion.Euler(0,0,320));
		tr.eventReceiver = this.gameObject;
		tr.callWhenFinished = "FanZhuan";
	}
	
	void FanZhuan(){
		TweenRotation tr = TweenRotation.Begin(this.gameObject,0.04f,Quaternion.Euler(0,0,359));
		tr.eventReceiver = this.gameObject;
		tr.callWhenFinished = "ZhenZhuan";
	}
}
