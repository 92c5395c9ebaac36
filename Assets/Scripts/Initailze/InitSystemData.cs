/*
 * Runs the pre-game update as a state machine polled from Update. While startStep is 0, it starts
 * the asset download chosen by startDownStep once per startDown flag; when startStep turns
 * positive, it starts DownSystemData once. DownSystemData asks for the line count, requests the
 * list while UIClass.IsInitSystemData is set, and checks that CurrentLineCount reached
 * TotalLineCount. It then parses every queued line with LoadData.LoadSystemData and sets startStep
 * to -1. All counters and the queue are static and are reset in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// 进入游戏前的热更新：依次下载音乐、模型、场景、UI资源包，再下载并解析系统数据
/// startStep：0 未开始，大于0 解析中，小于0 完成
/// </summary>
public class InitSystemData : MonoBehaviour
{
    public static int startStep = 0;
    //资源包下载步骤 1音乐 2模型 3场景 4UI 5完成
    public static int startDownStep = 0;
    public static bool startDown = false;
    public static int CurrentLineCount = 0;
    public static int TotalLineCount = 0;
    //下载到的系统数据行
    public static Queue<string> DataList = new Queue<string>();

    bool dataRequested = false;

    void Awake()
    {
        //资源管理放在不随场景销毁的音乐对象上
        if (MusicController.Instance.GetComponent<NetworkResources>() == null)
        {
            // The component is added only once, so entering the scene again does not stack
            // NetworkResources components.
            MusicController.Instance.gameObject.AddComponent<NetworkResources>();
        }
        // Awake restarts the download at music and drops any lines left in the queue from an
        // earlier run.
        startDownStep = 1;
        startDown = false;
        CurrentLineCount = 0;
        TotalLineCount = 0;
        DataList.Clear();
    }

    void Update()
    {
        if (startStep == 0)
        {
            if (startDown)
            {
                return;
            }
            // The flag is set before the call, so later frames do nothing until startDown is
            // cleared; this class clears it only in Awake.
            startDown = true;
            // A value outside 1-4, such as 5, starts nothing.
            switch (startDownStep)
            {
                case 1:
                    NetworkResources.GetInstance().startDownloadMusic();
                    break;
                case 2:
                    NetworkResources.GetInstance().startDownloadModelRes();
                    break;
                case 3:
                    NetworkResources.GetInstance().startDownloaScene();
                    break;
                case 4:
                    NetworkResources.GetInstance().startDownloaUI();
                    break;
            }
        }
        else if (startStep > 0)
        {
            if (!dataRequested)
            {
                // dataRequested belongs to the instance, so each component starts the data request
                // at most once from Update.
                dataRequested = true;
                StartCoroutine("DownSystemData");
            }
        }
    }

    public IEnumerator DownSystemData()
    {
        string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/config", "act=count", false);
        string requestText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (string value) => { requestText = value; }, httpString[1]));
        JSONObject json = HttpClass.WebReturnDelegate(requestText, this, "DownSystemData");
        if (json == null)
        {
            yield break;
        }
        // count arrives as a string and is parsed; a non-numeric value throws here.
        TotalLineCount = int.Parse(json["count"].Str);
        CurrentLineCount = 0;

        //数据按行下载到DataList，空行结束
        UIClass.IsInitSystemData = true;
        httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/config", "act=list", false);
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (string value) => { requestText = value; }, httpString[1]));
        UIClass.IsInitSystemData = false;
        // Fewer lines than counted means the download is incomplete. The reply goes to
        // WebReturnDelegate so its retry or relogin alert can appear, and nothing is parsed.
        if (CurrentLineCount < TotalLineCount)
        {
            HttpClass.WebReturnDelegate(requestText, this, "DownSystemData");
            yield break;
        }
        //下载完成后解析
        while (DataList.Count > 0)
        {
            // Lines are parsed in the order they arrived.
            LoadData.LoadSystemData(DataList.Dequeue());
        }
        startStep = -1;
    }
}
