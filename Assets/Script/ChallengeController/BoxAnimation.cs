/*
 * Plays a box-opening sequence chained through NGUI tween finish callbacks. Open sets the item
 * sprite and lifts gai; ReadyHideBox fades gai and schedules HideBox, which fades di while
 * revealing item and scaling it to 2. MoveToTop then moves the whole object to endPos, and Delete
 * invokes callback.
 */
using UnityEngine;

public class BoxAnimation : MonoBehaviour {

	public GameObject di;
	public GameObject gai;
	public GameObject item;
	public delegate void voidDelegate();
	public voidDelegate callback;
	public Vector3 endPos = new Vector3 (0f, 200f, 0f);
	public string iconid=string.Empty;
	
	void Start () {
	}
	
	public void Open()
	{
		item.GetComponent<UISprite>().spriteName = iconid;
		TweenPosition pos = TweenPosition.Begin(gai,0.25f,new Vector3(-0.5f,50f,0f));
		pos.eventReceiver = gameObject;
		pos.callWhenFinished = "ReadyHideBox";
	}
	
	private void ReadyHideBox()
	{
		TweenColor.Begin(gai, 0.25f, new Color(1, 1, 1, 0));
		// The 0.25 s delay matches gai's fade, so HideBox starts as gai becomes transparent.
		Invoke("HideBox", 0.25f);
	}
	
	private void HideBox()
	{
		TweenColor.Begin(di, 0.25f, new Color(1, 1, 1, 0));
		TweenColor col = TweenColor.Begin(item, 0.25f, new Color(1, 1, 1, 1));		
		TweenScale.Begin(item, 0.5f, new Vector3(2f, 2f, 2f));
		col.eventReceiver = gameObject;
		col.callWhenFinished = "MoveToTop";
	}
	
	private void MoveToTop()
	{
		TweenPosition pos = TweenPosition.Begin(gameObject, 0.25f, endPos);
		pos.eventReceiver = gameObject;
		pos.callWhenFinished = "Delete";
	}
	
	private void Delete()
	{
		// callback is invoked without a null check, so it must be assigned before Open is called.
		callback();
	}
	
}
