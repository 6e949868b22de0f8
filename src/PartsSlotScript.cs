/*
 * Tracks whether a slot holds its required part number. takePart accepts one matching part while
 * the slot is empty, and consumeParts destroys every PartScript object beneath the slot and
 * empties it. disablePartSlot hides the slot and turns off its collider, and nothing here turns it
 * back on.
 */
using UnityEngine;

public class PartsSlotScript : MonoBehaviour {

	public int partRequired;
	
	private bool hasPart = false;
	private bool partSlotEnabled = true;
	
	// Use this for initialization
	void Start () {	
	}

	// Update is called once per frame
	void Update () {	
	}
	
	/// <summary>
	/// Returns false for a wrong number or an already filled slot; it records only the flag, not
	/// the part object.
	/// </summary>
	public bool takePart(int partNumber)
	{
		bool result = false;
		
		if(!hasPart)
		{
			if(partNumber == partRequired)
			{			
				hasPart = true;
				result = true;
			}
		}
		
		return result;
	}
	
	public void consumeParts()
	{		
		if(partSlotEnabled)
		{
			Transform[] children = gameObject.GetComponentsInChildren<Transform>();
			
			foreach(Transform child in children)
			{		
			
				if(child.gameObject.GetComponent<PartScript>())
				{
					Destroy(child.gameObject);
				}	
			}
			
			hasPart = false;		
		}
	}
	
	public bool slotHasPart()
	{
		return hasPart;
	}
	
	public void disablePartSlot()
	{
		if(partSlotEnabled)
		{
			partSlotEnabled = false;
			gameObject.GetComponent<BoxCollider>().enabled = false;
			
			Renderer[] children = gameObject.GetComponentsInChildren<Renderer>();
			
			foreach(Renderer child in children)
			{
				child.enabled = false;
			}		
		}
	}
	
	public bool isPartSlotEnabled()
	{
		return partSlotEnabled;
	}	
}
