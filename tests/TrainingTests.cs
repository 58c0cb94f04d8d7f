/*
 * Drives scene 2 with simulated key presses and clicks, then checks the three card visualizers,
 * the scene's output log and a file on disk. The first test covers browsing ids, moving focus with
 * Tab, taking a screenshot, opening the documentation and going back to scene 0. The theory loads
 * a start card and two arrival cards, presses Return and checks the resulting message and sound.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TrainingTests
{
    /// <summary>
    /// Array order matches Tab focus order: after i Tabs, focus sits on index i % 3.
    /// </summary>
    static CardVisualizer[] Visualizers()
    {
        return new[] { Scene.Get<CardVisualizer>("Visualizer1"), Scene.Get<CardVisualizer>("Visualizer2"), Scene.Get<CardVisualizer>("Visualizer3") };
    }

    [Fact]
    public void BrowseFocusScreenshotDocumentAndBack()
    {
        Scene.Start(2);
        CardVisualizer[] cards = Visualizers();
        // From id 0, LeftArrow wraps to the last id, 56.
        Scene.Key(KeyCode.LeftArrow);
        Assert.Equal(56, cards[0].idToLoad);
        Assert.Equal("Gluon", cards[0].cr.Name.text);
        Assert.Contains("DataId = 56", cards[0].text.text);
        Scene.Key(KeyCode.RightArrow);
        Assert.Equal(0, cards[0].idToLoad);
        Assert.Equal("Up", cards[0].cr.Name.text);

        // Focus starts on card 0; Tabs 1, 2 and 3 move it to cards 1, 2 and then 0 again, and both
        // the active flag and the green halo follow it.
        for (int i = 1; i <= 3; i++)
        {
            Scene.Key(KeyCode.Tab);
            for (int j = 0; j < 3; j++)
            {
                Assert.Equal(j == i % 3, cards[j].active);
                Assert.Equal(j == i % 3, cards[j].cr.GreenHalo.enabled);
            }
        }
        Scene.Key(KeyCode.RightArrow);
        // Focus is back on card 0, so only that card advances from 0 to 1.
        Assert.Equal(new[] { 1, 0, 0 }, new[] { cards[0].idToLoad, cards[1].idToLoad, cards[2].idToLoad });

        string screenshot = Application.dataPath + "1.png";
        // Deleting first makes the existence check prove that the A press wrote the file.
        File.Delete(screenshot);
        Scene.Key(KeyCode.A);
        Assert.True(File.Exists(screenshot));
        Scene.Key(KeyCode.Space);
        Assert.Contains("Open URL: file:///" + Application.dataPath + "/docs/MoreOnParticles.pdf", Scene.Output.ToString());

        Scene.Click("Back");
        Assert.Equal(0, Engine.Scene);
    }

    [Theory]
    [InlineData(3, 0, 49, "Transformation : WEAK")]
    [InlineData(3, 1, 49, "W Boson: quarks must have the same colour")]
    [InlineData(36, 36, 50, "Transformation : WEAK")]
    [InlineData(36, 38, 50, "Z Boson: particles must belong to the same family")]
    [InlineData(36, 36, 51, "Transformation : ELEC")]
    [InlineData(37, 37, 51, "Photon Boson: all other particles have to be charged")]
    [InlineData(0, 0, 52, "Transformation : WEAK")]
    [InlineData(0, 6, 52, "Higgs Boson: particles must belong to the same family")]
    [InlineData(0, 1, 54, "Transformation : STRONG")]
    [InlineData(0, 2, 54, "Gluon Boson: quarks must have the gluon's colours")]
    [InlineData(53, 54, 55, "Transformation : STRONG")]
    [InlineData(53, 54, 54, "Gluon Boson: Incompatible Gluon's colours")]
    [InlineData(0, 0, 3, "A boson is required")]
    public void ReturnChecksTheTransformationOfCardOneIntoCardsTwoAndThree(int start, int arrival1, int arrival2, string message)
    {
        Scene.Start(2);
        CardVisualizer[] cards = Visualizers();
        int[] ids = { start, arrival1, arrival2 };
        for (int i = 0; i < 3; i++)
        {
            // Ids run 0 to 56, so 57 presses reach any id from any start and bound the loop.
            for (int n = 0; n < 57 && cards[i].idToLoad != ids[i]; n++)
                Scene.Key(KeyCode.RightArrow);
            Scene.Key(KeyCode.Tab);
        }
        Scene.Key(KeyCode.Return);
        Assert.Equal(message, Scene.Get<CardViewSelectingManager>("Training").t.text);
        // A message starting with "Transformation" means success and plays the validate sound; any
        // other message plays the wrong sound.
        Assert.Contains(message.StartsWith("Transformation") ? "Sound: Menu_validate" : "Sound: Menu_wrong", Scene.Output.ToString());
    }
}
