/*
 * Starts the eat-and-fade of any raw material inside this trigger that has already been marked
 * consumed, and only logs unconsumed ones.
 */
using UnityEngine;

public class RawMaterialEaterScript : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	/// <summary>
	/// Runs for each physics step a collider stays inside; eatMaterial ignores repeat calls, so
	/// staying in the trigger starts the fade only once.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if(other.gameObject.GetComponent<RawMaterialsScript>() != null)
		{
			if(other.gameObject.GetComponent<RawMaterialsScript>().isConsumed() == true)
			{
				other.gameObject.GetComponent<RawMaterialsScript>().eatMaterial();
			}
			else
			{
				Debug.Log ("unconsumed raw material dropped into raw material eater. Ignoring...");
			}
		}		
	}
}
