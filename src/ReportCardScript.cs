/*
 * Shows an end-of-shift report card built from named UI children. setReportCard fills in the text
 * fields at once, and setReportCardYouDied requests the short failure layout. Both only raise
 * flags, and the next Update builds the layout by enabling the right Image and Text components.
 * Until then, and after dismissReportCard, every element is hidden. Tab closes the card and gives
 * movement and mouse look back to the object named PlayerController.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class ReportCardScript : MonoBehaviour {

	RectTransform reportCardBackground;
	RectTransform reportCardCorrections;
	RectTransform shiftNumberHeadingText;
	RectTransform shiftNumberText;
	RectTransform shiftTimeHeading;
	RectTransform shiftTime;
	RectTransform reportSummaryHeading;
	RectTransform reportSummary;
	RectTransform widgetsShippedText;	
	RectTransform garbageCountText;	
	RectTransform partMakersOnCountText;	
	RectTransform wastedPartCountText;	
	RectTransform partialShipmentCountText;	
	RectTransform overallShiftRating;
	RectTransform shiftLetterGradeText;
	RectTransform youDied;
	RectTransform closeInstructions;
	
	bool reportCardInitialized = false;
	
	/// <summary>
	/// Requests raised by the public setters and cleared by Update once the matching layout has
	/// been built.
	/// </summary>
	bool showReportCardDied = false;
	bool showReportCardRegular = false;
	
	/// <summary>
	/// Keep the colors from setReportCard so Update can apply them again when the regular layout is
	/// shown.
	/// </summary>
	Color mySummaryColor = Color.black;
	Color myLetterGradeColor = Color.black;

	// Use this for initialization
	void Awake () {
	
		// Elements are found by exact object name; any name not found leaves its field null and is
		// reported below.
		RectTransform[] children = gameObject.GetComponentsInChildren<RectTransform>();
		
		foreach(RectTransform child in children)
		{		
			if(child.transform.gameObject.name == "ReportCardBackground")
			{
				reportCardBackground = child;
			}
			else if(child.transform.gameObject.name == "ReportCardCorrections")
			{
				reportCardCorrections = child;
			}
			else if(child.transform.gameObject.name == "ReportShiftNumberHeading")
			{
				shiftNumberHeadingText = child;
			}
			else if(child.transform.gameObject.name == "ReportShiftNumber")
			{
				shiftNumberText = child;
			}
			else if(child.transform.gameObject.name == "ShiftTimeHeading")
			{
				shiftTimeHeading = child;	
			}
			else if(child.transform.gameObject.name == "ShiftTime")
			{
				shiftTime = child;
			}
			else if(child.transform.gameObject.name == "ReportSummaryHeading")
			{
				reportSummaryHeading = child;
			}
			if(child.transform.gameObject.name == "ReportSummary")
			{
				reportSummary = child;
			}
			else if(child.transform.gameObject.name == "WidgetsShippedCount")
			{
				widgetsShippedText = child;	
			}
			else if(child.transform.gameObject.name == "GarbageCount")
			{
				garbageCountText = child;	
			}
			else if(child.transform.gameObject.name == "PartMakersOnCount")
			{
				partMakersOnCountText = child;	
			}
			else if(child.transform.gameObject.name == "WastedPartsCount")
			{
				wastedPartCountText = child;
			}
			else if(child.transform.gameObject.name == "PartialShipmentCount")
			{
				partialShipmentCountText = child;
			}
			else if(child.transform.gameObject.name == "OverallShiftRating")
			{
				overallShiftRating = child;
			}
			else if(child.transform.gameObject.name == "ShiftLetterGrade")
			{
				shiftLetterGradeText = child;
			}
			else if(child.transform.gameObject.name == "YouDied")
			{
				youDied = child;
			}
			else if(child.transform.gameObject.name == "CloseInstructions")
			{
				closeInstructions = child;
			}

		}
		
		// A missing element is only logged; Awake goes on, still hides everything and marks the
		// card initialized.
		if( (!reportCardBackground) ||
			(!closeInstructions) ||
			(!reportCardCorrections) ||
			(!shiftNumberHeadingText) ||
			(!shiftNumberText) ||
			(!shiftTimeHeading) ||
			(!shiftTime) ||
			(!reportSummaryHeading) ||
			(!reportSummary) ||
			(!widgetsShippedText) ||
			(!garbageCountText) ||
			(!partMakersOnCountText) ||
			(!wastedPartCountText) ||
			(!partialShipmentCountText) ||
			(!overallShiftRating) ||
			(!shiftLetterGradeText) ||
			(!youDied) )	
		{
			Debug.LogError("missing a report card element!");
		}	
		
		// The card starts hidden; reportCardInitialized then lets Update act on requests.
		hideAllElements();
		
		reportCardInitialized = true;		
	}
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(reportCardInitialized)
		{		
			// The died request is checked first. If both requests are pending, this layout is
			// built this frame, and the regular layout enables its elements on the next.
			if(showReportCardDied)
			{
				showReportCardDied = false;
				
				// Only show certain things for this report card.
				
				hideAllElements();
				
				// Only these elements appear: the background and corrections images, the shift
				// number heading, the YouDied text, the rating label, a red letter grade of "I"
				// and the close instructions.
				reportCardBackground.GetComponent<UnityEngine.UI.Image>().enabled = true;
				reportCardBackground.GetComponent<UnityEngine.UI.Image>().material.color = Color.white;
				
				reportCardCorrections.GetComponent<UnityEngine.UI.Image>().enabled = true;
				reportCardCorrections.GetComponent<UnityEngine.UI.Image>().material.color = Color.white;				

				shiftNumberHeadingText.GetComponent<UnityEngine.UI.Text>().enabled = true;
			
				youDied.GetComponent<UnityEngine.UI.Text>().enabled = true;
				
				overallShiftRating.GetComponent<UnityEngine.UI.Text>().enabled = true;
				shiftLetterGradeText.GetComponent<UnityEngine.UI.Text>().enabled = true;				
				shiftLetterGradeText.GetComponent<UnityEngine.UI.Text>().color = Color.red;
				shiftLetterGradeText.GetComponent<UnityEngine.UI.Text>().text = "I";
				
				closeInstructions.GetComponent<UnityEngine.UI.Text>().enabled = true;				
				
			}
			else
			{
				if(showReportCardRegular)
				{
					showReportCardRegular = false;
					
					// Enables every Image except ReportCardCorrections and every Text except
					// YouDied; an object carrying both kinds has only its Image enabled.
					RectTransform[] children = gameObject.GetComponentsInChildren<RectTransform>();
					
					foreach(RectTransform child in children)
					{
						if(child.GetComponent<UnityEngine.UI.Image>() != null)
						{
							if(child.transform.name != "ReportCardCorrections")
							{
								child.GetComponent<UnityEngine.UI.Image>().enabled = true;
							}
						}
						else if(child.GetComponent<UnityEngine.UI.Text>() != null)
						{
							if(child.transform.name != "YouDied")
							{					
								child.GetComponent<UnityEngine.UI.Text>().enabled = true;							
							}
						}					
					}
					
					// Colors are reapplied from the values saved by setReportCard after the
					// elements are enabled.
					reportCardBackground.GetComponent<UnityEngine.UI.Image>().material.color = Color.white;
					reportSummary.GetComponent<UnityEngine.UI.Text>().color = mySummaryColor;
					shiftLetterGradeText.GetComponent<UnityEngine.UI.Text>().color = myLetterGradeColor;
				}
			}
			
			// this works because the reportcard will persist outside the game through the level rough into the next time the player enters the shift		
			if(Input.GetKeyDown(KeyCode.Tab))
			{
				dismissReportCard();
			}						
		}
	}
	
	/// <summary>
	/// Disables the Image, or if there is none the Text, on this object and on every RectTransform
	/// beneath it.
	/// </summary>
	public void hideAllElements()
	{
		RectTransform[] children = gameObject.GetComponentsInChildren<RectTransform>();
		
		foreach(RectTransform child in children)
		{
			if(child.GetComponent<UnityEngine.UI.Image>() != null)
			{
				child.GetComponent<UnityEngine.UI.Image>().enabled = false;
			}
			else if(child.GetComponent<UnityEngine.UI.Text>() != null)
			{
				child.GetComponent<UnityEngine.UI.Text>().enabled = false;
			}			
		}		
	}
	
	public void setReportCardYouDied()
	{
		Debug.Log ("show died");
		
		showReportCardDied = true;
	}
	
	/// <summary>
	/// Writes all text at once, turning the counts into strings with "" + value, and saves both
	/// colors. The elements only become visible on the next Update.
	/// </summary>
	public void setReportCard(string summary, Color summaryColor, int shiftNumber, string shiftTimeElapsed, string widgetsShippedString, int garbageCount, int partsMakersOnCount, int wastedPartsCount, int partialShipmentCount, string shiftLetterGrade, Color letterGradeColor)
	{
		showReportCardRegular = true;		
		
		shiftNumberText.GetComponent<UnityEngine.UI.Text>().text = ("" + shiftNumber);
		
		shiftTime.GetComponent<UnityEngine.UI.Text>().text = shiftTimeElapsed;
		
		reportSummary.GetComponent<UnityEngine.UI.Text>().text = summary;
		reportSummary.GetComponent<UnityEngine.UI.Text>().color = summaryColor;
		mySummaryColor = summaryColor;
				
		widgetsShippedText.GetComponent<UnityEngine.UI.Text>().text = widgetsShippedString;
		
		garbageCountText.GetComponent<UnityEngine.UI.Text>().text = ("" + garbageCount);
		partMakersOnCountText.GetComponent<UnityEngine.UI.Text>().text = ("" + partsMakersOnCount);
		wastedPartCountText.GetComponent<UnityEngine.UI.Text>().text = ("" + wastedPartsCount);
		partialShipmentCountText.GetComponent<UnityEngine.UI.Text>().text = ("" + partialShipmentCount);
		
		shiftLetterGradeText.GetComponent<UnityEngine.UI.Text>().text = shiftLetterGrade;
		shiftLetterGradeText.GetComponent<UnityEngine.UI.Text>().color = letterGradeColor;
		myLetterGradeColor = letterGradeColor;
	}
	
	public void dismissReportCard()
	{		
		hideAllElements();

		// GameObject.Find looks up the active object named PlayerController, then the enable flags
		// on its MouseLook and FirstPersonController are set back to true.
		GameObject playerController = GameObject.Find("PlayerController");
		playerController.GetComponent<MouseLook>().enableMouseLook = true;
		playerController.GetComponent<FirstPersonController>().movementEnabled = true;
	}	
}
