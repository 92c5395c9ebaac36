/*
 * Builds the server list. BindServerList adds one prefab row per configured server under
 * listPanel, fills it through ServerListItem and sends its clicks to
 * LoginController.instance.UserSelectServer.
 */
using UnityEngine;

public class UIChangeSelectServerScript : MonoBehaviour {

    public GameObject serverListPrefab;
	// 上一个选择的服务器
    public GameObject lastSelectedServer;

    public GameObject listPanel;
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// 绑定服务器列表
    /// </summary>
    public void BindServerList()
    {
        for (int i = 0; i < SystemConfig.ServerList.Count; i++)
        {
            GameObject go = NGUITools.AddChild(listPanel, serverListPrefab);
            // Rows step down 62 units from y=22: row 0 sits at 22, row 1 at -40 and row 2 at -102.
            go.transform.localPosition = new Vector3(0, 22 - 62 * i, 0);
            go.GetComponent<ServerListItem>().sl = SystemConfig.ServerList[i];
            go.GetComponent<ServerListItem>().SetUIVal();
            go.GetComponent<UIEventListener>().onClick = LoginController.instance.UserSelectServer;
        }
    }
}
