/*
 * Drives a shop panel with two views, ChongZhi and TeQuan, that one button toggles between. Start
 * binds each left-side button to clickBtnDelegate and shows VIP progress from fixed level and
 * amount values. It then fires the handler for Butns[3], builds 20 randomized gem entries into
 * Grid and sizes the scroll bar. clickBtnDelegate switches views or pages through VIP levels,
 * keeping curShowVipLevel and the digit sprites of the current, lower and higher level in step.
 */
using UnityEngine;
using System.Collections;

public class Shopping : MonoBehaviour
{
	public UIEventListener[] Butns;//左侧复选框按钮

	public GameObject ChongZhi;
	public GameObject TeQuan;
	
	public UISprite curVipLevelSprite;
	public UISprite nextVipLevelSprite;
	public UISprite curVipLevelSprite_1;
	public UISprite nextVipLevelSprite_1;
	
	public UISprite[] vipShowFirst;
	public UISprite[] vipShowSecond;
	
	public GameObject tequanGrid;
	public GameObject nextVipRequireObj;
	public GameObject topVipLevelObj;
	public UILabel Label_ChargeNum;
	public UISprite VipValue;
	public UILabel Label_HowNum;
	public GameObject ScrollBar;//充值滚动条
	ArrayList itemList = new ArrayList();
	/// <summary>
	/// Alternates between 1 and -1; with 1, the next TeQuanBtn click opens TeQuan.
	/// </summary>
	int swichType = 1;
	int curShowVipLevel = 1;//默认显示下一级
	int totalVipLevel = 11;
	public GameObject Grid;//充值item，grid
	void Start()
	{
		foreach (UIEventListener btn in Butns)
		{
			btn.onClick = this.clickBtnDelegate;//给左侧复选框按钮绑定事件监听 该方法需要一个GameObject类型参数
		}
		
		int vipLevel = 1; //vip等级
		int chargeNum = 5;//当前充值数量
		//VIP等级需要的充值数值
		int[] vipNeedValue = new int[] {10,50,100,500,1000,2500,8000,15000,30000,50000,100000};
		if(vipLevel == vipNeedValue.Length)
		{
			NGUITools.SetActive(nextVipRequireObj,false);
			NGUITools.SetActive(topVipLevelObj,true);
			curVipLevelSprite.spriteName = "005_shuzi1";
			curVipLevelSprite_1.spriteName = "005_shuzi"+(vipLevel-10);
			NGUITools.SetActive(curVipLevelSprite_1.gameObject,true);
			Label_ChargeNum.text=chargeNum+"/"+vipNeedValue[vipLevel-1];
			VipValue.fillAmount = 1;
		}
		else
		{
			NGUITools.SetActive(nextVipRequireObj,true);
			NGUITools.SetActive(topVipLevelObj,false);
			// With the values above, 50 - 5 = 45 is shown as the remaining amount, the count reads
			// 5/50 and the bar fills to 0.1.
			Label_HowNum.text="充值"+(vipNeedValue[vipLevel]-chargeNum);
			Label_ChargeNum.text=chargeNum+"/"+vipNeedValue[vipLevel]; 
			VipValue.fillAmount = (float)chargeNum/(float)vipNeedValue[vipLevel];
			// Levels of 10 or more use two sprites, the first with suffix 1 and the second with
			// suffix level minus 10, so 11 gives 1 and 1. A single-digit level uses one sprite
			// shifted 10 units to the right.
			if(vipLevel>=10)
			{
				curVipLevelSprite.spriteName = "005_shuzi1";
				curVipLevelSprite_1.spriteName = "005_shuzi"+(vipLevel-10);
                NGUITools.SetActive(curVipLevelSprite_1.gameObject, true);
            }else{
				curVipLevelSprite.transform.localPosition += new Vector3(10,0,0);
				curVipLevelSprite.spriteName = "005_shuzi"+vipLevel;
			}
			
			// The next level is split from 9 upward, because 9 + 1 already needs two sprites.
			if(vipLevel>=9)
			{
				nextVipLevelSprite.spriteName = "005_shuzi1";
				nextVipLevelSprite_1.spriteName = "005_shuzi"+(vipLevel-9);
                NGUITools.SetActive(nextVipLevelSprite_1.gameObject, true);
			}else{
				nextVipLevelSprite.spriteName = "005_shuzi"+(vipLevel+1);
			}
		}
		curShowVipLevel = vipLevel+1;
		
		
		// Runs the click handler once for Butns[3], so the panel starts in the state that button
		// selects.
		clickBtnDelegate(Butns[3].gameObject);
		//测试数据**************************
		ShopStructData.Gem gem;
		gem = new ShopStructData.Gem ();
		int gemNum = 20;//充值方式数量
		for(int i=0;i<gemNum;i++)
		{
			gem.Label_baoshiCount = (UnityEngine.Random.Range(1, 10)+1000).ToString();
			gem.Label_info = "充值" + UnityEngine.Random.Range(1, 10).ToString();
			gem.Label_price = "充值" + UnityEngine.Random.Range(1, 10).ToString();
			if(UnityEngine.Random.Range(0,2) == 1)
			{
				gem.is_TuiJian = true;
			}else{
				gem.is_TuiJian = false;
			}
			// Gem is a struct, so each Add boxes a copy, and later changes to gem leave the stored
			// entries untouched.
			itemList.Add(gem);//一定是通过CreatItem这个方法添加
		}
		CreatItem(itemList);
		UIScrollBar scollBar = ScrollBar.GetComponent<UIScrollBar>();
		// The bar size is 310 over half the grid height: 20 entries in two columns of 125 units
		// give 310 / 1250 = 0.248.
		scollBar.barSize = 310f/((125*gemNum/2f));
		
	}
	
	
	private void clickBtnDelegate(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		if(go.name == "TeQuanBtn")
		{
			// The caption and visibility read swichType before it flips: with 1, TeQuan shows and
			// its text is rebuilt, and with -1 ChongZhi shows instead.
			go.GetComponentInChildren<UILabel>().text = swichType==1?"充值":"特权";
			NGUITools.SetActive(TeQuan,swichType == 1);
			NGUITools.SetActive(ChongZhi,swichType == -1);
			if(swichType == 1)
			{
				showTequanItems();
			}
			swichType *= -1;
		}
		else if(go.name == "NextPage")
		{
			curShowVipLevel++;
			showTequanItems();
			if(!Butns[3].transform.parent.gameObject.activeSelf)
			{
				NGUITools.SetActive(Butns[3].transform.parent.gameObject,true);
			}
			
			// Slot 0 shows curShowVipLevel, slot 1 the level below it and slot 2 the level above
			// it, each split into two sprites from 10 up. Slot 1 subtracts 11 because its level is
			// one less, and slot 2 subtracts 9 because its level is one more.
			if(curShowVipLevel>=10)
			{
				vipShowFirst[0].spriteName = "005_shuzi1";
				vipShowSecond[0].spriteName = "005_shuzi"+(curShowVipLevel-10).ToString();
                NGUITools.SetActive(vipShowSecond[0].gameObject, true);
			}
			else
			{
				NGUITools.SetActive(vipShowSecond[0].gameObject,false);
				vipShowFirst[0].spriteName = "005_shuzi"+curShowVipLevel.ToString();
			}
			
			if(curShowVipLevel>=totalVipLevel)
			{
				vipShowFirst[1].spriteName = "005_shuzi1";
				vipShowSecond[1].spriteName = "005_shuzi"+(curShowVipLevel-11).ToString();//11
                NGUITools.SetActive(vipShowSecond[1].gameObject, true);
            }
			else
			{
				NGUITools.SetActive(vipShowSecond[1].gameObject,false);
				vipShowFirst[1].spriteName = "005_shuzi"+(curShowVipLevel-1).ToString();
			}
			
			// At totalVipLevel there is no level above, so the parent of Butns[2] is hidden.
			if(curShowVipLevel == totalVipLevel)
			{
				NGUITools.SetActive(Butns[2].transform.parent.gameObject,false);
			}
			else
			{
				NGUITools.SetActive(Butns[2].transform.parent.gameObject,true);
				if(curShowVipLevel>=9)
				{
					vipShowFirst[2].spriteName = "005_shuzi1";
					vipShowSecond[2].spriteName = "005_shuzi"+(curShowVipLevel-9).ToString();
                    NGUITools.SetActive(vipShowSecond[2].gameObject, true);
                }
				else
				{
					NGUITools.SetActive(vipShowSecond[2].gameObject,false);
					vipShowFirst[2].spriteName = "005_shuzi"+(curShowVipLevel+1).ToString();
				}
			}
		}
		else if(go.name == "PrePage")
		{
			curShowVipLevel--;
			showTequanItems();
			if(curShowVipLevel<totalVipLevel && !Butns[2].transform.parent.gameObject.activeSelf)
			{
				NGUITools.SetActive(Butns[2].transform.parent.gameObject,true);
			}else if(curShowVipLevel==totalVipLevel && Butns[2].transform.parent.gameObject.activeSelf)
			{
				NGUITools.SetActive(Butns[2].transform.parent.gameObject,false);
			}
			
			if(curShowVipLevel>=10)
			{
				vipShowFirst[0].spriteName = "005_shuzi1";
				vipShowSecond[0].spriteName = "005_shuzi"+(curShowVipLevel-10).ToString();
                NGUITools.SetActive(vipShowSecond[0].gameObject, true);
            }
			else
			{
				NGUITools.SetActive(vipShowSecond[0].gameObject,false);
				vipShowFirst[0].spriteName = "005_shuzi"+curShowVipLevel.ToString();
			}
			if(curShowVipLevel>=9)
			{
				vipShowFirst[2].spriteName = "005_shuzi1";
				vipShowSecond[2].spriteName = "005_shuzi"+(curShowVipLevel-9).ToString();
                NGUITools.SetActive(vipShowSecond[2].gameObject, true);
            }
			else
			{
				NGUITools.SetActive(vipShowSecond[2].gameObject,false);
				vipShowFirst[2].spriteName = "005_shuzi"+(curShowVipLevel+1).ToString();
			}
			
			// Level 1 has no level below, so the parent of Butns[3] is hidden.
			if(curShowVipLevel == 1)
			{
				NGUITools.SetActive(Butns[3].transform.parent.gameObject,false);
			}
			else
			{
				NGUITools.SetActive(Butns[3].transform.parent.gameObject,true);
				if(curShowVipLevel>=totalVipLevel)
				{
					vipShowFirst[1].spriteName = "005_shuzi1";
					vipShowSecond[1].spriteName = "005_shuzi"+(curShowVipLevel-11).ToString();
                    NGUITools.SetActive(vipShowSecond[1].gameObject, true);
                }
				else
				{
					NGUITools.SetActive(vipShowSecond[1].gameObject,false);
					vipShowFirst[1].spriteName = "005_shuzi"+(curShowVipLevel-1).ToString();
				}
			}
		}
	}
	
