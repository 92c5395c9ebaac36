/*
 * Fills AwardList with one "GetItem" prefab per award, loaded from the UI bundle. Items are spaced
 * 100 units apart starting at x=25, so the third item sits at 225. Each item loses its own UIPanel
 * and gets its icon and amount. AwardAmount must be integer text, or int.Parse throws.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVEAwardItem : MonoBehaviour
{
	public GameObject AwardList;
	
	public UILabel AwardQuJian;
	
	void Start ()
	{
	
	}
	
	public void Bind(List<SystemStruct.PVEAward> list)
	{
		for(int i = 0; i < list.Count; i++)
		{
			SystemStruct.PVEAward award = list[i];
			
			GameObject obj = NGUITools.AddChild(AwardList,NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
			obj.transform.localPosition = new Vector3(25 + 100 * i,3,0);
			UIPanel uip = obj.GetComponent<UIPanel>();
			Destroy(uip);
			TipItem tipItem = obj.GetComponent<TipItem>();
			tipItem.BindIcon(award.AwardId,int.Parse(award.AwardAmount));
			
			
		}
	}
}
