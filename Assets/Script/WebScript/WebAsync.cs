/*
 * Runs an HTTP GET or form POST as a coroutine: the request starts asynchronously, RespCallback
 * fills a shared RequestState on a worker thread, and the coroutine polls each frame until the
 * reply is set and then passes it to result. Two thread-pool waits on the request's handle show a
 * loading alert after 2 seconds and abort after 10, through
 * MusicController.showWebAsyncLoadingAlertState. When UIClass.IsInitSystemData is set, the body is
 * queued line by line into InitSystemData instead of being returned whole.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Net;
using System.Threading;

/// <summary>
/// Carries the request and its reply between the coroutine and the callback thread; reply stays
/// null until RespCallback has stored a result.
/// </summary>
public class RequestState
{
    public WebRequest webRequest = null;
    public string reply = null;
}

public class WebAsync
{

    #region STATIC
    /// <summary>
    /// LOADING is both the number of seconds before the loading alert and the alert state written
    /// on timeout; TIMEOUT is the number of seconds before the request is aborted.
    /// </summary>
    private const int LOADING = 2;
    private const int TIMEOUT = 10;
    #endregion

    public static IEnumerator CheckForMissingURL(string url, System.Action<string> result, string post_string = null,bool showLoaingForWait = true,
        System.Action<RequestState> web_request_state = null)
    {
        // With no network, the request is never started and result receives the error JSON at
        // once.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            result("{\"error\":4}");
            yield break;
        }

        Uri httpSite = new Uri(url);
        WebRequest webRequest = WebRequest.Create(httpSite);
        RequestState requestState = new RequestState();

        if (!string.IsNullOrEmpty(post_string))
        {
            webRequest.Method = "POST";
            byte[] byte_data = Encoding.UTF8.GetBytes(post_string);
            webRequest.ContentType = "application/x-www-form-urlencoded";
            webRequest.ContentLength = byte_data.Length;

            // The body is written synchronously on the calling thread before the response is
            // requested.
            Stream newStream = webRequest.GetRequestStream();
            newStream.Write(byte_data, 0, byte_data.Length);
            newStream.Close();
        }
        else
        {
            webRequest.Method = "GET";
        }

        requestState.webRequest = webRequest;

        if(web_request_state != null)
        {
            web_request_state(requestState);
        }
        IAsyncResult async_result = webRequest.BeginGetResponse(new AsyncCallback(RespCallback), requestState);

        RegisteredWaitHandle loadingWait = null;
        if (showLoaingForWait)
        {
            loadingWait = ThreadPool.RegisterWaitForSingleObject(async_result.AsyncWaitHandle, ScanLoadingCallback, requestState, LOADING * 1000, true);
        }

        RegisteredWaitHandle timeoutWait = ThreadPool.RegisterWaitForSingleObject(async_result.AsyncWaitHandle, ScanTimeoutCallback, requestState, TIMEOUT * 1000, true);

        // IsCompleted can turn true before RespCallback stores reply, so the loop waits for both.
        while(!async_result.IsCompleted || requestState.reply == null)
        {
            yield return null;
        }
        //请求完成后注销等待
        if (loadingWait != null)
        {
            loadingWait.Unregister(null);
        }
        timeoutWait.Unregister(null);

        if (showLoaingForWait)
        {
            MusicController.Instance.showWebAsyncLoadingAlertState = 2;
        }
        // Only an empty reply becomes error 4; an exception message stored by RespCallback is
        // passed to result unchanged.
        if (requestState.reply == string.Empty)
        {
            result("{\"error\":4}");
        }
        else
        {
            result(requestState.reply);
        }

    }

    static private void RespCallback(IAsyncResult asyncResult)
    {
        RequestState requestState = (RequestState)asyncResult.AsyncState;
        WebRequest webRequest = requestState.webRequest;
        try
        {
            String responseString = string.Empty;
            WebResponse webResponse = webRequest.EndGetResponse(asyncResult);
            using (Stream streamResponse = webResponse.GetResponseStream())
            {
                StreamReader readStream = new StreamReader(streamResponse, Encoding.UTF8);
				
                // In this mode, lines are queued until a null or empty line is read, and
                // CurrentLineCount rises once for each queued line: a two-line body adds 2. The
                // loop ends only on a null or empty line, so reply ends up empty and the coroutine
                // reports error 4.
                if (UIClass.IsInitSystemData)
                {
                    string line = readStream.ReadLine();
                    while (!string.IsNullOrEmpty(line))
                    {
                        InitSystemData.DataList.Enqueue(line);
                        line = readStream.ReadLine();
                        InitSystemData.CurrentLineCount++;
                    }
                    responseString = line ?? string.Empty;

                }
                else
                {
                    responseString = readStream.ReadToEnd();

                }
				
            }
            requestState.reply = responseString;
        }
        catch (Exception exception)
        {
            // Aborts and network failures land here, so reply holds the exception text instead of
            // a body.
            requestState.reply = exception.Message;
        }

    }

    /// <summary>
    /// Fires once, either after TIMEOUT seconds or when the request completes. On timeout, the
    /// abort makes EndGetResponse throw, so RespCallback stores the exception message.
    /// </summary>
    static private void ScanTimeoutCallback(object state, bool timedOut)
    {
        if (timedOut)
        {
            RequestState requestState = (RequestState)state;
            if (requestState != null)
            {
                MusicController.Instance.showWebAsyncLoadingAlertState = LOADING;
                requestState.webRequest.Abort();
            }
        }
        else
        {
            RegisteredWaitHandle handle = state as RegisteredWaitHandle;
            if (handle != null)
            {
                handle.Unregister(null);
            }
        }
    }

    /// <summary>
    /// Fires once; if the request is still running after LOADING seconds, it sets the alert state
    /// to 1.
    /// </summary>
    static private void ScanLoadingCallback(object state, bool timedOut)
    {
        if (timedOut)
        {
            RequestState requestState = (RequestState)state;
            if (requestState != null)
            {
                MusicController.Instance.showWebAsyncLoadingAlertState = 1;
            }
        }
        else
        {
            RegisteredWaitHandle handle = state as RegisteredWaitHandle;
            if (handle != null)
            {
                handle.Unregister(null);
            }
        }
    }
}
