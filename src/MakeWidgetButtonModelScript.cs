using UnityEngine;

/// <summary>
/// Plays the same push animation as the factory buttons, triggered from the 2 key instead of a
/// click.
/// </summary>
public class MakeWidgetButtonModelScript : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            pushTheButton();
        }
	}

    public void pushTheButton()
    {
        gameObject.GetComponentInChildren<Animation>().Play("ButtonPusher|PushTheButton");
    }
}
