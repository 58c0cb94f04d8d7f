/*
 * Walks the main menu, scene 0. The first test moves between panels with Play, Online and Back. It
 * scrolls the credits with the Up and Down inputs and opens the particles document. It then quits
 * and finally loads training. The second test returns to the menu from training, checks that
 * exactly one listener remains on the network manager's private OnError event, and then joins with
 * no host to see the loading error.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PanelsCreditsDocumentQuitAndTraining()
    {
        Scene.Start(0);
        Assert.True(Scene.Visible("MainPanel"));
        Scene.Click("Play");
        Assert.True(Scene.Visible("GameModePanel"));
        Assert.False(Scene.Visible("MainPanel"));
        Scene.Click("Online");
        Assert.True(Scene.Visible("ConnectionPanel"));
        Scene.Click("Back");
        Assert.True(Scene.Visible("GameModePanel"));
        Scene.Click("Back");
        Assert.True(Scene.Visible("MainPanel"));

        Scene.Click("Credits");
        Assert.True(Scene.Visible("CreditsPanel"));
        Transform credits = GameObject.Find("CreditsText").transform;
        // While Down is held, the credits rise to a y between 9 and 11 after 1 second. After 6
        // seconds in all they stop between 20 and 20.3, and they stay there once Down is released.
        Assert.True(Engine.Press("Down"));
        Engine.Run(1);
        Assert.InRange(credits.position.y, 9, 11);
        Engine.Run(5);
        Assert.InRange(credits.position.y, 20, 20.3f);
        Assert.True(Engine.Release("Down"));
        Engine.Run(1);
        Assert.InRange(credits.position.y, 20, 20.3f);
        // Holding Up for 1 second from the top brings them back down to between 9 and 11.
        Engine.Press("Up");
        Engine.Run(1);
        Assert.InRange(credits.position.y, 9, 11);
        Engine.Release("Up");
        Scene.Click("Back");
        Scene.Click("Credits");
        // Leaving the credits and opening them again puts the text back at y = 0.
        Assert.Equal(0, credits.position.y);

        Scene.Click("Back");
        Scene.Click("MoreOnParticles");
        string pdf = Application.dataPath + "/docs/MoreOnParticles.pdf";
        // The document is opened through a file URL built from Application.dataPath, which the
        // engine prints as "Open URL: ...". The PDF must also exist at that path.
        Assert.Contains("Open URL: file:///" + pdf, Scene.Output.ToString());
        Assert.True(File.Exists(pdf));

        Scene.Click("Quit");
        Assert.False(Engine.Running);

        Scene.Click("Play");
        Scene.Click("Training");
        Assert.Equal(2, Engine.Scene);
    }

    [Fact]
    public void JoinWithNoHostShowsTheLoadingError()
    {
        Scene.Start(0);
        // The menu loaded again after training: only the shown menu listens to the errors.
        Scene.Click("Play");
        Scene.Click("Training");
        Scene.Click("Back");
        Engine.Frame();
        // OnError is private and static, so it is read by reflection. A single delegate in its
        // invocation list shows that the menu left for training no longer listens.
        var listeners = (System.Delegate)typeof(NetworkManager_Custom).GetField("OnError", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Assert.Single(listeners.GetInvocationList());
        Scene.Click("Play");
        Scene.Click("Online");
        // Engine.Click is used instead of Scene.Click so that no frame runs in between: the
        // loading animation is visible at once, and one frame later it has given way to the error.
        Assert.True(Engine.Click("Join"));
        Assert.True(Scene.Visible("LoadingAnim"));
        Engine.Frame();
        Assert.False(Scene.Visible("LoadingAnim"));
        Assert.True(Scene.Visible("LoadingError"));
        Assert.Contains("No host reachable at localhost", Scene.Output.ToString());
        Scene.Click("Back");
        Assert.True(Scene.Visible("MainPanel"));
    }
}
