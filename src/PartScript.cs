/*
 * Holds a part's number and name and a locked-in flag; lockPartIn sets the flag and tints every
 * renderer under the part gray.
 */
using UnityEngine;

public class PartScript : MonoBehaviour {

	public int partNumber;
	public string partName;
	
	private bool lockedIn = false;

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	public string getPartDescription()
	{
		// For name Gear and number 4 this gives "Gear(4)".
		return (partName + "(" + partNumber + ")");
	}
	
	public bool isLockedIn()
	{
		return lockedIn;
	}
	
	public void lockPartIn()
	{		
		lockedIn = true;
		
		Renderer[] children = gameObject.GetComponentsInChildren<Renderer>();
		
		foreach(Renderer child in children)
		{
	        child.material.color = Color.gray;
		}			
	}
}
