using UnityEngine;

public class WidgetShippingSlotScript : MonoBehaviour
{
	private bool hasWidget = false;
	private bool slotBusy = false;
	private bool slotEnabled = true;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	

	/// <summary>
	/// Refused when the slot is full, busy or disabled; widgetNumber does not affect the result.
	/// </summary>
	public bool takeWidget(int widgetNumber)
	{
		bool succeeded = false;
		
		if (!hasWidget && !slotBusy && slotEnabled)
		{
			hasWidget = true;
			
			succeeded = true;
		}
		
		return succeeded;
	}
	
	public void removeWidgetFromSlot()
	{
		// Clearing an empty slot does nothing.
		if (hasWidget)
		{
			hasWidget = false;
		}
	}

	public bool slotHasWidget()
	{
		return hasWidget;
	}

	public bool isSlotEnabled()
	{
		return slotEnabled;
	}

	/// <summary>
	/// Turns off the collider and all child renderers, and takeWidget refuses from then on; nothing
	/// here re-enables it.
	/// </summary>
	public void disableShippingSlot()
	{
		slotEnabled = false;
		
		gameObject.GetComponent<BoxCollider>().enabled = false;
		Renderer[] rends = gameObject.GetComponentsInChildren<Renderer>();
		
		foreach (Renderer rend in rends)
		{
			rend.enabled = false;
		}
	}
	
	public void makeSlotBusy()
	{
		slotBusy = true;
	}

	public void makeSlotNotBusy()
	{
		slotBusy = false;
	}
	
	public bool slotIsBusy()
	{
		return slotBusy;
	}
}
