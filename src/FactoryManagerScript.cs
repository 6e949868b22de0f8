using UnityEngine;
using System.Collections.Generic;

public class FactoryManagerScript : MonoBehaviour
{
	private GameObject[] partSlots;
    private GameObject[] shippingSlots;

    // Keep a record of scoring for this level
    private List<float> shipmentScores;
    private int totalShippedWidgets;
    private int partialShipmentsMade;

    void Awake()
    {
        shipmentScores = new List<float>();
    }

	// Use this for initialization
	void Start ()
    {
        // Slots are collected once in Start; slots tagged later are never counted.
        partSlots = GameObject.FindGameObjectsWithTag("PartSlot");
        shippingSlots = GameObject.FindGameObjectsWithTag("WidgetShippingSlot");
    }
	
	// Update is called once per frame
	void Update ()
    {
    }

    public bool doAllPartSlotsHaveParts()
    {
        bool rv = true;

        foreach(GameObject slot in partSlots)
        {
            // Disabled slots are skipped, so with every slot disabled this returns true.
            if(slot.GetComponent<PartsSlotScript>().isPartSlotEnabled() && !slot.GetComponent<PartsSlotScript>().slotHasPart())
            {
                rv = false;
                break;
            }
        }

        return rv;
    }

    public bool doAllShippingSlotsHaveWidgets()
    {
        bool rv = true;

        foreach (GameObject slot in shippingSlots)
        {
            if (slot.GetComponent<WidgetShippingSlotScript>().isSlotEnabled() && !slot.GetComponent<WidgetShippingSlotScript>().slotHasWidget())
            {
                rv = false;
                break;
            }
        }

        return rv;
    }

    // ONLY count the widgets that the player collected in the right slot
    public int countWidgetsShipped()
    {
        int count = 0;

        foreach (GameObject slot in shippingSlots)
        {
            if (slot.GetComponent<WidgetShippingSlotScript>().isSlotEnabled())
            {
                if(slot.GetComponent<WidgetShippingSlotScript>().slotHasWidget())
                {
                    count++;
                }
            }
        }

        return count;
    }

    public int countEnabledShippingSlots()
    {
        int count = 0;

        foreach (GameObject slot in shippingSlots)
        {
            if (slot.GetComponent<WidgetShippingSlotScript>().isSlotEnabled())
            {
                count++;
            }
        }

        return count;
    }

    // Ship Manager can call this whenever a shipment is done, and the passed in score will go on record for the final scoreboard
    public void addShipmentToScore()
    {
        // Held as floats so the division below is not integer division.
        float widgetsShipped = countWidgetsShipped();
        float shippingSlotsEnabled = countEnabledShippingSlots();

        // Calculate percentage score for this shipment
        float scorePercent = (widgetsShipped / shippingSlotsEnabled) * 100.0f;

        shipmentScores.Add(scorePercent);

        // Track partial shipments too
        if(shippingSlotsEnabled - widgetsShipped > 0.0f)
        {
            partialShipmentsMade++;
        }

        // Keep a running total of shipped widgets
        totalShippedWidgets = totalShippedWidgets + (int)widgetsShipped;

        // Update the main scoreboard
        GameObject scoreboard = GameObject.Find("Scoreboard");
        scoreboard.GetComponent<ScoreboardScript>().setWidgetsShippedNumber(totalShippedWidgets);
    }

    public void calculateEndOfShiftScore()
    {
        // Garbage left lying around
        GameObject[] loosePieces = GameObject.FindGameObjectsWithTag("Garbage");
        Debug.Log("Found " + loosePieces.Length + " pieces of un-incinerated garbage");

        // Widgets that were not shipped
        GameObject[] looseWidgets = GameObject.FindGameObjectsWithTag("Widget");
        Debug.Log("Found " + looseWidgets.Length + " un-shipped widgets");

        // Parts that are left over
        GameObject[] looseParts = GameObject.FindGameObjectsWithTag("Part");
        Debug.Log("Found " + looseParts.Length + " un-used parts.");

        Debug.Log("Shipment Scores:");
        int shipCount = 1;
        foreach(float shipmentScore in shipmentScores)
        {
            Debug.Log("Shipment #" + shipCount + ": " + shipmentScore);
            shipCount++;
        }
    }

    // Return array of important scoreboard data
    public int[] getScoreCardData()
    {
        // Order: shipped, loose widgets, garbage, running part machines, leftover parts, partial
        // shipments.
        int[] rv = new int[6];

        // Everything bearing the tag in the scene right now, including widgets still on a pallet.
        GameObject[] loosePieces = GameObject.FindGameObjectsWithTag("Garbage");
        GameObject[] looseWidgets = GameObject.FindGameObjectsWithTag("Widget");
        GameObject[] looseParts = GameObject.FindGameObjectsWithTag("Part");

        GameObject[] partMachines = GameObject.FindGameObjectsWithTag("PartMaker");
        int partMachinesRunning = 0;

        foreach (GameObject machineGo in partMachines)
        {
            if (machineGo.GetComponent<PartMakerScript>().isMachinePoweredOn())
            {
                partMachinesRunning++;
            }
        }

        // Value 1, number of widgets that were successfully shipped
        rv[0] = totalShippedWidgets;

        // Value 2, number of widgets NOT shipped
        rv[1] = looseWidgets.Length;

        // Value 3, amount of garbage generated
        rv[2] = loosePieces.Length;

        // Value 4, amount of part machines running
        rv[3] = partMachinesRunning;

        // Value 5, amount of parts left over
        rv[4] = looseParts.Length;

        // Value 6, amount of partial shipments (couldn't fill the entire thing for some reason, wasted widgets and valuable slow time)
        rv[5] = partialShipmentsMade;

        return rv;
    }

    public void resetScoreForNewLevel()
    {
        // Only the shipped total is cleared; scores and the partial shipment count carry over.
        totalShippedWidgets = 0;
    }

    public void resetScoreForNewGame()
    {
        totalShippedWidgets = 0;
        partialShipmentsMade = 0;
        shipmentScores = new List<float>();

        GameObject scoreboard = GameObject.Find("Scoreboard");
        scoreboard.GetComponent<ScoreboardScript>().resetForNewGame();
    }
}
