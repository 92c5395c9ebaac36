/*
 * Holds inspector references for a description panel: label, panel object and listener.
 */
using UnityEngine;

public class UIProperyDes : MonoBehaviour
{
		public UIEventListener TutorialAction;
		public UILabel DesInfo;
		public GameObject DesPanel;

}
