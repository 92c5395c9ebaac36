/*
 * Shows the rewards of a sweep. BindRushData fills the money, exp and level labels and lays out
 * one GetItem icon for each pet and then each item from the UIClass lists. Icons go ten to a page,
 * with pages 588 units apart. Start counts the same two lists to decide paging, and the arrow
 * buttons move between pages by tweening itemTag.
 */
using UnityEngine;

/// <summary>
/// UI rush panel script.
/// </summary>

//扫荡胜利界面
public class UIRushPanelScript : MonoBehaviour 
{
	public UILabel lblRushGet;
	
	public UIEventListener btnClose;
	
	private GameObject rushPrefab;
	
	public UILabel lblGetMoney;

	public UILabel lblGetEXP;

	public UILabel lblCurrenLV;

	public GameObject itemTag;

	public GameObject spRushSuccess;

	public UIEventListener btn_left;

	public UIEventListener btn_right;
	
	//获取宠物的个数
	private int getAllCount;
	
	
	//现在的位置
	private int NowWeizh;
	
	// Use this for initialization
	void Start () 
	{
		lblRushGet.text = ChineseConfig.StageLbl[UIClass.LanguangType][3];
		
		btnClose.onClick = ClosePanel;
		
		getAllCount = UIClass.petList.Count + UIClass.rushGetitemList.Count;
		
		// Ten or fewer rewards fit on one page, so both arrows are hidden; otherwise only the
		// right arrow shows on page 0.
		if(getAllCount <= 10)
		{
			btn_right.gameObject.SetActive(false);
			btn_left.gameObject.SetActive(false);
		}else{
			btn_right.gameObject.SetActive(true);
			btn_left.gameObject.SetActive(false);
		}
		
		btn_right.onClick = ChangeRight;
		btn_left.onClick = ChangeLeft;
		
	}
	
	private void ClosePanel(GameObject go)
	{
		if(UIClass.MusicActive == 1)
		{
			MusicCtrl.PlayEffect("button");
		}
		NGUITools.Destroy(this.gameObject);
	}

	private void ChangeRight(GameObject go){
		NowWeizh++;
		btn_left.gameObject.SetActive(true);
		TweenPosition.Begin(itemTag,0.3f,new Vector3(-588 * NowWeizh,50f,0));
		
		// The last page index is (count-1)/10; e.g. 25 rewards give pages 0-2, and the right arrow
		// hides on page 2.
		if(NowWeizh == (getAllCount-1)/10)
		{
			btn_right.gameObject.SetActive(false);
		}
	}

	private void ChangeLeft(GameObject go){
		NowWeizh--;
		btn_right.gameObject.SetActive(true);
		TweenPosition.Begin(itemTag,0.3f,new Vector3(-588 * NowWeizh,50f,0));
		
		// On page 0 there is nothing further left, so the left arrow hides.
		if(NowWeizh == 0)
		{
			btn_left.gameObject.SetActive(false);
		}
	}
	
	public void BindRushData(string money, string exp)
	{
		lblGetMoney.text = "+" + money;
		lblGetEXP.text = "+" + exp;
		lblCurrenLV.text = PlayerConfig.UserBasic.user_level;

		int i = 0;
		if(UIClass.petList.Count > 0)
		{
			foreach(PlayerStruct.Pet p in UIClass.petList)
			{
				GameObject petObj = NGUITools.AddChild(itemTag,NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
				// Column i%5 every 105, row i%10/5 every 115, page i/10 every 588; e.g. i=17 lands
				// at x -210+210+588 = 588, y -115.
				petObj.transform.localPosition = new Vector3(-210+105*(i%5)+i/10 * 588,0-115 *(i%10/5),0);
				Destroy(petObj.GetComponent<UIPanel>());
				petObj.GetComponent<TipItem>().BindIcon(p.PetID,0);
				i++;
			}
		}
		
		if(UIClass.rushGetitemList.Count > 0)
		{
			foreach(PlayerStruct.Item item in UIClass.rushGetitemList)
			{
				GameObject petObj = NGUITools.AddChild(itemTag,NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
				// Items continue the same counter i, so they fill the slots right after the last
				// pet.
				petObj.transform.localPosition = new Vector3(-210+105*(i%5)+i/10 * 588,0-115 *(i%10/5),0);
				Destroy(petObj.GetComponent<UIPanel>());
				petObj.GetComponent<TipItem>().BindIcon(item.ItemID,int.Parse(item.Amount));
				i++;
			}
		}
		
	}
}
