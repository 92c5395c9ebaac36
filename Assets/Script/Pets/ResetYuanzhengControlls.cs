/*
 * Sets Changelbl from ChineseConfig.WarshipLbl, indexed by UIClass.LanguangType then 11, and
 * destroys its GameObject when Btn_no is clicked.
 */
using UnityEngine;

public class ResetYuanzhengControlls : MonoBehaviour
{
    public UIEventListener Btn_Use;
    public UIEventListener Btn_no;
    public UILabel Num_UseJuan;
    public UILabel Changelbl;

    // Use this for initialization
    void Start()
    {
        Btn_no.onClick = Quit;
        Changelbl.text = ChineseConfig.WarshipLbl[UIClass.LanguangType][11];
    }

    void Quit(GameObject go)
    {
        Destroy(this.gameObject);
    }
}
