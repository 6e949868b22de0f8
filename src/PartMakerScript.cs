/*
 * Runs a part-making machine as a three-state loop in Update: while powered on it checks how many
 * parts its loaded material still covers, raises the load alarm when none remain, and otherwise
 * counts down one cycle and spawns a part. RawMaterialSlotScript feeds it through
 * addRawMaterialLoad after asking hasAvailableRawMaterialCapacity. A new load, or powering off or
 * on, returns the loop to the level check.
 */
using UnityEngine;

public class PartMakerScript : MonoBehaviour {

	enum ePartMakerState
	{
		CHECK_MATERIAL_LEVEL,		
		NEEDS_RAW_MATERIAL,
		MAKING_PART,
		
	};
		
	[Tooltip ("The part this machine makes")]
	public GameObject thePartIMake;
	public GameObject theMaterialINeed;
	
	/// <summary>
	/// Capacity is compared against parts remaining, not loads: with 8 parts remaining the check
	/// passes, and a load of 3 brings the count to 11.
	/// </summary>
	int maxRawMaterialCapacity					= 9;
	/// <summary>
	/// Each load adds 3 parts; at one 8-second cycle per part, a load lasts 24 seconds of powered
	/// running.
	/// </summary>
	int partsPerRawMaterialUnit					= 3;
	int partsRemainingFromCurrentRawMaterial	= 0;

	float partMakingCycleTime					= 8;

	private ePartMakerState currentState		= ePartMakerState.CHECK_MATERIAL_LEVEL;
	private bool machinePoweredOn				= false;
	
	public AudioClip turnMachineOn;
	public AudioClip makeNewPart;
	
	float partMakingCountdown;
	
	Transform partSpawnLocation;
	Transform materialSlot;
	GameObject loadMaterialAlarm;
	
	void Awake()
	{
		Transform[] children = gameObject.GetComponentsInChildren<Transform>();
		
		foreach(Transform child in children)
		{		
		
			if(child.gameObject.name == "PartSpawnLocation")
			{
				partSpawnLocation = child;
			}
			else if(child.gameObject.name == "RawMaterialSlot")
			{
				materialSlot = child;
			}
			else if(child.gameObject.name == "PartsMachineLoadMaterialAlarm")
			{
				loadMaterialAlarm = child.gameObject;
			}			
		}
		
		
		if( (!partSpawnLocation) ||
			(!materialSlot) ||
			(!loadMaterialAlarm) )
		{
			Debug.LogError("Can't find part spawn location or related part");
		}		
		
		// Tells the slot which raw material number to accept, taken from the RawMaterialsScript on
		// the object assigned to theMaterialINeed.
		materialSlot.GetComponent<RawMaterialSlotScript>().assignRawMaterialType(theMaterialINeed.GetComponent<RawMaterialsScript>().rawMaterialNumber);		
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		switch (currentState)
		{

		case ePartMakerState.CHECK_MATERIAL_LEVEL:
		{
			
			if(machinePoweredOn == true)
			{
				// A count at or below zero raises the alarm and leaves this state at once, so the
				// alarm is turned on once per stall rather than every frame.
				if(partsRemainingFromCurrentRawMaterial <= 0)
				{
					currentState = ePartMakerState.NEEDS_RAW_MATERIAL;
					loadMaterialAlarm.GetComponent<PartMachineLoadMaterialAlarm>().turnAlarmOn();
				}
				else
				{
					currentState = ePartMakerState.MAKING_PART;
					partMakingCountdown = partMakingCycleTime;
				}
			}
			
			break;
		}

		case ePartMakerState.NEEDS_RAW_MATERIAL:
		{
		    // Having the raw material added will kick the game loop back into the material level check, so do nothing in update.
		    break;
		}

		case ePartMakerState.MAKING_PART:
		{		
		
			// The countdown is armed only on entry from the level check. The part spawns on the
			// first frame the countdown reaches zero, and the loop then goes back to check the
			// material count.
			if(partMakingCountdown > 0)
			{
				partMakingCountdown -= Time.deltaTime;
				if(partMakingCountdown <= 0)
				{
					Instantiate(thePartIMake, partSpawnLocation.position, partSpawnLocation.rotation);
					partsRemainingFromCurrentRawMaterial--;
					currentState = ePartMakerState.CHECK_MATERIAL_LEVEL;
					gameObject.GetComponent<AudioSource>().clip = makeNewPart;
					gameObject.GetComponent<AudioSource>().Play();
				}
			}			

			break;
		}		
		
		} // switch
		
	}
	
	public void turnOnMachine()
	{
		machinePoweredOn = true;
		// Restarts the cycle from the level check, so a part cut off by powering off starts its
		// countdown again.
		currentState = ePartMakerState.CHECK_MATERIAL_LEVEL;
		gameObject.GetComponent<AudioSource>().clip = turnMachineOn;
		gameObject.GetComponent<AudioSource>().Play();
	}
	
	public void turnOffMachine()
	{
		machinePoweredOn = false;
		// Returning to the level check while unpowered leaves the loop idle there and discards any
		// running countdown.
		currentState = ePartMakerState.CHECK_MATERIAL_LEVEL;
		loadMaterialAlarm.GetComponent<PartMachineLoadMaterialAlarm>().turnAlarmOff();
	}
	
	public void addRawMaterialLoad()
	{
		loadMaterialAlarm.GetComponent<PartMachineLoadMaterialAlarm>().turnAlarmOff();
		partsRemainingFromCurrentRawMaterial += partsPerRawMaterialUnit;
		// A load added mid-cycle leaves the running countdown alone; from any other state the loop
		// restarts at the level check, which ends a NEEDS_RAW_MATERIAL stall.
		if(currentState != ePartMakerState.MAKING_PART)
		{
			currentState = ePartMakerState.CHECK_MATERIAL_LEVEL;
		}
	}
	
	public int getMaxRawMaterialCapacity()
	{
		return maxRawMaterialCapacity;
	}
	
	public bool hasAvailableRawMaterialCapacity()
	{
		return (partsRemainingFromCurrentRawMaterial < maxRawMaterialCapacity);		
	}
	
	public bool isMachinePoweredOn()
	{
		return machinePoweredOn;
	}
}
