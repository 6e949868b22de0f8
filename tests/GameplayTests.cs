/*
 * Drives the game through scripted commands and checks what each player action leaves in the scene
 * and in the printed output. Each test passes Play a series of command strings (goto a named
 * object, key presses, waits, screen dumps), with shared steps such as FadeIn, ClockIn or
 * MakePart1 mixed in; one string may hold several newline-separated commands. The output is split
 * with Lines and searched for labels, screen entries and log text, while Get, Text, Count and IsAt
 * read the scene objects. Tests that call Play several times expect every call to start again from
 * the same opening scene, since their counts begin afresh each time.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>
/// One test for each thing the player does, played through the start program.
/// </summary>
public class GameplayTests
{
    [Fact]
    public void StartFadesInFromBlackThenUnlocksThePlayerAndRunsTheClock()
    {
        string[] lines = Lines(Play("screen", "goto ClockInButton", "wait 2", "screen", "goto ClockInButton"));

        // Everything before the lock message belongs to the locked, fading state and everything
        // from it on to the later output; if the message were missing, IndexOf gives -1 and
        // building the ranges throws.
        int locked = Array.IndexOf(lines, "player is locked");
        Assert.Contains("[LevelFadeImage]", lines[..locked]);
        Assert.DoesNotContain("[Reticle]", lines[..locked]);
        Assert.DoesNotContain("[LevelFadeImage]", lines[locked..]);
        Assert.Contains("[Reticle]", lines[locked..]);
        // The two seconds of waiting show as 00:00:02 on the shift clock, so the clock is already
        // running before any clock-in.
        Assert.Contains("ShiftTimeValue: 00:00:02", lines[locked..]);
        Assert.Equal("[label] Clock in to start the shift", lines.Last());
        // The start fade leaves the black sprite on the fade image, which tells it apart from the
        // red sprite checked in the death test.
        Assert.Equal("Black", Get<Image>("LevelFadeImage").overrideSprite.name);

        // A hitch past the fade's end still finishes it.
        Play();
        Engine.RunFrame(1.2f);
        Assert.False(Get<Image>("LevelFadeImage").enabled);
    }

    [Fact]
    public void LookingSaysWhatIsAimedAtAndWhatTheHeldThingCanDo()
    {
        string[] lines = Lines(Play(FadeIn, "goto WidgetMaker/PartSlot1", "goto ClockInButton", "goto RawMaterial1", "key E",
            "goto PartMaker2/RawMaterialSlot", "goto ExitGameButton 4"));

        // The whole output must be exactly these five labels, one per goto and in order, so
        // neither the fade-in steps nor the key press may print anything; the last goto carries a
        // number and gives an empty label, unlike the plain goto in the exit test.
        Assert.Equal(new[]
        {
            "[label] It's an empty part slot (takes part #1)",
            "[label] Clock in to start the shift",
            "[label] Grab Raw Material (Iron(1))",
            "[label] This raw material does not go in this parts machine. (needs 2, you are holding 1)",
            "[label] ",
        }, lines);
        Assert.Equal("ReticleInactive", Get<Image>("Reticle").overrideSprite.name);
    }

    [Fact]
    public void CarriedThingsFollowTheHandAndAreThrownWhereNoSlotIsAimedAt()
    {
        Play(FadeIn, "goto RawMaterial1", "key E", "goto ClockInButton 2");
        // Single with a predicate fails unless exactly one raw material is at the hand, so the
        // carried one must have moved with the player to the new spot.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<RawMaterialsScript>(), m => IsAt(m, "HeldObjectPosition"));

        // The shipping door is not a slot, so pressing E there throws: the material starts at the
        // throw point with physics on, a positive z velocity and a solid collider.
        Play(FadeIn, "goto RawMaterial1", "key E", "goto ShippingDoor", "key E");
        RawMaterialsScript thrown = UnityEngine.Object.FindObjectsOfType<RawMaterialsScript>().Single(m => IsAt(m, "ThrowObjectPosition"));
        Assert.False(thrown.GetComponent<Rigidbody>().isKinematic);
        Assert.True(thrown.GetComponent<Rigidbody>().velocity.z > 0f);
        Assert.False(thrown.GetComponent<Collider>().isTrigger);
    }

    [Fact]
    public void ClockingInStartsShiftOneAndSwitchesOffTheSlotsAboveIt()
    {
        string output = Play(FadeIn, ClockIn);

        Assert.Contains("Clocking In ...", output);
        Assert.Equal("1", Text("CurrentLevel"));
        Assert.Equal("3", Text("WidgetCount"));
        // Shift 1 opens one of the four part slots and three of the nine shipping slots, matching
        // its quota of 3 widgets; NextShiftOpensMoreSlots finds two and six for shift 2.
        for (int k = 1; k <= 4; k++)
        {
            Assert.Equal(k <= 1, Get<PartsSlotScript>("WidgetMaker/PartSlot" + k).isPartSlotEnabled());
        }
        for (int k = 1; k <= 9; k++)
        {
            Assert.Equal(k <= 3, Get<WidgetShippingSlotScript>("ShippingTray/WidgetShippingSlot" + k).isSlotEnabled());
        }
    }

    [Fact]
    public void PowerButtonFlickersThreeSecondsToOnAndOneAndAHalfToOff()
    {
        // The newline joins two commands into one argument, which Play runs as two steps.
        const string press = "goto PartMaker1/PowerButton\nkey E";
        // The runs bracket the switch times: 2.8 s and 3.2 s fall either side of three seconds for
        // switching on, 1.3 s and 1.6 s either side of one and a half for switching off.
        Play(FadeIn, press, "wait 2.8");
        Assert.False(Get<PartMakerScript>("PartMaker1").isMachinePoweredOn());
        Assert.Equal("Turn on the parts making machine", Text("InteractionLabel"));

        Play(FadeIn, press, "wait 3.2");
        Assert.True(Get<PartMakerScript>("PartMaker1").isMachinePoweredOn());
        Assert.Equal("Turn off the parts making machine", Text("InteractionLabel"));
        Assert.Equal(Color.green, Get<Light>("PartMaker1/PowerButton/buttonLightSource").color);

        Play(FadeIn, press, "wait 3.2", "key E", "wait 1.3");
        Assert.True(Get<PartMakerScript>("PartMaker1").isMachinePoweredOn());

        Play(FadeIn, press, "wait 3.2", "key E", "wait 1.6");
        Assert.False(Get<PartMakerScript>("PartMaker1").isMachinePoweredOn());
        Assert.Equal("Turn on the parts making machine", Text("InteractionLabel"));
        Assert.Equal(Color.red, Get<Light>("PartMaker1/PowerButton/buttonLightSource").color);
    }

    [Fact]
    public void LoadedMaterialIsEatenAndStopsTheLoadAlarm()
    {
        Play(FadeIn, "goto PartMaker1/PowerButton", "key E", "wait 3.2", "goto RawMaterial1", "key E",
            "goto PartMaker1/RawMaterialSlot", "key E", "wait 0.3");

        // Four RawMaterial1 objects exist at the start (the incinerator test still counts 4 while
        // one is held), so 3 means the loaded one was removed within 0.3 s.
        Assert.Equal(3, Count("RawMaterial1"));
        Assert.False(Get<AudioSource>("PartMaker1/PartsMachineLoadMaterialAlarm").isPlaying);
    }

    [Fact]
    public void PoweredMachineMakesItsPartEveryEightSecondsAndAlarmsWithoutMaterial()
    {
        Play(FadeIn, "goto PartMaker1/PowerButton", "key E", "wait 4");
        Assert.True(Get<AudioSource>("PartMaker1/PartsMachineLoadMaterialAlarm").isPlaying);
        Assert.Equal(0, Count("Part1(Clone)"));

        // MakePart1 ends with a wait of 8.2 s, so cutting it to 7.8 s brackets the eight-second
        // production time with no part yet.
        Play(FadeIn, MakePart1.Replace("wait 8.2", "wait 7.8"));
        Assert.Equal(0, Count("Part1(Clone)"));

        // Another eight seconds give a second part, and the part found by name is at the machine's
        // spawn point.
        Play(FadeIn, MakePart1, "wait 8");
        Assert.Equal(2, Count("Part1(Clone)"));
        Assert.True(IsAt(Get<PartScript>("Part1(Clone)"), "PartMaker1/PartSpawnLocation"));

        // Switching off two seconds into production and then waiting past a full cycle must leave
        // no part at all.
        Play(FadeIn, MakePart1.Replace("wait 8.2", "wait 2"), "goto PartMaker1/PowerButton", "key E", "wait 8");
        Assert.Equal(0, Count("Part1(Clone)"));
    }

    [Fact]
    public void MatchingPartLocksIntoItsSlotAndTurnsGrey()
    {
        Play(FadeIn, MakePart1, FillSlot1);

        GameObject part = GameObject.Find("Part1(Clone)");
        Assert.True(part.GetComponent<PartScript>().isLockedIn());
        Assert.Equal("PartSlot1", part.transform.parent.name);
        Assert.Equal(Color.gray, part.GetComponent<Renderer>().material.color);
        Assert.True(Get<PartsSlotScript>("WidgetMaker/PartSlot1").slotHasPart());
    }

    [Fact]
    public void WidgetButtonUsesThePartsAndTheConveyerCarriesTheWidgetAway()
    {
        // After clock-in only slot 1 is open, so one part is a full set and makes a widget; the
        // same steps without clock-in give garbage instead (see
        // PartialSetOfPartsMakesGarbageInsteadOfAWidget).
        string output = Play(FadeIn, ClockIn, MakePart1, FillSlot1, MakeWidget);

        Assert.Contains("[label] Making Widgets, can't press again for a while.", output);
        Assert.False(Get<PartsSlotScript>("WidgetMaker/PartSlot1").slotHasPart());
        Assert.Empty(GameObject.Find("PartSlot1").GetComponentsInChildren<PartScript>());
        Assert.Equal(1, Count("Widget(Clone)"));
        Assert.Equal(0, Count("IncorrectPartsGarbage(Clone)"));
        // An x below 79 shows the conveyer has carried the widget along, and even a good widget
        // leaves one Garbage at the garbage spawn point.
        Assert.True(GameObject.Find("Widget(Clone)").transform.position.x < 79f);
        Assert.True(IsAt(Get<GarbageScript>("Garbage(Clone)"), "GarbageSpawnLocation"));
    }

    [Fact]
    public void TenPiecesOfGarbageStopTheWidgetMakerUntilOneIsCleared()
    {
        string tenCycles = string.Join("\n", Enumerable.Repeat(MakeWidget, 10));
        // Each of the ten cycles with empty slots makes one Garbage and one IncorrectPartsGarbage;
        // the eleventh press adds neither, so both counts stay at 10 and the alarm sounds.
        Play(FadeIn, ClockIn, tenCycles, MakeWidget);
        Assert.Equal(10, Count("Garbage(Clone)"));
        Assert.Equal(10, Count("IncorrectPartsGarbage(Clone)"));
        Assert.True(Get<AudioSource>("GarbageAlarm").isPlaying);

        // Picking up one piece at the spawn point takes the count below ten, and 0.6 s later both
        // the alarm sound and its light are off.
        Play(FadeIn, ClockIn, tenCycles, MakeWidget, "goto GarbageSpawnLocation", "key E", "wait 0.6");
        Assert.False(Get<AudioSource>("GarbageAlarm").isPlaying);
        Assert.False(Get<Light>("GarbageAlarm/alarmLightSource").enabled);
    }

    [Fact]
    public void ShippingLocksTheWidgetsScoresThemAndSendsTheTrayOut()
    {
        string shipping = string.Join("\n", ClockIn, MakePart1, FillSlot1, MakeWidget, LoadWidget(1), "goto ShipWidgetsButton", "key E");
        string output = Play(FadeIn, shipping, "wait 2.5");
        Assert.Contains("Shipping Widgets...", output);
        GameObject widget = GameObject.Find("Widget(Clone)");
        Assert.True(widget.GetComponent<WidgetScript>().isLockedIn());
        Assert.Equal(Color.red, widget.GetComponent<Renderer>().material.color);
        // The tray rests at x 100, so after 2.5 s it has started out carrying the locked widget
        // along; after 12 s the widget is gone, the tray is back at exactly 100 and its first slot
        // is free again.
        Assert.True(GameObject.Find("ShippingTray").transform.position.x < 100f);
        Assert.True(widget.transform.position.x < 101f);
        Assert.Equal("1", Text("WidgetsShipped"));

        Play(FadeIn, shipping, "wait 12");
        Assert.Equal(0, Count("Widget(Clone)"));
        Assert.Equal(100f, GameObject.Find("ShippingTray").transform.position.x);
        Assert.False(Get<WidgetShippingSlotScript>("ShippingTray/WidgetShippingSlot1").slotHasWidget());
        Assert.False(Get<WidgetShippingSlotScript>("ShippingTray/WidgetShippingSlot1").slotIsBusy());
    }

    [Fact]
    public void IncineratorBurnsGarbageInTwoSecondsAndAnythingElseInOneAndAHalf()
    {
        Play("wait 0.1");
        // With no fade-in and only 0.1 s played, no incinerator light has intensity 1 and no flame
        // has x scale 1, so the flicker is already changing them.
        Assert.All(GameObject.Find("Incinerator").GetComponentsInChildren<Light>(), l => Assert.NotEqual(1f, l.intensity));
        Assert.All(GameObject.FindGameObjectsWithTag("Flame"), f => Assert.NotEqual(1f, f.transform.localScale.x));

        const string burnGarbage = "goto GarbageSpawnLocation\nkey E\ngoto Incinerator\nkey E";
        Play(FadeIn, MakeWidget, burnGarbage, "wait 1.8");
        GameObject garbage = GameObject.Find("Garbage(Clone)");
        Assert.True(garbage.GetComponent<GarbageScript>().isBurning());
        // A red channel under 0.1 shows the garbage going dark while it burns, still present at
        // 1.8 s and gone by 2.1 s.
        Assert.True(garbage.GetComponent<Renderer>().material.color.r < 0.1f);

        Play(FadeIn, MakeWidget, burnGarbage, "wait 2.1");
        Assert.Equal(0, Count("Garbage(Clone)"));

        Play(FadeIn, "goto RawMaterial1", "key E", "goto Incinerator", "key E", "wait 1.4");
        // Four RawMaterial1 counted after 1.4 s and three after 1.6 s bracket the
        // one-and-a-half-second burn of anything that is not garbage.
        Assert.Equal(4, Count("RawMaterial1"));

        Play(FadeIn, "goto RawMaterial1", "key E", "goto Incinerator", "key E", "wait 1.6");
        Assert.Equal(3, Count("RawMaterial1"));
    }

    [Fact]
    public void ClockingOutShowsTheReportCardAndReloadsForTheNextShift()
    {
        string[] lines = Lines(Play(FadeIn, ClockIn, MakePart1, MakeWidget, "wait 1", ClockOut, "wait 0.5", "goto ClockInButton",
            "wait 2", "screen", ClockIn));

        Assert.Contains("player is locked", lines);
        // Every listed line must appear somewhere in the output; the press with empty slots leaves
        // one Garbage and one IncorrectPartsGarbage, which the report counts as 2.
        Assert.Subset(lines.ToHashSet(), new[]
        {
            "ReportShiftNumber: 1",
            "ReportSummary: Quota missed",
            "WidgetsShippedCount: 0 / 3",
            "GarbageCount: 2",
            "PartMakersOnCount: 1",
            "WastedPartsCount: 3",
            "PartialShipmentCount: 0",
            "ShiftLetterGrade: F",
        }.ToHashSet());
        // Any shift time from 00:00:10 to 00:00:59 passes, so the waits inside the shared steps
        // may change as long as the total stays in that band.
        Assert.Matches("^ShiftTime: 00:00:[1-5][0-9]$", lines.Single(l => l.StartsWith("ShiftTime:")));
        Assert.Equal(Color.red, Get<Text>("ReportSummary").color);
        Assert.Equal(Color.red, Get<Text>("ShiftLetterGrade").color);
        // After the report the level reloads, and the second clock-in starts shift 2 with a quota
        // of 6.
        Assert.Equal("2", Text("CurrentLevel"));
        Assert.Equal("6", Text("WidgetCount"));
    }

    [Fact]
    public void WalkingIntoTheIncineratorKillsThePlayerAndStartsTheGameOver()
    {
        string output = Play(FadeIn, ClockIn, "goto Incinerator 0", "wait 1");
        Assert.Contains("show died", output);
        Assert.Equal("Red", Get<Image>("LevelFadeImage").overrideSprite.name);

        string[] lines = Lines(Play(FadeIn, ClockIn, "goto Incinerator 0", "wait 5", "screen", ClockIn));
        Assert.Contains("YouDied: You died", lines);
        Assert.Contains("ShiftLetterGrade: I", lines);
        Assert.DoesNotContain(lines, l => l.StartsWith("ReportSummary:"));
        Assert.Equal("1", Text("CurrentLevel"));
    }

    [Fact]
    public void TabHidesTheReportCardAndUnlocksThePlayer()
    {
        string[] lines = Lines(Play(FadeIn, ClockIn, ClockOut, "wait 1.2", "goto ClockInButton", "key Tab", "screen", "goto ClockInButton"));

        int locked = Array.IndexOf(lines, "player is locked");
        Assert.True(locked >= 0);
        // After Tab no report line or report background may appear, and the closing goto labels
        // the clock-in button again, so the player can aim once more.
        Assert.DoesNotContain(lines[locked..], l => l.StartsWith("ReportSummary") || l == "[ReportCardBackground]");
        Assert.Equal("[label] Clock in to start the shift", lines.Last());
    }

    [Fact]
    public void ExitButtonEndsTheProgram()
    {
        string[] lines = Lines(Play(FadeIn, "goto ExitGameButton", "key E", "goto ClockInButton"));

        // The later goto adds no label after the quit, so the exit label is still the last line.
        Assert.True(Engine.quit);
        Assert.Equal("[label] Exit the game", lines.Last());
    }

    [Fact]
    public void DebugKeysLogSlotStateAndPushTheButtonModel()
    {
        string[] lines = Lines(Play(FadeIn, ClockIn, "key P", MakePart1, FillSlot1, "key P", "key O", "key Alpha2"));

        // P is pressed with the slot empty and again after filling it, giving False then True; one
        // filled slot is enough because shift 1 opens only slot 1, and O finds the shipping slots
        // still empty.
        Assert.Equal(new[]
        {
            "Do all part slots have parts?: False",
            "Do all part slots have parts?: True",
            "Do all shipping slots have widgets?: False",
        }, lines.Where(l => l.StartsWith("Do all")));
        Assert.True(Get<Animation>("MakeWidgetButtonModel").IsPlaying("ButtonPusher|PushTheButton"));
    }
}
