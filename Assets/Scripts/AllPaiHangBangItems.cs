/*
 * Fills one leaderboard row from a PlayerStruct.ListBangInfo record. Bind first draws the rank as
 * sprites or as a plain label, then copies the record's text values into every column label. Type
 * then picks which column group is shown. For some types, a row whose relevant value is "0" is
 * destroyed unless IsYourself is set; when it is set, the row is kept with its rank digits hidden.
 */
using UnityEngine;

public class AllPaiHangBangItems : MonoBehaviour
{
	public UISprite ShiWei;
	public UISprite GeWei;
	public UISprite QianShan;
	public UIPetIcon PetIcon;
	public UILabel Mingci;
	public GameObject WuMing;
	public UILabel Pet_Name;
	public GameObject  List_yuanzheng;
	public GameObject List_Pve;
	public GameObject List_pvp;
	public GameObject List_zhandouli;
	public GameObject List_fuben;
	
	
	public UILabel Pve_DuizhanNums;
	public UILabel Pve_Shenglv;
	public UILabel Pvp_ChangeThings;
	public UILabel Pvp_ShengLv;
	public UILabel Pvp_Rank;
	public UISprite Pvp_duanwei;
	public UILabel Stars_changeThings;
	public UILabel FuBen_Stars;
	public UILabel FuBen_GuanQiaNums;
	public UILabel FuBen_VipLevel;
	public UILabel YuanZ_VipLevel;
	public UILabel YuanZ_GuanQiaNum;
	
