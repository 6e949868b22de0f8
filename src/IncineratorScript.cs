/*
 * While something stays inside this trigger, garbage is set burning. The object named
 * PlayerController plays the burn sound and ends the round through GAME_MANAGER. Anything else is
 * destroyed after 1.5 seconds.
 */
using UnityEngine;

public class IncineratorScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerStay(Collider other){
        if (other.gameObject.GetComponent<GarbageScript>()){
            other.gameObject.GetComponent<GarbageScript>().burn();
        }else if (other.gameObject.name == "PlayerController"){
			if (!gameObject.GetComponent<AudioSource>().isPlaying){
				gameObject.GetComponent<AudioSource>().Play();
			}
      GameObject.Find("GAME_MANAGER").GetComponent<GameRoundManagerScript>().endTheRound(true);
        }else{
            Destroy(other.gameObject, 1.5f);

        }
	}
}
