/*
 * Spawns a copy of the garbageObject prefab at the position and rotation of the scene object named
 * GarbageSpawnLocation. It then pushes the copy out with an impulse along the copy's own forward
 * axis and adds a small random spin.
 */
using UnityEngine;

public class GarbageChuteScript : MonoBehaviour {

	GameObject garbageSpawnLocation;
	
	public GameObject garbageObject;
	
	float garbageEjectionForceImpulse = 2.5f;
	
	// Use this for initialization
	void Awake () {
		garbageSpawnLocation = GameObject.Find("GarbageSpawnLocation");
		if (!garbageSpawnLocation){
			Debug.LogError("Cannot find garbage spawn location!");
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void spawnGarbage(){
		GameObject garbage = Instantiate(garbageObject, garbageSpawnLocation.transform.position, garbageSpawnLocation.transform.rotation) as GameObject;
		
		//eject
		garbage.GetComponent<Rigidbody>().AddForce(garbage.transform.forward * garbageEjectionForceImpulse, ForceMode.Impulse);
		// Each torque axis gets an independent random impulse between -0.1 and 0.1.
		garbage.GetComponent<Rigidbody>().AddTorque(new Vector3(Random.Range(-0.1f,0.1f),Random.Range(-0.1f,0.1f),Random.Range(-0.1f,0.1f)), ForceMode.Impulse);
	}
}
