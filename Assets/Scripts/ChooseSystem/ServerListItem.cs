/*
 * Shows one server row. SetUIVal copies the index and name from sl into labels, and uses the
 * parsed State as an index into the localized state-name table, so sl must be assigned before
 * SetUIVal is called.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ServerListItem : MonoBehaviour {
    
	public UILabel lblServerNo;
	public UILabel lblServerName;
	
	public UILabel lvlServerState;
	public SystemStruct.ServerList sl = new SystemStruct.ServerList();

	// Use this for initialization
	void Start () {
	
	}

    public void SetUIVal()
    {
        lblServerNo.text = sl.Index;
        lblServerName.text = sl.Name;
		lvlServerState.text=ChineseConfig.ServerState[UIClass.LanguangType][int.Parse(sl.State)];
    }
}
