using UnityEngine;

public class ClockOutButtonScript : FactoryButtonScript
{
    /// <summary>
    /// Never reset here, so the round is ended at most once for this object's lifetime.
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
    public override void Update()
    {
        base.Update();
    }

    public override void activateButton()
    {
        base.activateButton();

        // Prevent activating the button multiple times with a single click
        if (!activated)
        {
            activated = true;

            // Play animation
            gameObject.GetComponentInChildren<Animation>().Play("ButtonPusher|PushTheButton");

            Debug.Log("Clocking Out ...");

            // Visual feedback and audio feedback
            gameObject.GetComponent<AudioSource>().Play();

            // Grab the scoreboard data and show it
            GameObject gameManager = GameObject.Find("GAME_MANAGER");
            // Throws if no GAME_MANAGER object exists or it lacks GameRoundManagerScript.
            gameManager.GetComponent<GameRoundManagerScript>().endTheRound(false);
        }
    }
}
