/*
 * Displays one online reward row. Bind takes a three-string entry and compares data[0] with
 * PlayerConfig.UserBasic.Online to choose a claimed, claimable or waiting state. It shows the
 * resource icon for data[1] and the amount in data[2]. While waiting on the current step, the row
 * polls the main scene's countdown every second; after a claim it rebinds the same entry two
 * seconds later.
 */
using UnityEngine;
using System;
using SystemStruct;
using Boomlagoon.JSON;

public class OnlineAwardItem : MonoBehaviour
{
	public UIEventListener Btn_Get;
	public ChangeLanguageTypeSp01 btnwenzi;
	public UISprite IsGetAward;
	public UISprite Icon;
	public UILabel IconAmount;
	public UILabel Lbl_DaoJiShi;
	
	private string[] currentdata;
	
	void Start ()
	{
		Btn_Get.onClick = GetBouns;
	}
	
	
	public void Bind (string[] data)
	{
		currentdata = data;
	
		Debug.LogError (data [0]);
//			在线时间小于等于玩家现在在线时间在线时间进度
		if (int.Parse(PlayerConfig.UserBasic.Online) == 0) {
            // An Online value of 0 shows the greyed button with its collider disabled, whatever
            // data[0] holds.
            Btn_Get.gameObject.GetComponent<UISprite>().spriteName="004_anniu26";
            Btn_Get.gameObject.GetComponent<BoxCollider>().enabled= false;
            btnwenzi.UispName="002_wenzi60";
        }
		else
        if (int.Parse(data[0]) < int.Parse(PlayerConfig.UserBasic.Online))
        {			
			// Entries below Online get the same disabled look, with the countdown hidden.
			Btn_Get.gameObject.SetActive (true);            
            NGUITools.SetActive(Lbl_DaoJiShi.gameObject, false);
            Btn_Get.gameObject.GetComponent<UISprite>().spriteName="004_anniu26";
            Btn_Get.gameObject.GetComponent<BoxCollider>().enabled= false;
            btnwenzi.UispName="002_wenzi60";
        }
        else if (int.Parse(data[0]) == int.Parse(PlayerConfig.UserBasic.Online))
        {
            // For an entry equal to Online, the button is left as it is if the main scene allows
            // claiming; otherwise the countdown shows and GetCurrentDJSTime runs every second from
            // now.
            if (MainSceneContoller.Instance.isCanGetOnlineBouns)
            {                
            }else
            {
            NGUITools.SetActive(Btn_Get.gameObject, false);
            NGUITools.SetActive(Lbl_DaoJiShi.gameObject, true);
            this.InvokeRepeating("GetCurrentDJSTime", 0.0f, 1.0f);
            }
        } else
		{			
			// Entries above Online show a fixed countdown of data[0] minutes plus one second; "3"
			// gives 181 seconds from now.
			NGUITools.SetActive (Btn_Get.gameObject, false);			
			NGUITools.SetActive (Lbl_DaoJiShi.gameObject, true);			
			DateTime tmpday = DateTime.Now.AddSeconds (int.Parse (data [0]) * 60 + 1);
			Lbl_DaoJiShi.text = MusicController.Instance.DaoJiTime (tmpday);
		}
		
		
		// data[1] keys the resource table for the icon, and data[2] is shown as the amount text.
		ResourceType resourcetype = (ResourceType)SystemConfig.ResTable [data [1]];
		Icon.spriteName = resourcetype.Icon;
		IconAmount.text = data [2];
	}

    public void GetCurrentDJSTime()
    {
        // Mirrors the main scene's countdown label with "00:" in front; once claiming is allowed,
        // the repeat stops and the button replaces the countdown.
        Lbl_DaoJiShi.text = "00:"+ MainSceneContoller.Instance.lblonlineDJS.text;
        if (MainSceneContoller.Instance.isCanGetOnlineBouns)
        {
            CancelInvoke("GetCurrentDJSTime");
            NGUITools.SetActive(Btn_Get.gameObject, true);
            NGUITools.SetActive(Lbl_DaoJiShi.gameObject, false);
        }else
        {
            Lbl_DaoJiShi.text = "00:" + MainSceneContoller.Instance.lblonlineDJS.text;
        }
    }
	
	private void GetBouns (GameObject go)
	{		
		// The button's collider is disabled right after the claim call, so it cannot be pressed
		// again before delayReBind refreshes the row.
		MainSceneContoller.Instance.Getzaixianjiangli ();		
		Btn_Get.gameObject.GetComponent<UISprite>().spriteName="004_anniu26";
        Btn_Get.gameObject.GetComponent<BoxCollider>().enabled = false;
        btnwenzi.transform.GetChild(0).GetComponent<UISprite>().spriteName="002_wenzi60";
        btnwenzi.transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
		Debug.Log (PlayerConfig.UserBasic.Online);
        Invoke("delayReBind", 2.0f);
	}
    /// <summary>
    /// 延时2秒后重新刷新数据
    /// </summary>
    private void delayReBind()
    {
        Bind(currentdata);
    }
}
