/*
 * Drives a flashing alarm lamp with sound. turnAlarmOn lights it and starts the audio, and Update
 * then toggles the light every half second, swapping the lamp mesh colour to match. At each toggle
 * it asks the scene object named GarbageDetector whether garbage is still full, and calls
 * turnAlarmOff as soon as it is not. Both named child objects must exist under this object before
 * either public method is called.
 */
using UnityEngine;

public class GarbageAlarm : MonoBehaviour {

	bool alarmOn;
	GameObject alarmLightMesh;
	GameObject alarmLightSource;

	float alarmFlickerCounter;
	public Color alarmFlickerOnColor = Color.red;
	public Color alarmFlickerOffColor = Color.red;
	public Color alarmOffColor = Color.grey;
	float alarmFlickerInterval = 0.5f;
	
	// Use this for initialization
	void Awake () {
		//get references
		var children = gameObject.GetComponentsInChildren<Transform>();
		foreach (var t in children){
			// Matches children by exact name; if several share a name, the last one found wins.
			if (t.name == "alarmLightMesh"){
				alarmLightMesh = t.gameObject;
			}else if 	(t.name == "alarmLightSource"){
				alarmLightSource = t.gameObject;
			}
		}
		if (!alarmLightMesh || !alarmLightSource){
			Debug.LogError("Cannot find alarm component");
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		//flicker alarm if on
		if (alarmOn){
			alarmFlickerCounter -= Time.deltaTime;
			if (alarmFlickerCounter <= 0f){
				// Resetting to the interval, rather than adding to it, means a long frame delays
				// the next flip instead of catching up.
				alarmFlickerCounter = alarmFlickerInterval;
				//flip it
				alarmLightSource.GetComponent<Light>().enabled = !alarmLightSource.GetComponent<Light>().enabled;
				if (alarmLightSource.GetComponent<Light>().enabled){
					alarmLightMesh.GetComponent<Renderer>().material.color = alarmFlickerOnColor;
				}else{
					alarmLightMesh.GetComponent<Renderer>().material.color = alarmFlickerOffColor;
				}
				
				//if garbage not full stop alarm
				GarbageDetectorScript garbageDetector = GameObject.Find("GarbageDetector").GetComponent<GarbageDetectorScript>();
				// The fill check only runs on a flip, so the alarm can keep sounding up to half a
				// second after garbage drops below capacity.
				if (!garbageDetector.garbageFull()){
					turnAlarmOff();
				}
			}
		}
	}

	//outside functions
	public void turnAlarmOn(){
		alarmOn = true;
		alarmLightMesh.GetComponent<Renderer>().material.color = alarmFlickerOnColor;
		alarmLightSource.GetComponent<Light>().color = alarmFlickerOnColor;
		alarmLightSource.GetComponent<Light>().enabled = true;
		alarmFlickerCounter = alarmFlickerInterval;
		GetComponent<AudioSource>().Play();
	}
	public void turnAlarmOff(){
		alarmOn = false;
		alarmLightMesh.GetComponent<Renderer>().material.color = alarmOffColor;
		alarmLightSource.GetComponent<Light>().color = alarmOffColor;
		alarmLightSource.GetComponent<Light>().enabled = false;
		GetComponent<AudioSource>().Stop();
	}
}
