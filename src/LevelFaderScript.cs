/*
 * Fades a full-screen image named LevelFadeImage in or out over fadeTime seconds by writing its
 * material alpha each frame. Start begins a fade-in from opaque, and fadeToLevel starts a fade
 * with a black or red sprite while switching off the player's mouse look and movement. When a fade
 * ends it either loads the named level or, if the name is empty, hides the image, restores player
 * control and shows the Reticle. fadeComplete lets callers wait for that end.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelFaderScript : MonoBehaviour {

	bool fading;
	bool fadeStarted;
	float targetAlpha;
	float fadeCounter;
	RectTransform fadeImage;
	Color fadeColor = Color.white;
	float fadeCloseEnough = 0.05f;
	float fadeTime = 1f;
	string destinationLevelName = string.Empty;
	public Sprite fadeImageBlack, fadeImageRed;
	
	// Use this for initialization
	void Awake () {
		fadeImage = GameObject.Find("LevelFadeImage").GetComponent<RectTransform>();
		if (!fadeImage){
			Debug.LogError("cant find fade image");
		}
		// Starts fully opaque so the scene is hidden before the opening fade-in.
		fadeColor.a = 1f;
		fadeImage.GetComponent<Image>().material.color = fadeColor;
	}
	
	// Use this for initialization
	void Start () {
		fadeToLevel(true, string.Empty, false);
	}
	
	// Update is called once per frame
	void Update () {
		if (fading){
			fadeCounter += Time.deltaTime;
			float percentage = fadeCounter / fadeTime;
			// Example with fadeTime 1: after 0.3 seconds percentage is 0.3, giving alpha 0.3 on a
			// fade-out and 0.7 on a fade-in.
			if (targetAlpha == 1f){
				fadeColor.a = 0f + percentage;
			}else{
				fadeColor.a = 1f - percentage;
			}
			fadeImage.GetComponent<Image>().material.color = fadeColor;
			
			// Alpha stops within 0.05 of the target, so a one-second fade ends after about 0.95
			// seconds, or once the fade time has passed, then snaps exact.
			if (Mathf.Abs(fadeColor.a - targetAlpha) < fadeCloseEnough || percentage >= 1f){
				fadeColor.a = targetAlpha;
				fadeImage.GetComponent<Image>().material.color = fadeColor;
				fading = false;
				
				if (destinationLevelName != string.Empty){
          Application.LoadLevel(destinationLevelName);
				}else{
					//enable player mouselook
					GameObject.Find("PlayerController").GetComponent<UnityStandardAssets.Characters.FirstPerson.MouseLook>().enableMouseLook = true;
          GameObject.Find("PlayerController").GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().movementEnabled = true;
					fadeImage.GetComponent<Image>().enabled = false;
          
          //turn on reticule
          RectTransform reticule = GameObject.Find("Reticle").GetComponent<RectTransform>();
          reticule.GetComponent<Image>().material.color = Color.white;
          reticule.GetComponent<Image>().enabled = true;
				}
			}
		}
	}

	public void fadeToLevel(bool fadeIn, string levelName, bool death){
		// A call made while a fade is running is ignored, so the first fade's destination wins.
		if (!fading){
			destinationLevelName = levelName;
			if (death){
				fadeTime = 3f;
				fadeImage.GetComponent<Image>().overrideSprite = fadeImageRed;
			}else{
				fadeImage.GetComponent<Image>().overrideSprite = fadeImageBlack;
			}
			
			//start fade
			if (fadeIn){
				fadeColor.a = 1f;
				targetAlpha = 0f;
				fadeCounter = 0f;
				fading = true;
				fadeStarted = true;
			}else{
				fadeColor.a = 0f;
				targetAlpha = 1f;
				fadeCounter = 0f;
				fading = true;
				fadeStarted = true;
			}
			
			fadeImage.GetComponent<Image>().enabled = true;
			// A death fade leaves the player's look and movement as they were.
			if (!death){
				//disable player mouselook
				GameObject.Find("PlayerController").GetComponent<UnityStandardAssets.Characters.FirstPerson.MouseLook>().enableMouseLook = false;
        GameObject.Find("PlayerController").GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().movementEnabled = false;
			}
		}
	}
	
	public bool fadeComplete(){
		return (fadeStarted && !fading);
	}
}
