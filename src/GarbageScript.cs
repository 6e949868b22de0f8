/*
 * Marks garbage as burning on request, then darkens every child renderer toward black each frame
 * and destroys the object two seconds after burning started.
 */
using UnityEngine;

public class GarbageScript : MonoBehaviour {

	bool nowBurning;
	float burnCountdown = 2f;
	Color burntColor = Color.black;
	
	Renderer[] renderers;

	public string garbageName = "DEFAULT GARBAGE NAME";
	
	
	void Awake(){
		renderers = GetComponentsInChildren<Renderer>();
	}

	// Update is called once per frame
	void Update () {
		if (nowBurning){
			foreach (Renderer r in renderers){
				// Moves 5% of the remaining distance each frame, so how fast it darkens follows
				// the frame rate.
				r.material.color = Color.Lerp(r.material.color, burntColor, 0.05f);
			}
            burnCountdown -= Time.deltaTime;
			if (burnCountdown <= 0f){
				Destroy(gameObject);
			}
		}
	}

	public void burn(){
		nowBurning = true;
	}
	
	public bool isBurning(){
		return nowBurning;
	}
}
