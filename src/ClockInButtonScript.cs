using UnityEngine;

public class ClockInButtonScript : FactoryButtonScript
{
    /// <summary>
    /// Never reset here, so the clock-in button starts the round at most once for this object's
    /// lifetime.
    /// </summary>
    private bool activated; // Prevent a multi-click from triggering an action multiple times

    // Use this for initialization
    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    public override void Update ()
    {
        base.Update();
	}

    /// <summary>
    /// The base call runs on every click, before the one-shot guard.
    /// </summary>
    public override void activateButton()
    {
        base.activateButton();

        // Prevent activating the button multiple times with a single click
        if (!activated)
        {
            activated = true;

            gameObject.GetComponentInChildren<Animation>().Play("ButtonPusher|PushTheButton");

            Debug.Log("Clocking In ...");

            // And play the sound and do the visual show of pushing the button
            gameObject.GetComponent<AudioSource>().Play();

            // Send a signal to start the game
            GameObject gameManager = GameObject.Find("GAME_MANAGER");
            // Throws if no GAME_MANAGER object exists or it lacks GameRoundManagerScript.
            gameManager.GetComponent<GameRoundManagerScript>().startRound();
        }

    }
}
