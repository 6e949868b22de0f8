using UnityEngine;

public class ExitGameButton : FactoryButtonScript
{
    /// <summary>
    /// Set on the first click and never cleared, so later clicks do nothing.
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

    public override void activateButton()
    {
        base.activateButton();

        // Prevent activating the button multiple times with a single click
        if (!activated)
        {
            activated = true;

            // Application.Quit has no effect in the editor; it only closes a built player.
            Application.Quit();
        }
    }
}
