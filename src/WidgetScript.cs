/*
 * Tracks one widget's shipping slot and whether it has been locked into it. ShippingTrayScript
 * reads both to decide which widgets to destroy.
 */
using UnityEngine;

public class WidgetScript : MonoBehaviour
{
	private bool lockedIn = false;
	private GameObject myShippingSlot;
	public string widgetName = "DEFAULT WIDGET NAME";
	public int widgetNumber;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public bool isLockedIn()
	{
		return lockedIn;
	}
	
	
	public void lockWidgetIn()
	{
		lockedIn = true;

		// Parenting to the slot makes the widget follow the slot's transform from then on.
		if (myShippingSlot)
			gameObject.transform.parent = myShippingSlot.transform;

		else
			Debug.LogError("A widget called '" + gameObject.name + "' was locked in but had no shipping slot! Uh oh.");
		
		
		//	turn it RED
		Renderer[] rends = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer rend in rends)
		{
			// Reading material gives each renderer its own material copy, so only this widget
			// turns red.
			rend.material.color = Color.red;
		}
	}
	
	public void putWidgetInShippingSlot(GameObject shippingSlot)
	{
		myShippingSlot = shippingSlot;
	}
	
	public void removeWidgetFromItsShippingSlot()
	{
		// A slot must already be set. The slot's flag is cleared before the reference is dropped.
		myShippingSlot.GetComponent<WidgetShippingSlotScript>().removeWidgetFromSlot();
		myShippingSlot = null;
	}
	
	public bool widgetIsInShippingSlot()
	{
		return (myShippingSlot != null);
	}
}
