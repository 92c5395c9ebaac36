/*
 * Popup shown for a task's rewards; during the newbie guide it points a hand at its button and,
 * once that is followed, advances the guide and closes itself.
 */
using UnityEngine;

public class AwardInfo : MonoBehaviour
{
    public GameObject insParent;
    public SpringPosition sp;
    public UIEventListener listener;
    public GameObject HelloBabyTips;
    // Use this for initialization
    void Start()
    {
        // The hello tip appears only at guide step 5, local step 3; otherwise it is destroyed.
        if (NewbieController.Instance != null && NewbieController.Instance.Step == 5 && NewbieController.Instance.localStep == 3)
        {
            NGUITools.SetActive(HelloBabyTips, true);
        }
        else
        {
            NGUITools.Destroy(HelloBabyTips);
        }

        if (NewbieController.Instance != null)
        {
            AlertController.NewbieHand(listener.gameObject.transform.position, false, false, null, Next);
        }
    }
    public void Next()
    {
        NewbieController.Instance.Callback();       //任务奖励下个新手介绍
        Destroy(gameObject);
    }
}
