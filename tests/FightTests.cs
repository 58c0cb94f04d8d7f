/*
 * Fights chosen cards in scene 3, the fight test scene, and compares what the fight shows with
 * expected text. Fight presses keys until each visualizer holds the wanted card id, then presses
 * Space. It then records every distinct attack/defence line of the FightDescription singleton over
 * 600 frames. One test follows a whole Down against Z⁰ fight and the cleanup after it. The theory
 * checks one ability or protection line per pair of cards by counting how often it occurs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
    // Chooses the two cards of the fight test scene with their keys, fights them with Space and
    // records each change of the fight description.
    static List<string> Fight(int left, int right)
    {
        Scene.Start(3);
        CardVisualizer first = Scene.Get<CardVisualizer>("Visualizer1");
        CardVisualizer second = Scene.Get<CardVisualizer>("Visualizer2");
        // RightArrow steps the left visualizer and Q steps the right one. The cap of 57 presses,
        // the number of card ids, ends each loop even if the id is never reached.
        for (int n = 0; n < 57 && first.idToLoad != left; n++)
            Scene.Key(KeyCode.RightArrow);
        for (int n = 0; n < 57 && second.idToLoad != right; n++)
            Scene.Key(KeyCode.Q);

        FightDescription description = FightDescription.Instance;
        var lines = new List<string>();
        Scene.Key(KeyCode.Space);
        for (int frame = 0; frame < 600; frame++)
        {
            string line = description.att.text + " | " + description.def.text;
            // A line is kept only when the attack text is not empty and differs from the last kept
            // line. A message shown for many frames is therefore recorded once.
            if (description.att.text != "" && (lines.Count == 0 || lines[lines.Count - 1] != line))
                lines.Add(line);
            Engine.Frame();
        }
        return lines;
    }

    [Fact]
    public void SpaceFightsTheTwoChosenCards()
    {
        List<string> lines = Fight(3, 50);
        Assert.Equal(new[]
        {
            "Down uses its ability ! | ",
            "Down attacks Z⁰... | Z⁰ loses 2 health points !",
            "Z⁰ attacks Down... | Down loses 4 health points !",
        }, lines);
        Assert.Equal(2, Scene.Output.ToString().Split('\n').Count(l => l == "LEFT_CARD_ATTACK"));
        Local_FightManager fight = Scene.Get<Local_FightManager>("Fight");
        // After the fight, both fight slots are empty, the card object Card_0 is gone and the
        // description text is cleared.
        Assert.True(fight.cards[0] == null && fight.otherCards[0] == null);
        Assert.Null(GameObject.Find("Card_0"));
        Assert.Equal("", FightDescription.Instance.att.text);
    }

    [Theory]
    [InlineData(0, 50, "LEFT_CARD_ATTACK\n", 2)]
    [InlineData(38, 0, "Muon uses its ability ! | Up loses 1 health points and 1 attack points !", 1)]
    [InlineData(51, 36, "Photon uses its ability ! | Electron loses 2 health points and 2 attack points !", 1)]
    [InlineData(51, 37, "Photon uses its ability ! | \n", 1)]
    [InlineData(12, 3, "Top uses its ability ! | Down loses 1 health points !", 1)]
    [InlineData(0, 54, "Up attacks Gluon... | but Gluon is protected !", 1)]
    [InlineData(48, 52, "W⁺ attacks Higgs... | but Higgs is protected !", 1)]
    [InlineData(52, 50, "Higgs attacks Z⁰... | but Z⁰ is protected !", 1)]
    public void AbilitiesActInTheFight(int left, int right, string expected, int count)
    {
        List<string> lines = Fight(left, right);
        // The engine output and the recorded lines are searched together, so an expected string
        // may come from either. The final "\n" lets the last recorded line match patterns that end
        // in a newline, such as "Photon uses its ability ! | \n", whose defence text is empty.
        // Split(expected).Length - 1 counts the occurrences that do not overlap. For (0, 50),
        // "LEFT_CARD_ATTACK\n" must occur twice.
        string transcript = Scene.Output + string.Join("\n", lines) + "\n";
        Assert.Equal(count, transcript.Split(expected).Length - 1);
    }
}