	public bool IsYourself=false;
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void Bind(PlayerStruct.ListBangInfo Items,int ListNums ,int Type){
		// All rank displays start hidden so that only the one picked by the branches below ends up
		// visible.
		QianShan.gameObject.SetActive(false);	
		GeWei.gameObject.SetActive(false);	
		ShiWei.gameObject.SetActive(false);	
		if(Mingci!=null){
			Mingci.gameObject.SetActive(false);	
		}
 
		// Ranks up to 3 (and 0 or below) use one sprite found by subtraction: rank 1 gives
		// "009_wenzi18" and rank 3 gives "009_wenzi16".
		if(ListNums<=3){
			QianShan.gameObject.SetActive(true);
			QianShan.spriteName = "009_wenzi"+(19-ListNums).ToString ();
			QianShan.MakePixelPerfect();
		}
		else if(ListNums<10){
			GeWei.gameObject.SetActive(true);
			
			// Ranks 4 to 9 append the rank to a fixed prefix, so rank 7 becomes "009_shuzi_17".
			GeWei.spriteName = "009_shuzi_1"+ListNums.ToString ();
			GeWei.MakePixelPerfect();
			
		}
		else if(ListNums<100){
			// Two-digit ranks are split into digits. Rank 42 gives gewei 2 and shiwei 4, so the
			// sprites are "009_shuzi_12" and "009_shuzi_14". A zero units digit, as in 40, uses
			// "009_shuzi_20" instead of "009_shuzi_10".
			int gewei = ListNums%10;
			int shiwei = ListNums/10;
			
			GeWei.gameObject.SetActive(true);
			GeWei.spriteName = "009_shuzi_1"+gewei.ToString ();
			if(gewei==0){
				GeWei.spriteName = "009_shuzi_20";
			}
			GeWei.MakePixelPerfect();
			ShiWei.gameObject.SetActive(true);
			ShiWei.spriteName = "009_shuzi_1"+shiwei.ToString ();
			ShiWei.MakePixelPerfect();
		}
		else{
			Mingci.gameObject.SetActive(true);	
			Mingci.text =ListNums.ToString ();
		}
		Pet_Name.text = Items.Name;
		PetIcon.Pet.AutoPetID="0";
		PetIcon.Pet.PetID = Items.LeaderPetId;
		PetIcon.Pet.Level = Items.LeaderLevel;
		PetIcon.SetPetInfo ();
		
		PetIcon.DisablePressAction=true;
		PetIcon.ClearStateAndLock=true;
		PetIcon.collider.enabled=false;
		FuBen_GuanQiaNums.text = Items.NormalGuanqiaNums;
		FuBen_Stars.text = Items.NormalStarsNums;
		FuBen_VipLevel.text = Items.VipLevel;
		YuanZ_VipLevel.text = Items.VipLevel;
		YuanZ_GuanQiaNum.text = Items.YuanZGuanQiaNums;
		Pve_DuizhanNums.text = Items.PveWinTimes;
		Pve_Shenglv.text = Items.PveShenglv+"%";
		Pvp_ShengLv.text = Items.PvpShenglV+"%";
		Pvp_Rank.text = Items.PvpJiFen;
		// Every column group is hidden first and the switch turns on only the one that matches
		// Type. A Type outside 1 to 10 leaves them all hidden.
		List_Pve.SetActive(false);
		List_pvp.SetActive(false);
		List_zhandouli.SetActive(false);
		List_fuben.SetActive(false);
		List_yuanzheng.SetActive(false);
		switch(Type)
		{
		 case 1:
			List_Pve.SetActive(true);
			break;
		 case 2:
			
			if(Items.PvpJiFen=="0"&&!IsYourself){
				// Unity defers Destroy, so the rest of this case still runs on the row being
				// removed. That includes the int.Parse below, which succeeds on "0".
				Destroy(gameObject);
			}
			else if(Items.PvpJiFen=="0"&&IsYourself){
				QianShan.gameObject.SetActive(false);	
				GeWei.gameObject.SetActive(false);	
				ShiWei.gameObject.SetActive(false);
				// Your own zero-score row shows a localized string, indexed by the current
				// language, in place of the points.
				Pvp_Rank.text = ChineseConfig.CompeteBeginTime[UIClass.LanguangType][2];
			}
			List_pvp.SetActive(true); 
			Pvp_duanwei.gameObject.SetActive(true); 
			// The ladder tier is looked up from the numeric PvpJiFen, and its level becomes the
			// suffix of the tier sprite name.
			SystemStruct.PvpLevel CurrentLadder = UIClass.GetCurrentLadderLevel (int.Parse(Items.PvpJiFen));
			Pvp_duanwei.spriteName="009_duanwei"+CurrentLadder.level;
		    break;
		 case 3:
			if(Items.PvpLiansheng=="0"&&!IsYourself){
				Destroy(gameObject);
			}
			else if(Items.PvpLiansheng=="0"&&IsYourself){
				QianShan.gameObject.SetActive(false);	
				GeWei.gameObject.SetActive(false);	
				ShiWei.gameObject.SetActive(false);
				Pvp_Rank.text = ChineseConfig.CompeteBeginTime[UIClass.LanguangType][2];
			}
			List_pvp.SetActive(true); 
			// Cases 3 and 4 reuse the PVP column but hide the tier badge and show their own count
			// in Pvp_ChangeThings.
			Pvp_duanwei.gameObject.SetActive(false); 
			Pvp_ChangeThings.text = Items.PvpLiansheng;
			break;
		 case 4:
			if(Items.PvpWinTimes=="0"&&!IsYourself){
				Destroy(gameObject);
			}
			else if(Items.PvpWinTimes=="0"&&IsYourself){
				QianShan.gameObject.SetActive(false);	
				GeWei.gameObject.SetActive(false);	
				ShiWei.gameObject.SetActive(false);
				Pvp_Rank.text = ChineseConfig.CompeteBeginTime[UIClass.LanguangType][2];
			}
			List_pvp.SetActive(true); 
			Pvp_duanwei.gameObject.SetActive(false); 
			Pvp_ChangeThings.text = Items.PvpWinTimes;
			break;
		 case 5:
			List_zhandouli.SetActive(true);
			Stars_changeThings.text = Items.AllPetZhanli;
			break;
		 case 6:
			List_zhandouli.SetActive(true);
			Stars_changeThings.text = Items.TeamPetZhanli;
			
			break;
		 case 7:
			List_zhandouli.SetActive(true);
			Stars_changeThings.text = Items.AllPetStars;
			break;
		 case 8:
		case 9:
			List_fuben.SetActive(true);
			// Other players' rows are dropped only when both stars and stages are "0". Your own
			// row keeps its rank showing.
			if(Items.NormalStarsNums=="0"&&Items.NormalGuanqiaNums=="0"&&!IsYourself){
				Destroy(gameObject);
			}
			break;
		 case 10:
			List_yuanzheng.SetActive(true);
			if(Items.YuanZGuanQiaNums=="0" && !IsYourself)
			{
				Destroy(gameObject);
				
			}
			else if(Items.YuanZGuanQiaNums=="0"&&IsYourself){
				
				// Your own zero row keeps the expedition column but loses its rank digits, and
				// Pvp_Rank is not rewritten here.
				QianShan.gameObject.SetActive(false);	
				GeWei.gameObject.SetActive(false);	
				ShiWei.gameObject.SetActive(false);
			}

			break;
		}	
	}
}
