using UnityEngine;

/// <summary>
/// Drives one widget cycle: raise the tray, slide it in, wait, consume the parts, spawn a widget,
/// then back out, lower and drop garbage.
/// </summary>
public class MakeWidgetButtonScript : FactoryButtonScript
{
    // Internal State Handling
    public enum eWidgetMakerState { IDLE, MAKING_WIDGET, RESETPOSITIONS, JAMMED, GARBAGE_FULL, WIDGETS_FULL };
    /// <summary>
    /// Only IDLE, MAKING_WIDGET and RESETPOSITIONS are ever entered here; the default is IDLE.
    /// </summary>
    private eWidgetMakerState currentState;

    // Time Based Countdowns
    private float widgetMakingCountdown;
    private float widgetResetCountdown;

    // Configurable Times
    string buttonIdleInteractionString = "Press to make widgets from currently loaded parts.";
    string buttonBusyInteractionString = "Making Widgets, can't press again for a while.";
    float widgetCycleTime = 10.0f;
    float widgetResetCycleTime = 1.0f;

    // Object References
    private GameObject factoryManager;
    private GameObject partsTray;
    private GameObject widgetMaker;
    private GameObject garbageChute;
    private GameObject widgetConveyerSystem;
    private GameObject garbageDetector;

    // Position Markers
    private Vector3 partsTrayHomePosition = Vector3.zero;
    private Vector3 partsTraySlideOverPosition = Vector3.zero;
    private Vector3 partsTrayUpPosition = Vector3.zero;

    /// <summary>
    /// trayDown and trayInserted together give the tray phase: down and out, up and out, or up and
    /// in.
    /// </summary>
    private bool trayDown = true;

    // Controls for tray movement speed
    private float trayPositionCloseEnough = 0.025f;
    /// <summary>
    /// Each frame moves the tray 10% of the remaining distance, so it eases in and is snapped once
    /// within 0.025 units.
    /// </summary>
    private float trayMovementLerpFactor = 0.1f;

    // Tray is inserted instead of out
    private bool trayInserted = false;

    // Part Slot Object References
    private GameObject partSlot1;
    private GameObject partSlot2;
    private GameObject partSlot3;
    private GameObject partSlot4;

    // Flag for this button to indicate if it was all set upon initiation
    private bool partsCorrectOnButtonPush = false;

    // Use this for initialization
    public override void Awake()
    {
        base.Awake();

        // Configure interaction strings
        currentInteractionString = buttonIdleInteractionString;

        // The button must be a child of the widget maker, since the whole machine is searched from
        // this parent.
        widgetMaker = gameObject.transform.parent.gameObject;

        factoryManager = GameObject.Find("FactoryManager");

        // Access needed references
        garbageChute = GameObject.Find("GarbageChute");

        // Access needed references
        widgetConveyerSystem = GameObject.Find("WidgetConveyerSystem");

        // Get a hold of the garbage detector to control garbage overload
        garbageDetector = GameObject.Find("GarbageDetector");

        // Only logs; a missing object throws later when first used.
        if((!factoryManager) || (!widgetMaker) || (!garbageChute) || (!garbageDetector))
        {
            Debug.LogError("Cannot find component of widget maker button machine thing!");
        }

        // Get all the stuff from the widget maker thing
        Transform[] widgetMakingMachineChildren = widgetMaker.GetComponentsInChildren<Transform>();

        foreach (Transform t in widgetMakingMachineChildren)
        {
            if (t.name == "PartsTray")
            {
                partsTray = t.gameObject;
            }
            else if (t.gameObject.name == "PartSlot1")
            {
                partSlot1 = t.gameObject;
            }
            else if (t.gameObject.name == "PartSlot2")
            {
                partSlot2 = t.gameObject;
            }
            else if (t.gameObject.name == "PartSlot3")
            {
                partSlot3 = t.gameObject;
            }
            else if (t.gameObject.name == "PartSlot4")
            {
                partSlot4 = t.gameObject;
            }
        }

        // Check Slot References
        if((!partSlot1) || (!partSlot2) || (!partSlot3) || (!partSlot4))
        {
            Debug.LogError("Missing a part slot");
        }

        // Then figure out the tray home position and up position
        partsTrayHomePosition = partsTray.transform.position;
        partsTrayUpPosition = partsTray.transform.position;
        partsTrayUpPosition.y = partsTrayUpPosition.y + 1.0f;
        partsTraySlideOverPosition = partsTrayUpPosition;
        partsTraySlideOverPosition.x = partsTraySlideOverPosition.x - 1.5f;
    }

