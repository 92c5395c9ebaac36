/*
 * Registration panel. OnToggleChanged switches the password field between plain and masked input.
 * Register starts OnRegister, which posts the name, password and mobile to the login domain's
 * /user/register. On error 0 it stores the returned user id and adds InitUserData to the
 * LoginController object.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class UIRegisterScript : MonoBehaviour
{
    public UIInput txtUserName;
    public UIInput txtUserPassWord;
    public UIInput txtUserMobile;
    public UIToggle isShowPWD;
    public UIToggle isAgree;
    public UIEventListener btnCancel;
    public UIEventListener btnRegister;
    bool isInit;

    public GameObject darkBG;

    // Use this for initialization
    void Start()
    {
    }

    private void OnToggleChanged()
    {
        // isInit makes the first call do nothing but set the flag, so the toggle event fired
        // during setup leaves the field untouched; every later call applies isShowPWD.
        if (isInit)
        {
            if (isShowPWD.value)
            {
                Debug.Log("show password");
                txtUserPassWord.inputType = UIInput.InputType.Standard;
            }
            else
            {
                Debug.Log("hide passpwrd");
                txtUserPassWord.inputType = UIInput.InputType.Password;
            }
            // Keeps focus on the password input after its input type changes.
            txtUserPassWord.isSelected = true;
        }

        isInit = true;
    }

    private void Register(GameObject go)
    {
        StartCoroutine(OnRegister());
    }

    public IEnumerator OnRegister()
    {
        // Each field is URL-escaped so that & or = typed by the user cannot break the form body.
        string postString = "uname=" + System.Uri.EscapeDataString(txtUserName.value)
            + "&pwd=" + System.Uri.EscapeDataString(txtUserPassWord.value)
            + "&mobile=" + System.Uri.EscapeDataString(txtUserMobile.value);

        string[] httpString = HttpClass.FilterPostString(BasicConfig.LoginDomain + "/user/register", postString, false);

        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) =>
        {
            requestString = value;
        }, httpString[1], true));

        Debua.TORVEFEN(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "OnRegister");
        if (json == null)
            yield break;

        // On error 0 the user id goes to PlayerPrefs under UserID and to PlayerConfig, and
        // PlayerConfig keeps the MD5 of the typed password rather than the password itself.
        if (int.Parse(json["error"].Str) == 0)
        {
			
			
           
            PlayerPrefs.SetString("UserID", json["userid"].Str);
            PlayerConfig.UserID = json["userid"].Str;
            PlayerConfig.UserBasic.pwd = SystemTools.MD5(txtUserPassWord.value);
			// Adds InitUserData, with its login and register coroutines, to the LoginController
			// object.
			LoginController.instance.gameObject.AddComponent<InitUserData>();
        }
    }

    private bool Check()
    {
        bool flag = false;
        if (isAgree.value)
        {
        }

        return flag;
    }
}
