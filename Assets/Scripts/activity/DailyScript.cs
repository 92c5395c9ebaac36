/*
 * Copies one Daily record into a row; is_full swaps the progress labels for the hint, the finished
 * marker and the claim button.
 */
using UnityEngine;
using static StructData;

public class DailyScript : MonoBehaviour {

    public UILabel Title;
    public UILabel Lab_Progress;
    public UILabel Lab_ProgressValue;
    public UILabel Content;
    public UISprite Sprite_Icon;
    public UISprite Sprite_Hint;
    public UISprite Is_Finishi;
    public UIButton get_Button;
    public int availableAwardNum;

    public void setDailyInfo(Daily daily)
    {
        Title.text = daily.title;
        Lab_Progress.text = daily.lab_Progress;
        Lab_ProgressValue.text = daily.lab_ProgressValue;
        Content.text = daily.content;
        Sprite_Icon.spriteName = daily.sprite_Icon;
        Lab_Progress.enabled = !daily.is_full;
        Lab_ProgressValue.enabled = !daily.is_full;
        Sprite_Hint.enabled = daily.is_full;
        Is_Finishi.enabled =daily.is_full;
        NGUITools.SetActive(get_Button.gameObject,daily.is_full);  
        // Random.Range with ints excludes the upper bound, so this picks 1 to 5.
        availableAwardNum = Random.Range(1, 6);
    }
}
