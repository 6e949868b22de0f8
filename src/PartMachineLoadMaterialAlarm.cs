/*
 * Drives a flashing alarm lamp with sound. turnAlarmOn sets the light and lamp mesh to the on
 * colour and starts the audio, and Update then toggles the light every half second. It keeps
 * flashing until turnAlarmOff is called from outside, which greys both and stops the audio.
 */
using UnityEngine;

public class PartMachineLoadMaterialAlarm : MonoBehaviour {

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
			if (t.name == "alarmLightMesh"){
				alarmLightMesh = t.gameObject;
			}else if 	(t.name == "alarmLightSource"){
				alarmLightSource = t.gameObject;
			}
		}
		// If either child is missing, only an error is logged; later turnAlarmOn or turnAlarmOff
		// calls need both.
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
				alarmFlickerCounter = alarmFlickerInterval;
				//flip it
				alarmLightSource.GetComponent<Light>().enabled = !alarmLightSource.GetComponent<Light>().enabled;
				if (alarmLightSource.GetComponent<Light>().enabled){
					alarmLightMesh.GetComponent<Renderer>().material.color = alarmFlickerOnColor;
				}else{
					alarmLightMesh.GetComponent<Renderer>().material.color = alarmFlickerOffColor;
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
