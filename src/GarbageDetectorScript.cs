using UnityEngine;

/// <summary>
/// Counts garbage by sphere overlap on demand rather than keeping a running tally.
/// </summary>
public class GarbageDetectorScript : MonoBehaviour {

	public LayerMask garbageMask;
	int currentGarbageCount = 0;
	int maxGarbageCapacity = 10;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//share with garbage value so the garbage alarm can be turned off when it's not full
	public void checkGarbageSensor(){
		//get overlaps
		Collider[] hitColliders = Physics.OverlapSphere(GetComponent<SphereCollider>().transform.position, GetComponent<SphereCollider>().radius, garbageMask);
		Debug.Log("There are " + hitColliders.Length + " colliders in garbage detector");
		// Counts colliders, not objects, so a piece with two colliders on the mask counts twice.
		currentGarbageCount = hitColliders.Length;
	}

	public int getCurrentGarbageCount(){
		checkGarbageSensor();
		return currentGarbageCount;
	}

	public bool garbageFull(){
		checkGarbageSensor();
		// Full at ten or more; a bin of exactly ten raises the alarm.
		return currentGarbageCount >= maxGarbageCapacity;
	}
}
