/*
 * Shows five sample gem entries and pops up a gem's details while its icon is held down. Start
 * fills itemList and wires every button's press event to clickBtnDelegate.
 */
using UnityEngine;
using System.Collections;
using static StructData;
public class AvailableAward : MonoBehaviour {

    public UIEventListener[] Butns;
    public GameObject GemInfo;
    public ArrayList itemList = new ArrayList();
    void Start()
    {
        Gem gem;
        gem = new Gem();
        for (int i = 0; i < 5; i++)
        {
            gem.title = "钻石核心" + (i + 1);
            gem.type = "武装" + (i + 1);
            gem.usableProperty = "可用属性";
            gem.jiniangLimit = "AGE0" + (i + 1);
            gem.sprite_Icon = "006_icon";
            gem.propertyAddition = "攻击" + (i + 1);
            itemList.Add(gem);
        }
        foreach (UIEventListener u in Butns)
        {
            u.onPress = clickBtnDelegate;      
        }
    }

    void clickBtnDelegate(GameObject go, bool isPressed)
    {
        // Checked before isPressed, so close and confirm hide the panel on the press itself.
        if (go.name == "Close" || (go.name == "Confirm_button"))
        {
            NGUITools.SetActive(this.gameObject, false); 
            return;
        }
        if (isPressed && go.GetComponent<UISprite>().spriteName == "006_icon")
        {
            // The text after the first three characters of the name is a 1-based index: a name
            // like "btn2" reads itemList[1].
            int num = int.Parse(go.name.Substring(3));
            Gem tempGem = (Gem)itemList[num - 1];
            GemInfo.GetComponent<GemScript>().setgemInfo(tempGem);
            NGUITools.SetActive(GemInfo,true);
        }
        else
        {
            NGUITools.SetActive(GemInfo, false);
        }
    }
}
