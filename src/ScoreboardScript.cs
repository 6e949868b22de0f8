/*
 * Drives the scoreboard. Named text children show the level, the widget quota and the widgets
 * shipped, and Update runs a shift clock that shows elapsed time as hours:minutes:seconds until
 * getElapsedShiftTime stops it.
 */
using UnityEngine;

public class ScoreboardScript : MonoBehaviour {
	
	RectTransform levelText;
	RectTransform widgetsText;	
	RectTransform widgetsShippedText;	
	RectTransform shiftTimeText;
	
	float shiftTimeElapsed;
	int seconds;
    int minutes;    
    int hours;
	
	bool clockIsTicking = true;

	/// <summary>
	/// Returned by getElapsedShiftTime if the clock is stopped before its first Update.
	/// </summary>
	string formattedTimeString = ("00:00:00");	// default value is a zero'd out clock

	void Awake()
	{
		RectTransform[] children = gameObject.GetComponentsInChildren<RectTransform>();
		
		foreach(RectTransform child in children)
		{
			if(child.transform.gameObject.name == "CurrentLevel")
			{
				levelText = child;
			}
			else if(child.transform.gameObject.name == "WidgetCount")
			{
				widgetsText = child;
			}
			else if(child.transform.gameObject.name == "WidgetsShipped")
			{
				widgetsShippedText = child;
			}
			else if(child.transform.gameObject.name == "ShiftTimeValue")
			{
				shiftTimeText = child;
			}			
		}
		
		if( (!levelText) ||
			(!widgetsText) ||
			(!widgetsShippedText) ||
			(!shiftTimeText) )
		{
			Debug.LogError("cant find a sign text element!");
		}		
	}

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	
		if(clockIsTicking)
		{
			shiftTimeElapsed += Time.deltaTime;
			// Each line casts to int before dividing, so all three use whole seconds. 3725 seconds
			// gives hours 1, minutes 62 % 60 = 2 and seconds 5, formatted as "01:02:05".
			hours = (int)shiftTimeElapsed / 3600;
			minutes = ((int)shiftTimeElapsed / 60) % 60;  
			seconds = (int)shiftTimeElapsed % 60;   
			
			System.TimeSpan formattedTime = new System.TimeSpan(hours,minutes,seconds);
	       	formattedTimeString = string.Format("{0:c}", formattedTime);		
			
			shiftTimeText.GetComponent<UnityEngine.UI.Text>().text = formattedTimeString;
		}
	}	
	
	public string getElapsedShiftTime()
	{
		// Nothing in this class sets clockIsTicking back to true, and resetForNewGame zeroes only
		// the three counts, leaving the clock and elapsed time as they are.
		clockIsTicking = false;	// stop the clock
		
		return formattedTimeString;
	}
	
	public void setLevelNumber(int level)
	{
		levelText.GetComponent<UnityEngine.UI.Text>().text = ("" + level);
	}
	
	public void setWidgetsToShipNumber(int widgetQuota)
	{
		widgetsText.GetComponent<UnityEngine.UI.Text>().text = ("" + widgetQuota);
	}
	
	public void setWidgetsShippedNumber(int widgetCount)
	{
		widgetsShippedText.GetComponent<UnityEngine.UI.Text>().text = ("" + widgetCount);	
	}
	
	public void resetForNewGame()
	{
		setLevelNumber(0);
		setWidgetsToShipNumber(0);
		setWidgetsShippedNumber(0);
	}
}
