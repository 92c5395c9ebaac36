/*
 * Drives the countdown label on one activity-map entry. When IsNeedShowTime is set before Start
 * runs, showTime runs once a second. Each run splits Duration (seconds) into zero-padded hours,
 * minutes and seconds. It then picks a text template and colour from IsOpen, IsClose and the sign
 * of Duration, and decrements Duration. The public fields are filled in by the code that builds
 * the entry, so they must be in place before Start.
 */
using UnityEngine;

public class UIActTimeShow : MonoBehaviour {
	public UILabel lblTime;
	public int Duration;
	public int Limit;
	public bool IsOpen;
	public bool IsClose;
	public bool IsNeedShowTime;
	public UILabel lblNums;
	public string WorldType = string.Empty;

	private int _totleTime;
	public UILabel Lables;
	// Use this for initialization
	void Start () {
		Lables.text = ChineseConfig.ActivityTips[UIClass.LanguangType][13];
		if(IsNeedShowTime){
			// A zero delay fills the label on the first call, then every second after that; the
			// only CancelInvoke here is the 1069 branch.
			InvokeRepeating("showTime",0,1f);
		}
	}
	
	private void showTime(){

		// The working value is reloaded from Duration on every tick, so the display always follows
		// the decremented Duration rather than a separate counter.
		_totleTime = Duration;

		if(this.gameObject.name == "1069")
		{
            lblTime.text = ChineseConfig.ActivityTips[UIClass.LanguangType][12];
			CancelInvoke("showTime");
			return;
		}
		
		// Once the countdown has passed zero, adding Limit shows the time left in the window; e.g.
		// Duration -10 with Limit 3600 gives 3590, shown as 00:59:50.
		if(_totleTime<0)
		{
			_totleTime += Limit;
		}
		
		// Worked example: 3725 seconds gives hour 1, minute (3725-3600)/60 = 1 and second 5,
		// displayed as 01:01:05.
		int hour = _totleTime/3600;
		string _hour = hour >= 10 ? hour.ToString() : "0" + hour.ToString();
		int minute = (_totleTime-(hour*3600))/60;
		string _minute = minute >= 10 ? minute.ToString() : "0" + minute.ToString();
		
		int second = _totleTime%60;
		string _second = second >= 10 ? second.ToString() : "0" + second.ToString();
		
		if(IsOpen)
		{
			if(Duration<0)
			{
				lblTime.text = ChineseConfig.ActivityTips[UIClass.LanguangType][2];
				lblTime.color = new Color(230f/255f,220f/255f,9f/255f);
				lblNums.color = new Color(230f/255f,220f/255f,9f/255f);
			}else{
				lblTime.text = string.Format(ChineseConfig.ActivityTips[UIClass.LanguangType][0],_hour,_minute,_second);
				lblTime.color = new Color(1,78f/255f,35f/255f);
				lblNums.color = new Color(1,78f/255f,35f/255f);
			}
		}else if(IsClose)
		{
			lblTime.text = ChineseConfig.ActivityTips[UIClass.LanguangType][2];
			lblTime.color = new Color(1,78f/255f,35f/255f);
			lblNums.color = new Color(1,78f/255f,35f/255f);

		}
		else{
			if(Duration<0)
			{
				lblTime.text = string.Format(ChineseConfig.ActivityTips[UIClass.LanguangType][0],_hour,_minute,_second);
				// The null check keeps later ticks from adding a second listener to the same
				// object.
				if(this.gameObject.GetComponent<UIEventListener>() == null)
                    this.gameObject.AddComponent<UIEventListener>().onClick = UIGuanQiaAct.Instance.OpenGuanQia;

				lblTime.color = new Color(1,78f/255f,35f/255f);
				lblNums.color = new Color(1,78f/255f,35f/255f);
			}else{
				lblTime.text = string.Format(ChineseConfig.ActivityTips[UIClass.LanguangType][1],_hour,_minute,_second);
				lblTime.color = new Color(230f/255f,220f/255f,9f/255f);
				lblNums.color = new Color(230f/255f,220f/255f,9f/255f);
			}
		}
		
		// Decremented after drawing, so the next tick shows one second less.
		Duration--;
		
	}
	
}
