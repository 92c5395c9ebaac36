/*
 * Represents one stage button on the stage map. Setting IsNew or IsSelect stores the value and
 * immediately swaps sprites and label colour. Both setters read isActivity only at the moment they
 * run, so isActivity must be set first for the activity sprites to appear. ShowStars turns on the
 * star group and fills the first starNum stars.
 */
using UnityEngine;

public class UIGuanQiaPrefabScript : MonoBehaviour 
{
    public UILabel lblStageName;

    public UISprite spIsNew;

    public UISprite spIsSelect;

    public string stageID;

    private bool isNew = false;

    public bool isActivity = false;

    private bool isSelect = false;
    
    public GameObject AllStars;
    
    public GameObject GuanQiaStar1;
    
    public GameObject GuanQiaStar2;
    
    public GameObject GuanQiaStar3;
    
    public bool IsNew
    {
        get
        {
            return isNew;
        }
        set
        {
            isNew = value;
            // true picks sprite 1 for activity stages and sprite 2 otherwise, false picks sprite
            // 3; MakePixelPerfect resizes to each new sprite.
            if (value)
            {
                if (isActivity)
                {
                    spIsNew.spriteName = "003_guanqiatiaoxin1";
                }
                else
                {
                    spIsNew.spriteName = "003_guanqiatiaoxin2";
                }

                spIsNew.MakePixelPerfect();
            }
            else
            {
                spIsNew.spriteName = "003_guanqiatiaoxin3";
                spIsNew.MakePixelPerfect();
            }
        }
    }

    public bool IsSelect
    {
        get
        {
            return isSelect;
        }
        set
        {
            isSelect = value;
            // Deselecting hides the marker and resets the name to white.
            if (!value)
            {
                NGUITools.SetActive(spIsSelect.gameObject, false);
                lblStageName.color = new Color(1f, 1f, 1f, 1);
            }
            else
            {
                NGUITools.SetActive(spIsSelect.gameObject, true);
                lblStageName.color = new Color(255f / 255f, 233f / 255f, 46f / 255f, 1);
                // Activity stages swap the marker sprite and keep the name white; other stages
                // keep whatever marker sprite they already had and turn yellow.
                if (isActivity)
                {
                    spIsSelect.spriteName = "003_guanqiaxinxi2";
                    lblStageName.color = new Color(1, 1, 1, 1);
                }
            }
        }
    }

	// Use this for initialization
	void Start () 
    {
	}
    
    //展示星星数量
    public void ShowStars(int starNum)
    {
        // All three are reset to the empty star first, so a lower count clears an earlier one;
        // values outside 1-3 leave all three empty.
        AllStars.SetActive(true);
        GuanQiaStar1.GetComponent<UISprite>().spriteName = "003_star_2";
        GuanQiaStar2.GetComponent<UISprite>().spriteName = "003_star_2";
        GuanQiaStar3.GetComponent<UISprite>().spriteName = "003_star_2";
        
        switch(starNum)
        {
            case 1:
            GuanQiaStar1.GetComponent<UISprite>().spriteName = "003_star_1";
            
            break;
            case 2:
            GuanQiaStar1.GetComponent<UISprite>().spriteName = "003_star_1";
            GuanQiaStar2.GetComponent<UISprite>().spriteName = "003_star_1";
            
            break;
            case 3:
            GuanQiaStar1.GetComponent<UISprite>().spriteName = "003_star_1";
            GuanQiaStar2.GetComponent<UISprite>().spriteName = "003_star_1";
            GuanQiaStar3.GetComponent<UISprite>().spriteName = "003_star_1";
            
            break;
            default:
            break;
        }
    }
}
