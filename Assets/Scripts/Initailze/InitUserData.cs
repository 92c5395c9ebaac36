/*
 * Coroutines that post the PlayerConfig user name and password to the user API's /login or
 * /register endpoint. Each waits for the reply through WebAsync.CheckForMissingURL and passes it
 * to HttpClass for parsing. Both start nested coroutines on this component, so they run only when
 * started with StartCoroutine on a live instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
public class InitUserData : MonoBehaviour {

	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	
    public IEnumerator SimpleLogin()
    {
        // The credentials are URL-escaped so that characters such as & or = inside them cannot
        // split the form fields.
        string postString = "uname=" + System.Uri.EscapeDataString(PlayerConfig.UserName)
            + "&pwd=" + System.Uri.EscapeDataString(PlayerConfig.PassWord);
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/login", postString, false);

        string requestString = string.Empty;
        // The callback stores the reply in requestString, and the yield waits for the inner
        // coroutine to end before the reply is read below.
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) =>
        {
            requestString = value;
        }, httpString[1], true));

        Debua.TORVEFEN(requestString);
        JSONObject requestJson = HttpClass.WebReturnDelegate(requestString, this, "SimpleLogin");
        // A null parse result ends the coroutine with no further work.
        if (requestJson == null)
            yield break;

        if (int.Parse(requestJson["error"].Str) == 0)
        {
            
        }
    }
	/// <summary>
	/// 用户注册.
	/// </summary>
	/// <returns>The register.</returns>
	public IEnumerator UserRegister() 
	{
		
		string postString = "uname=" + System.Uri.EscapeDataString(PlayerConfig.UserName) + 
			"&mobile=111" +
				"&pwd=" + System.Uri.EscapeDataString(PlayerConfig.PassWord);
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/register", postString, false);

        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) =>
        {
            requestString = value;
        }, httpString[1], true));

        Debua.TORVEFEN(requestString);
        // Registration reads the reply in string form, and a null or empty result stops the
        // coroutine here.
        string request = HttpClass.WebReturnDelegateString(requestString, this, "UserRegister");
		if(string.IsNullOrEmpty(request))
			yield break;
		
		

	}
}
