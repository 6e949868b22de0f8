/*
 * Checks the refusals, limits and scoring branches behind the gameplay with the same command
 * scripts as the gameplay tests. Each test plays a short script and then inspects the printed
 * lines or the scene: wrong items kept in the hand, a full parts machine, the slots each shift
 * opens, partial part sets and shipments, the grade arithmetic and when a shift may end.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>
/// The rules and branches that the gameplay rests on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void SlotsRefuseWhatDoesNotFitAndTheHandKeepsIt()
    {
        string output = Play(FadeIn, "goto PartMaker2/PowerButton", "key E", "wait 3.2", "goto RawMaterial2", "key E",
            "goto PartMaker2/RawMaterialSlot", "key E", "wait 8.2", "goto Part2(Clone)", "key E", "goto WidgetMaker/PartSlot1", "key E");
        Assert.Contains("[label] This part does not go in this slot. (needs 1, you have 2)", output);
        Assert.True(IsAt(Get<PartScript>("Part2(Clone)"), "HeldObjectPosition"));
        Assert.False(Get<PartsSlotScript>("WidgetMaker/PartSlot1").slotHasPart());

        // A wrong material is not eaten either: it stays in the hand unconsumed and all four
        // RawMaterial2 objects remain.
        Play(FadeIn, "goto RawMaterial2", "key E", "goto PartMaker1/RawMaterialSlot", "key E", "wait 0.5");
        Assert.Single(Object.FindObjectsOfType<RawMaterialsScript>(), m => IsAt(m, "HeldObjectPosition") && !m.isConsumed());
        Assert.Equal(4, Count("RawMaterial2"));

        // Taking the widget off the conveyer and aiming it at a part slot is refused with its own
        // message, and the widget stays in the hand.
        output = Play(FadeIn, ClockIn, MakePart1, FillSlot1, MakeWidget, "goto WidgetConveyerSystem", "key E", "goto ClockInButton 3",
            "goto WidgetMaker/PartSlot1", "key E");
        Assert.Contains("[label] Widgets go to shipping, not into part slots.", output);
        Assert.True(IsAt(Get<WidgetScript>("Widget(Clone)"), "HeldObjectPosition"));
    }

    [Fact]
    public void FullPartsMachineRefusesMoreMaterial()
    {
        string load = "goto RawMaterial1\nkey E\ngoto PartMaker1/RawMaterialSlot\nkey E\nwait 0.3";
        string output = Play(FadeIn, load, load, load, "goto RawMaterial1", "key E", "goto PartMaker1/RawMaterialSlot", "key E", "wait 0.3");

        Assert.Contains("[label] This parts machine can't take any more raw materials right now", output);
        // Three loads fill the machine even though it is not powered: of the four RawMaterial1
        // objects three are eaten, and the fourth stays in the hand with the refusal label.
        Assert.Equal(1, Count("RawMaterial1"));
        Assert.True(IsAt(Get<RawMaterialsScript>("RawMaterial1"), "HeldObjectPosition"));
    }

    [Fact]
    public void NextShiftOpensMoreSlots()
    {
        Play(FadeIn, ClockIn, ClockOut, "wait 2.2", ClockIn);
        Assert.Equal("6", Text("WidgetCount"));
        Assert.True(Get<PartsSlotScript>("WidgetMaker/PartSlot2").isPartSlotEnabled());
        Assert.False(Get<PartsSlotScript>("WidgetMaker/PartSlot3").isPartSlotEnabled());
        Assert.True(Get<WidgetShippingSlotScript>("ShippingTray/WidgetShippingSlot6").isSlotEnabled());
        Assert.False(Get<WidgetShippingSlotScript>("ShippingTray/WidgetShippingSlot7").isSlotEnabled());
    }

    [Fact]
    public void PartialSetOfPartsMakesGarbageInsteadOfAWidget()
    {
        // Without a clock-in, the single part in slot 1 is not a full set, so the press makes
        // garbage instead of a widget and still empties the slot.
        Play(FadeIn, MakePart1, FillSlot1, MakeWidget);

        Assert.Equal(0, Count("Widget(Clone)"));
        Assert.Equal(1, Count("IncorrectPartsGarbage(Clone)"));
        Assert.False(Get<PartsSlotScript>("WidgetMaker/PartSlot1").slotHasPart());
    }

    [Fact]
    public void PartialShipmentIsScoredByItsShareOfTheOpenSlots()
    {
        string[] lines = Lines(Play(FadeIn, ClockIn, MakePart1, FillSlot1, MakeWidget, FillSlot1, MakeWidget, LoadWidget(1), LoadWidget(2),
            Ship, ClockOut, "wait 2", "screen"));

        // Two widgets in three open slots score 2/3 × 100, about 66.67, printed as that float
        // expression formats, and count as one partial shipment.
        Assert.Contains("Shipment #1: " + (2f / 3f * 100f), lines);
        Assert.Contains("WidgetsShippedCount: 2 / 3", lines);
        Assert.Contains("PartialShipmentCount: 1", lines);
    }

    [Fact]
    public void MeetingTheQuotaIsGreenAndEveryLeftoverCostsFivePoints()
    {
        // Each fill-and-press pass makes one widget, so three passes fill the shift's three
        // shipping slots.
        string fill = string.Join("\n", FillSlot1, MakeWidget);
        Play(FadeIn, ClockIn, MakePart1, fill, fill, fill, LoadWidget(1), LoadWidget(2), LoadWidget(3), Ship, ClockOut, "wait 2");

        // 100 for 3 of 3 shipped, less 5 for each of 3 garbage pieces and the machine left on.
        Assert.Equal("Quota met", Text("ReportSummary"));
        Assert.Equal("3", Text("GarbageCount"));
        Assert.Equal("1", Text("PartMakersOnCount"));
        // The total is 100 − 4 × 5 = 80, which this test expects to show as grade B.
        Assert.Equal("B", Text("ShiftLetterGrade"));
        Assert.Equal(Color.green, Get<Text>("ReportSummary").color);
        Assert.Equal(Color.green, Get<Text>("ShiftLetterGrade").color);
    }

    [Fact]
    public void ShiftIsEndedOnlyWhileOneRunsAndOnlyOnce()
    {
        // Before any clock-in, neither clocking out nor walking into the incinerator may end a
        // shift: no Found line, no death, no lock, and the level stays 0.
        string[] lines = Lines(Play(FadeIn, ClockOut, "goto Incinerator 0", "wait 0.5", "goto ClockInButton"));
        Assert.DoesNotContain(lines, l => l.StartsWith("Found") || l == "show died" || l == "player is locked");
        Assert.Equal("0", Text("CurrentLevel"));

        // After a death, clocking out must not end the shift again, so the death shows once and no
        // Found line follows.
        lines = Lines(Play(FadeIn, ClockIn, "goto Incinerator 0", "wait 2", ClockOut, "wait 3"));
        Assert.Single(lines, "show died");
        Assert.DoesNotContain(lines, l => l.StartsWith("Found"));
    }
}
