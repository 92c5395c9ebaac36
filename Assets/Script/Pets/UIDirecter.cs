/*
 * Shows up to eight direction markers from two bitmask strings. Each DirectorTag index i is tested
 * against the bit stored at directList[i] (1, 2, 4 … 128). A bit present in both masks shows the
 * high sprite, a bit present only in the normal mask shows the normal sprite, and any other case
 * hides the tag. A nonzero order value also sets the sprite of the child named order and halves
 * the markers' scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDirecter : MonoBehaviour
{
    public List<UISprite> DirectorTag;
    private List<int> directList = new List<int>();
    private string directHighName = "010_jt2";
    private string directNormalName = "010_jt1";

    public void SetCurrentDirectorTag(string normalMove="1",string highMove="2",int adjustModleOrder=0)
    {
        if (adjustModleOrder != 0)
        {
            directHighName = "010_jt2";
            directNormalName = "010_jt1";
            string orderName = "004_biaoji" + adjustModleOrder.ToString();
            UISprite currentOrder = this.transform.FindChild("order").GetComponent<UISprite>();
            currentOrder.spriteName = orderName;
            currentOrder.MakePixelPerfect();
        }
        // Both strings must parse as integers, or int.Parse throws. Example: normal "5" and high
        // "4" give tag 0 the normal sprite (bit 1 only in normal) and tag 2 the high sprite (bit 4
        // in both), and hide the rest; a bit set only in high also hides its tag.
        int currentNormalPosition = int.Parse(normalMove);
        int currentHighPosition = int.Parse(highMove); 
        addDirectorValue();
        for (int i = 0; i < DirectorTag.Count; i++)
        {
            int tempNormalMove = currentNormalPosition & directList[i];
            int tempHighMove = currentHighPosition & directList[i];

            if (tempNormalMove > 0 && tempHighMove > 0)
            {
                DirectorTag[i].gameObject.SetActive(true);
                DirectorTag[i].spriteName = directHighName;
             
            }
            else if (tempNormalMove > 0)
            {
                DirectorTag[i].gameObject.SetActive(true);
                DirectorTag[i].spriteName = directNormalName;
            }
            else
            {
               
                DirectorTag[i].gameObject.SetActive(false);
            }
            DirectorTag[i].MakePixelPerfect();
            if (adjustModleOrder != 0)
            {
               
                // Scale is set after MakePixelPerfect, so it is the last size change applied to
                // the marker.
                DirectorTag[i].transform.localScale = adjustScle;
                
            }

        }
    }
    Vector3 adjustScle = new Vector3(0.5f, 0.5f, 1);
    private void addDirectorValue()
    {
        this.directList.Add(1);
        this.directList.Add(2);
        this.directList.Add(4);
        this.directList.Add(8);
        this.directList.Add(16);
        this.directList.Add(32);
        this.directList.Add(64);
        this.directList.Add(128);
    }
}
