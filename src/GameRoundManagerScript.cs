using UnityEngine;

/// <summary>
/// Lives on GAME_MANAGER across level loads, keeps the shift number and starts, grades and ends one
/// shift at a time.
/// </summary>
public class GameRoundManagerScript : MonoBehaviour
{
    // Current shift, 0 before the first clock-in of a game
    private int shiftNumber = 0;

    // Prevent a second clock-in or clock-out from acting on the same shift
    private bool shiftRunning = false;

    // Level that is reloaded after every shift
    string factoryLevelName = "Factory";

    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void startRound()
    {
        if (!shiftRunning)
        {
            shiftRunning = true;
            shiftNumber++;

            // Show the shift and its widget quota
            ScoreboardScript scoreboard = GameObject.Find("Scoreboard").GetComponent<ScoreboardScript>();
            scoreboard.setLevelNumber(shiftNumber);
            scoreboard.setWidgetsToShipNumber(getWidgetQuota());

            // Early shifts need fewer parts per widget and fill smaller pallets
            GameObject.Find("MakeWidgetButton").GetComponent<MakeWidgetButtonScript>().initializePartSlots(Mathf.Min(shiftNumber, 4));
            GameObject.Find("ShipWidgetsButton").GetComponent<ShipWidgetsButtonScript>().initializeShippingSlots(Mathf.Min(getWidgetQuota(), 9));

            GameObject.Find("FactoryManager").GetComponent<FactoryManagerScript>().resetScoreForNewLevel();
        }
    }

    public void endTheRound(bool died)
    {
        if (shiftRunning)
        {
            shiftRunning = false;

            FactoryManagerScript factoryManager = GameObject.Find("FactoryManager").GetComponent<FactoryManagerScript>();
            ReportCardScript reportCard = GameObject.Find("ReportCard").GetComponent<ReportCardScript>();
            LevelFaderScript levelFader = GameObject.Find("LevelFader").GetComponent<LevelFaderScript>();

            if (died)
            {
                reportCard.setReportCardYouDied();
                factoryManager.resetScoreForNewGame();
                shiftNumber = 0;
                levelFader.fadeToLevel(false, factoryLevelName, true);
            }
            else
            {
                factoryManager.calculateEndOfShiftScore();

                // Order: shipped, loose widgets, garbage, running part machines, leftover parts,
                // partial shipments.
                int[] scoreCardData = factoryManager.getScoreCardData();
                string shiftTime = GameObject.Find("Scoreboard").GetComponent<ScoreboardScript>().getElapsedShiftTime();
                int quota = getWidgetQuota();

                // Shipped share of the quota, less 5 points for everything left undone
                int points = (scoreCardData[0] * 100 / quota) - 5 * (scoreCardData[1] + scoreCardData[2] + scoreCardData[3] + scoreCardData[4] + scoreCardData[5]);

                bool quotaMet = scoreCardData[0] >= quota;
                string summary = quotaMet ? "Quota met" : "Quota missed";
                Color summaryColor = quotaMet ? Color.green : Color.red;

                reportCard.setReportCard(summary, summaryColor, shiftNumber, shiftTime, scoreCardData[0] + " / " + quota, scoreCardData[2], scoreCardData[3], scoreCardData[4], scoreCardData[5], getLetterGrade(points), summaryColor);

                levelFader.fadeToLevel(false, factoryLevelName, false);
            }
        }
    }

    int getWidgetQuota()
    {
        return 3 * shiftNumber;
    }

    string getLetterGrade(int points)
    {
        if (points >= 90)
        {
            return "A";
        }
        else if (points >= 80)
        {
            return "B";
        }
        else if (points >= 70)
        {
            return "C";
        }
        else if (points >= 60)
        {
            return "D";
        }

        return "F";
    }
}
