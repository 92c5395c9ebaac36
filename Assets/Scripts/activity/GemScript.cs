/*
 * Copies a Gem's texts and icon name into the detail labels; AvailableAward calls it before
 * showing the gem popup.
 */
using UnityEngine;
using static StructData;
public class GemScript : MonoBehaviour {

    public UILabel title;
    public UILabel type;
    public UILabel usableProperty;
    public UILabel jiniangLimit;
    public UILabel propertyAddition;
    public UISprite sprite_Icon;

    public void setgemInfo(Gem gem)
    {
        title.text = gem.title;
        type.text = gem.type;
        usableProperty.text = gem.usableProperty;
        jiniangLimit.text = gem.jiniangLimit;
        propertyAddition.text = gem.propertyAddition;
        sprite_Icon.spriteName = gem.sprite_Icon;
    }
}
