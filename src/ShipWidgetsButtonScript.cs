using UnityEngine;

/// <summary>
/// Locks the loaded widgets, scores the pallet, waits one second, ships the tray, and reopens the
/// slots when the tray is done.
/// </summary>
public class ShipWidgetsButtonScript : FactoryButtonScript
{
    // Internal State Handling
    public enum eShippingState { IDLE, SHIPPING };
    private eShippingState currentState;

    // Interaction text configurables
    string buttonIdleInteractionString = "Press to ship the widgets currently loaded on the palette";
    string buttonBusyInteractionString = "Shipping in progress, new palette will be here in a sec";

    // Time Based Countdowns
    private float shippingMovementDelayCounter;

    // Delay between button hit and actual ship start
    private float shippingMovementDelayTime = 1.0f;

    // Object References
    private GameObject factoryManager;
    private GameObject shippingTray;
    private GameObject[] shippingSlots;

    // Use this for initialization
    public override void Awake()
    {
        base.Awake();

        // Configure interaction strings
        currentInteractionString = buttonIdleInteractionString;

        factoryManager = GameObject.Find("FactoryManager");

        if(!factoryManager)
        {
            Debug.LogError("Cannot find factory manager!");
        }

        shippingTray = GameObject.Find("ShippingTray");
        if(!shippingTray)
        {
            Debug.LogError("missing shiping tray!");
        }

        // Get Array and all individual references to part slots
        shippingSlots = new GameObject[9];
        for(int i = 0; i < shippingSlots.Length; i++)
        {
            shippingSlots[i] = null;
        }

        Transform[] shippingTrayChildren = shippingTray.GetComponentsInChildren<Transform>();
        foreach (Transform t in shippingTrayChildren)
        {
            if (t.name == "WidgetShippingSlot1")
            {
                shippingSlots[0] = t.gameObject;
            }
            else if (t.name == "WidgetShippingSlot2")
            {
                shippingSlots[1] = t.gameObject;
            }
            else if (t.name == "WidgetShippingSlot3")
            {
                shippingSlots[2] = t.gameObject;
            }
            else if (t.name == "WidgetShippingSlot4")
            {
                shippingSlots[3] = t.gameObject;
            }
            else if (t.name == "WidgetShippingSlot5")
            {
                shippingSlots[4] = t.gameObject;
            }
            else if (t.name == "WidgetShippingSlot6")
            {
                shippingSlots[5] = t.gameObject;
            }
            else if (t.name == "WidgetShippingSlot7")
            {
                shippingSlots[6] = t.gameObject;
            }
            else if (t.name == "WidgetShippingSlot8")
            {
                shippingSlots[7] = t.gameObject;
            }
            else if (t.name == "WidgetShippingSlot9")
            {
                shippingSlots[8] = t.gameObject;
            }
        }

        // ERROR CHECK ALL SLOTS
        for (int idx = 0; idx < shippingSlots.Length; idx++)
        {
            if (shippingSlots[idx] == null)
            {
                Debug.LogError("Shiping slot " + idx + " is missing");
            }
        }
    }

    public override void Start()
    {
        base.Start();
    }
	
	// Update is called once per frame
	public override void Update ()
    {
        base.Update();

        // Substate state machine
        if(currentState == eShippingState.SHIPPING)
        {
            // Count time, then trigger the ship tray
            if(shippingMovementDelayCounter > 0.0f)
            {
                shippingMovementDelayCounter = shippingMovementDelayCounter - Time.deltaTime;

                // The tray is told to ship only on the frame the delay first reaches zero.
                if(shippingMovementDelayCounter <= 0.0f)
                {
                    shippingTray.GetComponent<ShippingTrayScript>().shipTheTray();
                }
            }
            else
            {
                // Check shiping tray status until done, and then unlock and change back state
                if(!shippingTray.GetComponent<ShippingTrayScript>().isCurrentlyShipping())
                {
                    currentInteractionString = buttonIdleInteractionString;
                    currentState = eShippingState.IDLE;

                    // Tell the slots they can take widgets again
                    for (int i = 0; i < shippingSlots.Length; i++)
                    {
                        shippingSlots[i].GetComponent<WidgetShippingSlotScript>().makeSlotNotBusy();
                    }
                }
            }
        }
	}

    public override void activateButton()
    {
        base.activateButton();

        // Use a substate to only allow when the shipping tray is idle and not otherwise doing work
        if(currentState == eShippingState.IDLE)
        {
            // Push the button inward visually
            gameObject.GetComponentInChildren<Animation>().Play("ButtonPusher|PushTheButton");

            Debug.Log("Shipping Widgets...");
            currentInteractionString = buttonBusyInteractionString;

            // Switch to shipping state
            currentState = eShippingState.SHIPPING;
            shippingMovementDelayCounter = shippingMovementDelayTime;

            // And play the sound and do the visual show of pushing the button
            gameObject.GetComponent<AudioSource>().Play();

            // Find all 'Widget' tagged elements and lock them in place
            GameObject[] widgets = GameObject.FindGameObjectsWithTag("Widget");

            // Throws if any Widget-tagged object lacks WidgetScript.
            foreach(GameObject widget in widgets)
            {
                if (widget.GetComponent<WidgetScript>().widgetIsInShippingSlot())
                {
                    widget.GetComponent<WidgetScript>().lockWidgetIn();
                }
            }

            // Tell shipping slots to stop sucking
            for(int i = 0; i < shippingSlots.Length; i++)
            {
                shippingSlots[i].GetComponent<WidgetShippingSlotScript>().makeSlotBusy();
            }

            // ADD TO SHIPMENT SCORE (Based on collected data aka slot state magic)
            factoryManager.GetComponent<FactoryManagerScript>().addShipmentToScore();
        }
        else
        {
            Debug.Log("Shipment System is not idle!");
        }
    }

    /// <summary>
    /// Slots with a 1-based number above slotCap are disabled; e.g. slotCap 6 disables slots 7 to
    /// 9.
    /// </summary>
    public void initializeShippingSlots(int slotCap)
    {
        Debug.Log("init shipping: disable shipping slots higher than #" + slotCap);

        for (int i = 0; i < shippingSlots.Length; i++)
        {
            if((i + 1) > slotCap)
            {
                shippingSlots[i].GetComponent<WidgetShippingSlotScript>().disableShippingSlot();
            }
        }
    }
}
