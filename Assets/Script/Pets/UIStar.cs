/*
 * Draws a star rating under this transform in one of three ways. With propetYStar set, a single
 * sprite is renamed to the level's star image. Otherwise SetCurrentStarNum spawns one Star prefab
 * per level into starList, and ResetCurrentStar destroys them. SetStarAnimationShow instead spawns
 * LotteryStar prefabs one at a time, every 0.2 seconds, through an Invoke chain that ends when
 * currentStarIndex reaches allStarNum.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStar : MonoBehaviour
{
    private Vector3 starScale = new Vector3(0.5f, 0.5f, 1);
    private float starGap = 20f;
    public bool propetYStar=false;
    public UISprite starSprite;

    private List<GameObject> starList = new List<GameObject>();
    private int currentStarIndex = 0;
    private int allStarNum;
    float starAnimationShowGap = 50;
    Vector3 currentStarShowPosition = Vector3.zero;
    public void SetStarAnimationShow(int starLevel)
    {
        allStarNum = starLevel;
        currentStarIndex = 0;
        // The start x is -(level-1)*25, so stars 50 apart center on zero: level 3 gives -50, 0 and
        // 50. Other levels keep the stored position.
        if (starLevel==2)
	    {
            currentStarShowPosition = new  Vector3(-25,0,0);
	    }
        else if (starLevel == 3)
        {
            currentStarShowPosition = new Vector3(-50, 0, 0);
        }
        else if (starLevel == 4)
        {
            currentStarShowPosition = new Vector3(-75, 0, 0);
        }
        else if (starLevel == 5)
        {
            currentStarShowPosition = new Vector3(-100, 0, 0);
        }
        Invoke("setCurrentStarAnimation", 0.2f);
    }
    void setCurrentStarAnimation()
    {
        if (currentStarIndex < allStarNum)
        {
            // Animated stars are not added to starList, so ResetCurrentStar leaves them in place.
            GameObject temp =  UIClass.GenerateCurrentObj("LotteryStar", this.transform);
            temp.transform.localPosition = currentStarShowPosition;
            temp.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            currentStarShowPosition += new Vector3(starAnimationShowGap, 0, 0);
            currentStarIndex++;
            Invoke("setCurrentStarAnimation", 0.2f);
        }
    }
    public void SetCurrentStarNum(int starLevel,bool positionUpdate=true)
    {
        if (propetYStar)
        {
            starSprite.spriteName = "004_star" + starLevel.ToString();
            starSprite.MakePixelPerfect();
        }
        else
        {
            if (!positionUpdate)
            {
                // starGap is a field, so once it is set to 30 it stays 30 for later calls on this
                // component.
                starGap = 30;
            }
            for (int i = 0; i < starLevel; i++)
            {
                GameObject temp = UIClass.GenerateCurrentObj("Star", this.transform);
                temp.transform.localPosition = new Vector3(i * starGap, 0, 0);
                temp.transform.localScale = starScale;
                temp.GetComponent<UISprite>().depth = 10;
                this.starList.Add(temp);
            }
            if (!positionUpdate)
            {
                return;
            }
            // Shifting the whole object by -(level-1)*starGap/2 centers the row: level 4 with gap
            // 20 puts stars at 0 to 60 and moves the object to -30.
            if (starLevel == 2)
            {

                this.transform.localPosition = new Vector3(-starGap / 2, this.transform.localPosition.y, 0);
            }
            else if (starLevel == 3)
            {
                this.transform.localPosition = new Vector3(-starGap, this.transform.localPosition.y, 0);
            }
            else if (starLevel == 4)
            {
                this.transform.localPosition = new Vector3(-starGap - starGap / 2, this.transform.localPosition.y, 0);
            }
            else if (starLevel == 5)
            {
                this.transform.localPosition = new Vector3(-starGap * 2, this.transform.localPosition.y, 0);
            }
        }

    }
    public void ResetCurrentStar()
    {
        if (propetYStar)
        {
            return;
        }
        for(int i = 0; i<this.starList.Count; i++)
        {
            Destroy(this.starList[i].gameObject);
        }
        // Clearing the list lets the next SetCurrentStarNum start from an empty set.
        this.starList.Clear();
    }


}
