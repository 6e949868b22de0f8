/*
 * Toggles the parent parts machine on and off through a timed transition instead of switching it
 * instantly. A press from OFF starts TURNING_ON and a press from ON starts TURNING_OFF, each
 * setting a countdown and the yellow "transition" look. Update then counts down while flickering
 * the light, and when the countdown runs out it sets the final colour and material, calls the
 * parent's PartMakerScript to turn the machine on or off, and swaps the interaction prompt.
 */
using UnityEngine;

public class PartsMachinePowerButtonScript : FactoryButtonScript
{

    // There are 3 substates where the button actually lights up
    // OFF
    // ON
    // TURNING_ON (3 seconds)
    // TURNING_OFF (1 second)
    enum ePartsMachineButtonState { OFF, ON, TURNING_ON, TURNING_OFF };

    /// <summary>
    /// Starts at OFF because OFF is the enum's first value and the field is never set in Awake.
    /// </summary>
    private ePartsMachineButtonState currentState;

    // Statics for what the button prompt is ...
    string buttonIdleInteractionString = "Turn on the parts making machine";
    /// <summary>
    /// Shown while the machine is ON, since the next press will start turning it off.
    /// </summary>
    string buttonBusyInteractionString = "Turn off the parts making machine";

    // Static amounts of time to wait
    float timeToTurnOn = 3.0f;
    float timeToTurnOff = 1.5f;

    // Colors when on vs off
    public Color buttonTurningOnColor = Color.yellow;
    /// <summary>
    /// Each colour is applied both to the Light and to the light mesh's material, so the two always
    /// match.
    /// </summary>
    public Color buttonOnColor = Color.green;
    public Color buttonTurningOffColor = Color.yellow;
    public Color buttonOffColor = Color.red;

    // Flicker time
    float flickerTime = 0.5f;

    // Parent (machine)
    private GameObject parentPartsMachine;

    // How long to wait
    private float transitionTimeCounter;

    // Materials
    private GameObject buttonLightMesh;
    private GameObject buttonLightSource;
    public Material lightOffMaterial;
    public Material lightOnMaterial;
    public Material lightTurningOnMaterial;
    public Material lightTurningOffMaterial;

    private Color currentButtonColor;
    /// <summary>
    /// Counts down to the next light toggle and is reset to flickerTime on each press.
    /// </summary>
    private float flickerCounter;

    // Use this for initialization
    public override void Awake ()
    {
        base.Awake();

        // Set interaction string to be base off
        currentInteractionString = buttonIdleInteractionString;

        // The button must sit directly under the machine, whose PartMakerScript is the one powered
        // on and off.
        parentPartsMachine = gameObject.transform.parent.gameObject;

        if (!parentPartsMachine)
        {
            Debug.LogError("Cant find parent parts machine!");
        }

        // Get references to lighting towers
        Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();

        // This search covers the button's own transform and every descendant, so the named light
        // objects may be nested at any depth.
        foreach (Transform t in allChildren)
        {
            if (t.name == "buttonLightMesh")
            {
                buttonLightMesh = t.gameObject;
            }
            else if (t.name == "buttonLightSource")
            {
                buttonLightSource = t.gameObject;
            }
        }

        // Only logs; Awake carries on, and later light or material calls would fail on the missing
        // reference.
        if((!buttonLightMesh) || (!buttonLightSource))
        {
            Debug.LogError("Cannot find button component");
        }
    }

    public override void Start()
    {
        base.Start();
    }
	
	// Update is called once per frame
	public override void Update()
    {
        base.Update();

        // OFF and ON need no per-frame work; only the two transition states animate.
        if (currentState == ePartsMachineButtonState.TURNING_ON)
        {
            // The counter is tested before it is decremented, so the commit happens one frame
            // after it reaches zero. For example, at 0.02 s per frame a 3.0 s turn-on counts for
            // 150 frames and commits on the 151st.
            if (transitionTimeCounter > 0.0f)
            {
                transitionTimeCounter = transitionTimeCounter - Time.deltaTime;

                // Flicker Light
                flickerCounter = flickerCounter - Time.deltaTime;
                if(flickerCounter <= 0.0f)
                {
                    buttonLightSource.GetComponent<Light>().enabled = !buttonLightSource.GetComponent<Light>().enabled;
                    // With 0.5 s between toggles, a 3.0 s turn-on flips the light about six times.
                    flickerCounter = flickerTime;
                }
            }
            else
            {
                buttonLightSource.GetComponent<Light>().color = buttonOnColor;
                buttonLightSource.GetComponent<Light>().enabled = true;
                // The material is assigned before its colour is set, so the tint lands on the new
                // material rather than the one being replaced.
                buttonLightMesh.GetComponent<Renderer>().material = lightOnMaterial;
                buttonLightMesh.gameObject.GetComponent<Renderer>().material.color = buttonOnColor;
                currentState = ePartsMachineButtonState.ON;

                // The machine itself is only powered once the delay has fully elapsed.
                parentPartsMachine.GetComponent<PartMakerScript>().turnOnMachine();

                currentInteractionString = buttonBusyInteractionString;
            }
        }
        else if(currentState == ePartsMachineButtonState.TURNING_OFF)
        {
            if (transitionTimeCounter > 0.0f)
            {
                transitionTimeCounter = transitionTimeCounter - Time.deltaTime;

                // Flicker Light
                flickerCounter = flickerCounter - Time.deltaTime;
                if (flickerCounter <= 0.0f)
                {
                    buttonLightSource.GetComponent<Light>().enabled = !buttonLightSource.GetComponent<Light>().enabled;
                    flickerCounter = flickerTime;
                }
            }
            else
            {
                buttonLightSource.GetComponent<Light>().color = buttonOffColor;
                // Forced on because the flicker may have ended with the light disabled.
                buttonLightSource.GetComponent<Light>().enabled = true;
                buttonLightMesh.GetComponent<Renderer>().material = lightOffMaterial;
                buttonLightMesh.gameObject.GetComponent<Renderer>().material.color = buttonOffColor;
                currentState = ePartsMachineButtonState.OFF;

                parentPartsMachine.GetComponent<PartMakerScript>().turnOffMachine();

                // Wipe clean the interaction string
                currentInteractionString = buttonIdleInteractionString;
            }
        }
    }

    public override void activateButton()
    {
        base.activateButton();

        // Presses during a transition match neither branch, so a transition can't be interrupted
        // or restarted.
        if(currentState == ePartsMachineButtonState.OFF)
        {
            currentState = ePartsMachineButtonState.TURNING_ON;
            transitionTimeCounter = timeToTurnOn;
            flickerCounter = flickerTime;
            buttonLightMesh.GetComponent<Renderer>().material = lightTurningOnMaterial;
            buttonLightMesh.GetComponent<Renderer>().material.color = buttonTurningOnColor;
            buttonLightSource.GetComponent<Light>().color = buttonTurningOnColor;
        }
        else if(currentState == ePartsMachineButtonState.ON)
        {
            currentState = ePartsMachineButtonState.TURNING_OFF;
            transitionTimeCounter = timeToTurnOff;
            flickerCounter = flickerTime;
            buttonLightMesh.GetComponent<Renderer>().material = lightTurningOffMaterial;
            buttonLightMesh.GetComponent<Renderer>().material.color = buttonTurningOffColor;
            buttonLightSource.GetComponent<Light>().color = buttonTurningOffColor;

            // Make sure light is on full bright for entire turning off process
            buttonLightSource.GetComponent<Light>().enabled = true;
        }
    }
}
