/*
 * A raw material intake on a part maker. It accepts only the material number its parent
 * PartMakerScript assigned, and only while that machine reports spare capacity. It then adds one
 * load to the machine and plays a sound.
 */
using UnityEngine;

public class RawMaterialSlotScript : MonoBehaviour {
	
	/// <summary>
	/// Stays 0 until the parent's Awake calls assignRawMaterialType.
	/// </summary>
	int rawMaterialToConsume		= 0;
	
	bool hasMaterial				= false;
	
	float slotCooldownCounter 		= 0.0f;
	float slotCooldownTime			= 2.0f;
	
	void Awake()
	{
		// Every other method reaches the maker through transform.parent, so this slot must be a
		// direct child of it.
		if(gameObject.transform.parent.GetComponent<PartMakerScript>() == null)
		{
			Debug.LogError("Parent doesnt have part maker script!");
		}
	}

	void Update()
	{
		
		// hasMaterial stays true for 2 seconds after a successful take, unless removeMaterial
		// clears it sooner.
		if(hasMaterial)
		{
			slotCooldownCounter -= Time.deltaTime;
			
			if(slotCooldownCounter <= 0)
			{
				hasMaterial = false;
			}			
		}
	}
	
	public bool takeMaterial(int materialNumber)
	{
		bool result = false;
		
		if((rawMaterialToConsume == materialNumber) && (gameObject.transform.parent.GetComponent<PartMakerScript>().hasAvailableRawMaterialCapacity()))

		{			
			hasMaterial = true;
			slotCooldownCounter = slotCooldownTime;
			result = true;			
			gameObject.transform.parent.GetComponent<PartMakerScript>().addRawMaterialLoad();
			
			gameObject.GetComponent<AudioSource>().Play();	// play a "cha-chunk" sound when you drop material in	
		}
		
		return result;
	}
	
	public void removeMaterial()
	{
		if(hasMaterial)
		{
			hasMaterial = false;
		}
	}
	
	public void assignRawMaterialType(int rawMaterial)
	{
		rawMaterialToConsume = rawMaterial;		
	}
	
	public int requiredRawMaterial()
	{
		return rawMaterialToConsume;
	}
	
	public bool partMachineHasRawMaterialCapacity()
	{
		return (gameObject.transform.parent.GetComponent<PartMakerScript>().hasAvailableRawMaterialCapacity());
	}
}
