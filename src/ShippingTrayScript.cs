/*
 * Runs a shipping cycle for the tray this script sits on and a scene object named ShippingDoor,
 * advanced one step per frame by Update through an eight-state machine. shipTheTray starts it: the
 * door rises, the tray slides back, the door drops, locked-in widgets are cleared during a
 * one-second wait, then the door rises, the tray returns home and the door closes. Each move uses
 * a fixed per-frame step and snaps to its target once within a tolerance.
 */
using UnityEngine;

public class ShippingTrayScript : MonoBehaviour
{
	private enum eShippingMovementState
	{
		IDLE,
		DOOR_OPENING_TRAY_IN,
		TRAY_MOVING_BACK,
		DOOR_CLOSING_TRAY_OUT,
		WAIT_FOR_NEW_TRAY,
		DOOR_OPENING_TRAY_OUT,
		TRAY_MOVING_IN,
		DOOR_CLOSING_TRAY_IN
	}
	
	/// <summary>
	/// Starts as IDLE, the enum's first value, so Update does nothing until shipTheTray is called.
	/// </summary>
	private eShippingMovementState currentState;

	private Vector3 homePosition = Vector3.zero;
	private Vector3 backPosition = Vector3.zero;
	private float trayCloseEnough = 0.05f;
	private float trayBackDelayCounter = 0.0f;
	private float trayBackDelayTime = 1.0f;
	private Vector3 trayTranslationStepOut = new Vector3(-0.1f, 0, 0);
	private Vector3 trayTranslationStepIn = new Vector3(0.05f, 0, 0);

	private Vector3 shippingDoorOpenStep = new Vector3(0, 0.1f, 0);
	private Vector3 shippingDoorCloseStep = new Vector3(0, -0.25f, 0);
	private Vector3 shippingDoorHomePosition = Vector3.zero;
	private Vector3 shippingDoorOpenPosition = Vector3.zero;
	private float shippingDoorCloseEnough = 0.1f;
	
	private GameObject shippingDoor;
	
	private bool nowShipping = false;
	
	void Awake()
	{
		homePosition = gameObject.transform.position;
		backPosition = homePosition;
		// The back stop is 4 units along negative world x, so at 0.1 per frame the tray takes
		// about 40 frames out and, at 0.05, about 80 frames back, as long as its local x matches
		// world x.
		backPosition.x -= 4.0f;
		
		shippingDoor = GameObject.Find("ShippingDoor");
		
		if (!shippingDoor)
			Debug.LogError("cant find shipping door");
		
		shippingDoorHomePosition = shippingDoor.transform.position;
		shippingDoorOpenPosition = shippingDoorHomePosition;
		// The door's open stop is 1.5 units above its start: about 15 frames rising at 0.1 and 6
		// frames falling at 0.25.
		shippingDoorOpenPosition.y += 1.5f;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (currentState == eShippingMovementState.DOOR_OPENING_TRAY_IN)
		{
			shippingDoor.transform.Translate(shippingDoorOpenStep);

			if (Vector3.Distance(shippingDoor.transform.position, shippingDoorOpenPosition) < shippingDoorCloseEnough)
			{
				shippingDoor.transform.position = shippingDoorOpenPosition;
				currentState = eShippingMovementState.TRAY_MOVING_BACK;
			}
		}
		
		else if (currentState == eShippingMovementState.TRAY_MOVING_BACK)
		{
			transform.Translate(trayTranslationStepOut);
			
			if (Vector3.Distance(transform.position, backPosition) < trayCloseEnough)
			{
				transform.position = backPosition;
				currentState = eShippingMovementState.DOOR_CLOSING_TRAY_OUT;
			}
		}

		else if (currentState == eShippingMovementState.DOOR_CLOSING_TRAY_OUT)
		{
			shippingDoor.transform.Translate(shippingDoorCloseStep);

			if (Vector3.Distance(shippingDoor.transform.position, shippingDoorHomePosition) < shippingDoorCloseEnough)
			{
				shippingDoor.transform.position = shippingDoorHomePosition;
				// Arms the one-second wait, which counts down in seconds through Time.deltaTime
				// rather than in frames.
				trayBackDelayCounter = trayBackDelayTime;
				currentState = eShippingMovementState.WAIT_FOR_NEW_TRAY;
			}
		}
		
		else if (currentState == eShippingMovementState.WAIT_FOR_NEW_TRAY)
		{
			// Runs on every frame of the wait, so widgets locked in during that second are removed
			// too.
			consumeAllShippedWidgets();
			trayBackDelayCounter -= Time.deltaTime;

			if (trayBackDelayCounter <= 0)
			{
				currentState = eShippingMovementState.DOOR_OPENING_TRAY_OUT;
			}
		}

		else if (currentState == eShippingMovementState.DOOR_OPENING_TRAY_OUT)
		{
			shippingDoor.transform.Translate(shippingDoorOpenStep);

			if (Vector3.Distance(shippingDoor.transform.position, shippingDoorOpenPosition) < shippingDoorCloseEnough)
			{
				shippingDoor.transform.position = shippingDoorOpenPosition;
				currentState = eShippingMovementState.TRAY_MOVING_IN;
			}
		}

		else if (currentState == eShippingMovementState.TRAY_MOVING_IN)
		{
			transform.Translate(trayTranslationStepIn);
			
			if (Vector3.Distance(transform.position, homePosition) < trayCloseEnough)
			{
				transform.position = homePosition;
				currentState = eShippingMovementState.DOOR_CLOSING_TRAY_IN;
			}
		}

		else if (currentState == eShippingMovementState.DOOR_CLOSING_TRAY_IN)
		{
			shippingDoor.transform.Translate(shippingDoorCloseStep);

			if (Vector3.Distance(shippingDoor.transform.position, shippingDoorHomePosition) < shippingDoorCloseEnough)
			{
				shippingDoor.transform.position = shippingDoorHomePosition;
				currentState = eShippingMovementState.IDLE;
				// This is the only place nowShipping returns to false, so isCurrentlyShipping
				// stays true until the door is home behind the returned tray.
				nowShipping = false;
			}
		}
	}

	
	/// <summary>
	/// A call mid-cycle restarts from the door-opening step wherever the tray and door currently
	/// are.
	/// </summary>
	public void shipTheTray()
	{
		nowShipping = true;
		currentState = eShippingMovementState.DOOR_OPENING_TRAY_IN;
	}
	
	
	public bool isCurrentlyShipping()
	{
		return nowShipping;
	}
	
	
	private void consumeAllShippedWidgets()
	{
		// Each tagged object must carry a WidgetScript, and it is destroyed only when it is both
		// locked in and holding a slot. Its slot is emptied first so the slot can take a new
		// widget.
		GameObject[] widgetObjects = GameObject.FindGameObjectsWithTag("Widget");

		for (int i = 0; i < widgetObjects.Length; ++i)
		{
			if (widgetObjects[i].GetComponent<WidgetScript>().isLockedIn() &&
			    widgetObjects[i].GetComponent<WidgetScript>().widgetIsInShippingSlot())
			{
				widgetObjects[i].GetComponent<WidgetScript>().removeWidgetFromItsShippingSlot();
				Destroy(widgetObjects[i]);
			}
		}
	}
}
