/*
 * Drives a countdown label on a forgot-password panel. Start hides the label and hooks the
 * get-code button. Each click restarts the count at 60, and a repeating invoke lowers it once per
 * second until zero, then hides the label again.
 */
using UnityEngine;

public class UIForgotPassword : MonoBehaviour {

    public UIInput inputMobile;
    public UIInput inputCode;
    public UIEventListener btnGetCode;
    public UIEventListener btnCancel;
    public UIEventListener btnOK;
    public UILabel lblTime;

    int second = 60;
	
	void Start () 
    {
        NGUITools.SetActive(lblTime.gameObject, false);
        btnGetCode.onClick = GetCode;
	}

    void GetCode(GameObject go)
    {
         MusicCtrl.PlayEffect("button");
        second = 60;
        NGUITools.SetActive(this.lblTime.gameObject, true);
        // Clearing earlier invokes first keeps repeated clicks from stacking a second repeating
        // timer, which would make the count fall twice per second.
        CancelInvoke("DaoJiShi");
        InvokeRepeating("DaoJiShi", 1, 1);
    }

    void DaoJiShi()
    {
        if (second == 0)
        {
			NGUITools.SetActive(this.lblTime.gameObject,false);
            CancelInvoke();
            return;
        }

        
        second--;
        lblTime.text = ChineseConfig.Login[UIClass.LanguangType][8] + second.ToString() + "s)";
    }
}
