/*
 * Drives a draggable button that is shown only when UIClass.LoginType is facebook. Dragging places
 * it under the pointer in UI units, kept 30 units inside the screen edges. Two clicks in quick
 * succession call OnpressTwice, which acts only while IsCanClick is true: it swaps the icon,
 * starts an endless spin and calls MusicController.Instance.captureWindowPicture.
 */
using UnityEngine;

public class WindowsCauthControls : MonoBehaviour
{
    public UIEventListener CauthButton;
    public static WindowsCauthControls Instance;
    private int ClickTimes;
    public bool IsCanClick = true;
    // Use this for initialization
    void Start()
    {
        ClickTimes = 0;
        this.IsCanClick = true;
        Instance = this;
        CauthButton.onDrag = DraggeButt;
        CauthButton.onClick = PandunTimes;

        if (UIClass.LoginType != "facebook")
        {
            CauthButton.gameObject.SetActive(false);
        }
        else
        {
            CauthButton.gameObject.SetActive(true);
        }
    }
    void DraggeButt(GameObject go, Vector2 xy)
    {
        Vector3 buttonPos = Vector3.zero;
        
        // Pointer pixels are centered and divided by Screen.height/640, giving a UI space 640
        // units tall. Example: on a 1136x640 screen the scale is 1, so x 1130 gives 562, which the
        // next check clamps to 568-30 = 538.
        buttonPos = new Vector3((Input.mousePosition.x - Screen.width / 2) / (Screen.height / 640F), (Input.mousePosition.y - Screen.height / 2) / (Screen.height / 640F), Input.mousePosition.z);

        if (buttonPos.x >= (Screen.width / 2) / (Screen.height / 640F) - 30)
        {
            buttonPos.x = (Screen.width / 2) / (Screen.height / 640F) - 30;
        }
        if (buttonPos.x <= -(Screen.width / 2) / (Screen.height / 640F) + 30)
        {
            buttonPos.x = -(Screen.width / 2) / (Screen.height / 640F) + 30;
        }
        if (buttonPos.y > (Screen.height / 2) / (Screen.height / 640F) - 30)
        {
            buttonPos.y = (Screen.height / 2) / (Screen.height / 640F) - 30;
        }
        if (buttonPos.y <= -(Screen.height / 2) / (Screen.height / 640F) + 30)
        {
            buttonPos.y = -(Screen.height / 2) / (Screen.height / 640F) + 30;
        }
        Debug.Log(buttonPos);
        CauthButton.gameObject.transform.localPosition = buttonPos;
    }
    void PandunTimes(GameObject go)
    {
        // A second click within a second counts. The first click's pending reset still fires one
        // second after that click, so counting restarts then; clicks while ClickTimes is 2 are
        // ignored.
        if (this.ClickTimes == 0)
        {
            this.ClickTimes++;
            Invoke("BackTImes", 1f);
        }
        else if (this.ClickTimes == 1)
        {
            this.ClickTimes++;
            this.Invoke("BackTImes", 2f);
            this.OnpressTwice();
        }
    }
    void BackTImes()
    {
        this.ClickTimes = 0;
    }
    void OnpressTwice()
    {
        if (this.IsCanClick)
        {
            // Within this class, only Start sets IsCanClick back to true.
            this.IsCanClick = false;
            this.CauthButton.transform.GetChild(0).GetComponent<UISprite>().spriteName = "002_jietu2";
            this.CauthButton.transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
           
            TweenRotation spin = this.CauthButton.transform.GetChild(0).gameObject.AddComponent<TweenRotation>();
            spin.from = new Vector3(0, 0, 0);
            spin.to = new Vector3(0, 0, -360);
            spin.style = UITweener.Style.Loop;
            MusicController.Instance.captureWindowPicture();
            Debug.Log("Now Get Windows");
        }
    }

}