    public override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    public override void Update ()
    {
        base.Update();

        // Movement of tray is all based on substate magic
        if(currentState == eWidgetMakerState.MAKING_WIDGET)
        {
            // Phase one: raise the tray, then clear trayDown.
            if(trayDown)
            {
                // Animate moving the tray from the home spot to up
                partsTray.transform.position = Vector3.Lerp(partsTray.transform.position, partsTrayUpPosition, trayMovementLerpFactor);

                if (Vector3.Distance(partsTray.transform.position, partsTrayUpPosition) < trayPositionCloseEnough)
                {
                    partsTray.transform.position = partsTrayUpPosition;
                    trayDown = false;
                }

            }
            else if(trayInserted)
            {
                // Count down the parts making
                widgetMakingCountdown = widgetMakingCountdown - Time.deltaTime;

                // Parts are consumed and the widget spawned once, because the state leaves
                // MAKING_WIDGET in this same step.
                if (widgetMakingCountdown <= 0.0f)
                {
                    // Revert to idle state text
                    currentInteractionString = buttonIdleInteractionString;

                    // Transition to resetting
                    currentState = eWidgetMakerState.RESETPOSITIONS;
                    widgetResetCountdown = widgetResetCycleTime;

                    // Consume parts! (get rid of them)
                    partSlot1.GetComponent<PartsSlotScript>().consumeParts();
                    partSlot2.GetComponent<PartsSlotScript>().consumeParts();
                    partSlot3.GetComponent<PartsSlotScript>().consumeParts();
                    partSlot4.GetComponent<PartsSlotScript>().consumeParts();

                    // Utilize widget conveyer to spawn in new widget and slide it forward
                    widgetConveyerSystem.GetComponent<WidgetConveyerSystemScript>().spawnWidgetAndMoveConveyer(partsCorrectOnButtonPush);
                }
            }
            else
            {
                partsTray.transform.position = Vector3.Lerp(partsTray.transform.position, partsTraySlideOverPosition, trayMovementLerpFactor);

                if (Vector3.Distance(partsTray.transform.position, partsTraySlideOverPosition) < trayPositionCloseEnough)
                {
                    partsTray.transform.position = partsTraySlideOverPosition;
                    trayInserted = true;
                }
            }
        }
        else if (currentState == eWidgetMakerState.RESETPOSITIONS)
        {
            // Reset runs the steps in reverse: lift out, lower home, then wait the reset time.
            if(trayInserted)
            {
                partsTray.transform.position = Vector3.Lerp(partsTray.transform.position, partsTrayUpPosition, trayMovementLerpFactor);

                if (Vector3.Distance(partsTray.transform.position, partsTrayUpPosition) < trayPositionCloseEnough)
                {
                    partsTray.transform.position = partsTrayUpPosition;
                    trayInserted = false;
                }
            }
            else if(trayDown)
            {
                // Count down the parts making
                widgetResetCountdown = widgetResetCountdown - Time.deltaTime;

                if (widgetResetCountdown <= 0.0f)
                {
                    // Toss out garbage to the garbage chute
                    garbageChute.GetComponent<GarbageChuteScript>().spawnGarbage();

                    // Garbage drops on every cycle, even when the widget was made from a full set
                    // of parts.
                    currentState = eWidgetMakerState.IDLE;
                }
                
            }
            else
            {
                partsTray.transform.position = Vector3.Lerp(partsTray.transform.position, partsTrayHomePosition, trayMovementLerpFactor);

                if (Vector3.Distance(partsTray.transform.position, partsTrayHomePosition) < trayPositionCloseEnough)
                {
                    partsTray.transform.position = partsTrayHomePosition;
                    trayDown = true;
                }

            }
        }
    }

    public override void activateButton()
    {
        base.activateButton();

        // Only activate button if widget maker is idle
        if(currentState == eWidgetMakerState.IDLE)
        {
            gameObject.GetComponentInChildren<Animation>().Play("ButtonPusher|PushTheButton");

            // First off --> check garbage detector for garbage status
            if(garbageDetector.GetComponent<GarbageDetectorScript>().garbageFull())
            {
                // Trigger the garbage alarm to be sad
                GameObject garbageAlarm = GameObject.Find("GarbageAlarm");
                garbageAlarm.GetComponent<GarbageAlarm>().turnAlarmOn();
            }
            else
            {
                // Before the button is pushed check the state of all parts slots
                partsCorrectOnButtonPush = factoryManager.GetComponent<FactoryManagerScript>().doAllPartSlotsHaveParts();

                currentInteractionString = buttonBusyInteractionString;

                // Transition to making widget state
                widgetMakingCountdown = widgetCycleTime;
                currentState = eWidgetMakerState.MAKING_WIDGET;

            }
        }
        else
        {
            Debug.Log("Widget Maker not idle!");
        }
    }

    // Intelligently disable upper part slots for easy mode
    public void initializePartSlots(int slotCap)
    {
        Debug.Log("init: Disabling Part Slots higher than #" + slotCap);

        if(slotCap < 4)
        {
            partSlot4.GetComponent<PartsSlotScript>().disablePartSlot();
        }
        if(slotCap < 3)
        {
            partSlot3.GetComponent<PartsSlotScript>().disablePartSlot();
        }
        if(slotCap < 2)
        {
            partSlot2.GetComponent<PartsSlotScript>().disablePartSlot();
        }
    }
}
