/*
 * Animates incinerator fire by giving each object tagged Flame a random scale and each child Light
 * a random intensity. Each one runs on its own random timer of 0.05 to 0.1 seconds, so they do not
 * change in step.
 */
using UnityEngine;

public class IncineratorEffectScript : MonoBehaviour {

	GameObject[] flames;
	float[] flameCounters;
	float minChangeTime = 0.05f;
	float maxChangeTime = 0.1f;
	float minScale = 0.1f;
    float maxScale = 0.2f;
    
    Light[] flameLights;
    float[] lightCounters;
	float minIntensity = 1.5f;
	float maxIntensity = 3f;
	
	// Use this for initialization
	void Awake () {
		//get flames
		flames = GameObject.FindGameObjectsWithTag("Flame");
		flameLights = gameObject.GetComponentsInChildren<Light>();
		
		// The counter arrays are sized to match, so index i pairs a timer with the flame or light
		// at the same index.
		flameCounters = new float[flames.Length];
		lightCounters = new float[flameLights.Length];
	}
	
	// Use this for initialization
	void Start () {
		for (int i = 0; i < flameCounters.Length; i++){
			flameCounters[i] = Random.Range(minChangeTime,maxChangeTime);
		}
		
		for (int i = 0; i < lightCounters.Length; i++){
			lightCounters[i] = Random.Range(minChangeTime,maxChangeTime);
		}
	}
	
	// Update is called once per frame
	void Update () {
		//Update flames
		for (int i = 0; i < flameCounters.Length; i++){
			flameCounters[i] -= Time.deltaTime;
			if (flameCounters[i] <= 0){
				// Each axis is drawn separately, so flames stretch and squash rather than only
				// growing and shrinking.
				flames[i].transform.localScale = new Vector3(Random.Range(minScale,maxScale),Random.Range(minScale,maxScale),Random.Range(minScale,maxScale));
				flameCounters[i] = Random.Range(minChangeTime,maxChangeTime);
			}
		}
		
		//update lights
		for (int i = 0; i < lightCounters.Length; i++){
			lightCounters[i] -= Time.deltaTime;
			if (lightCounters[i] <= 0){
				flameLights[i].intensity = Random.Range(minIntensity,maxIntensity);
				lightCounters[i] = Random.Range(minChangeTime,maxChangeTime);
			}
		}
	}
}
