/*
 * Popup listing the rewards a lottery can give: Start localizes the tip, wires OK to destroy the
 * popup, and Bind lays out one GetItem per id in SystemConfig.LotteryGetList[ShowType].
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryShowCanGetControlls : MonoBehaviour
{
	public UIEventListener Btn_ok;
	public UILabel TipLbl;
	public GameObject ItemList;
	public string ShowType;

	void Start ()
	{
		Btn_ok.onClick = Quit;
		TipLbl.text = ChineseConfig.LotteryLbl [UIClass.LanguangType] [5];
		Bind ();
	}

	private void Quit (GameObject go)
	{
		Destroy (gameObject);
	}

	private void Bind ()
	{
		// ShowType must be set before Start and be a key of LotteryGetList.
		List<string> currentList = (List<string>)SystemConfig.LotteryGetList [ShowType];
		Debug.Log (currentList.Count);
		for (int i = 0; i < currentList.Count; i++) {
			GameObject item = NGUITools.AddChild (ItemList, NetworkResources.GetInstance().UIBundle.Load ("GetItem") as GameObject);
			// Four items per row, 100 units apart: i = 5 gives column 1, row 1, so (-45, 0).
			item.transform.localPosition = new Vector3 (-145 + i % 4 * 100, 100 - i / 4 * 100, 0);
			// The item's own UIPanel is removed and its icons get UIDragScrollView so drags reach
			// a parent scroll view.
			Destroy (item.GetComponent<UIPanel> ());
			item.GetComponent<TipItem> ().Icon.gameObject.AddComponent<UIDragScrollView> ();
			item.GetComponent<TipItem> ().spIcon.gameObject.AddComponent<UIDragScrollView> ();
			item.GetComponent<TipItem> ().BindIcon (currentList [i], 0);
		}
	}
}