	private void showTequanItems()
	{
		// Reuses the first label already under tequanGrid, and adds a TequanItem from the UI
		// bundle only when none exists.
		UILabel tequanLabel = tequanGrid.GetComponentInChildren<UILabel>();
		
		if(tequanLabel == null)
		{
			GameObject tequanItem = NetworkResources.GetInstance().UIBundle.Load("TequanItem",typeof(GameObject))as GameObject;
			tequanItem = NGUITools.AddChild(tequanGrid,tequanItem);
			tequanLabel = tequanItem.GetComponent<UILabel>();
		}
		string strTq = string.Empty;
		// Builds 20 newline-separated lines, each with a random amount from 10 to 499 wrapped in
		// NGUI colour tags [ffc438] and [-].
		for(int i=0;i<20;i++)
		{
			if(i>0)
			{
				strTq = strTq+"\n";
			}
			strTq = strTq + "累计充值 "+"[ffc438]"+UnityEngine.Random.Range(10,500)+"[-]"+" 钻石即可享受该级特权"+"（10）。";
		}

		
		tequanLabel.text = strTq;
	}
	
	/// <summary>
	/// 创建列表
	/// </summary>
	/// <param name="gemList"></param>
	public void CreatItem(ArrayList gemList)
	{
		// Loads the Gem prefab once and writes each entry into the prefab's own ShopGemScript
		// before cloning, so each clone copies that entry's texts and the prefab keeps the last
		// entry's values.
		GameObject gemItem = NetworkResources.GetInstance().UIBundle.Load("Gem",typeof(GameObject)) as GameObject;
		ShopGemScript gemDes =  gemItem.GetComponent<ShopGemScript>();
		int xPos = -200;
		int yPos = 195;
		for(int i=0;i<gemList.Count;i++)
		{
			// Entries go into two columns at x -200 and 200, and y drops by 130 from 195 at each
			// even index, so entries 0 and 1 sit at 65 and entry 2 at -65.
			if(i%2 == 0)
			{
				xPos = -200;
				yPos -= 130;
			}
			else
			{
				xPos = 200;
			}
			ShopStructData.Gem gem = (ShopStructData.Gem)gemList[i];
			gemDes.setgemInfo(gem);
			GameObject go = NGUITools.AddChild(this.Grid,gemItem);
			go.transform.localPosition = new Vector3(xPos,yPos,0);
		}
	}

}
