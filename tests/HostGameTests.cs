/*
 * Plays a whole online game between two players inside the host's process. The menu's Host button
 * starts the server and the host gets ready. A second player is then added through
 * NetworkManager.singleton as a joining client would be. The test plays that player by calling its
 * commands directly whenever the server gives it the round. Checks cover the dealt hands and the
 * reveal of the card the other player sent to fight. They also cover the end screen against the
 * server's health values and the return to Wait after both players finish.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

public class HostGameTests
{
    [Fact]
    public void TwoPlayerGameOnTheHost()
    {
        // Seed 4 fixes the random deals, so the course of the game repeats from run to run.
        Scene.Start(0, 4);
        Scene.Click("Play");
        Scene.Click("Online");
        Scene.Click("Host");
        Engine.Run(0.2f);
        // A shorter game than the scene's 30 health points.
        Server_GameValues.Instance.startHealth = 12;
        Scene.Click("Ready");
        Engine.Run(1);
        // With only the host ready, the server stays in its Wait state.
        Assert.Same(ServerStates.Instance.Wait, Server_GameMaster.Instance.GetCurrentState());

        // A second player joins, as the server adds a joining client's player.
        NetworkManager.singleton.OnServerAddPlayer(new NetworkConnection(1), 0);
        Engine.Frame();
        GameObject other = GameObject.Find("Player2");
        Assert.Equal("Player 2", other.GetComponent<Player>().playerName);
        Player_BoardView otherView = other.GetComponent<Player_BoardView>();
        Assert.False(otherView.isLocalPlayer);
        other.GetComponent<Player_Setup>().CmdReady();
        // This running time lets both players' setup finish: the other player's name, the 12-point
        // health bar and six cards in each hand are checked next.
        Engine.Run(8);
        Assert.Equal("Player 2", Scene.Get<Text>("OtherName").text);
        Assert.Equal(12, Scene.Get<Slider>("OtherHealth").value);
        Local_CardsManager manager = Local_CardsManager.Instance;
        Assert.Equal(6, manager.localHand.GetValues().Count);
        Assert.Equal(6, manager.otherHand.GetValues().Count);

        Server_GameValues values = Server_GameValues.Instance;
        // playerInfo1 may hold either player, so the other player's number comes from the ids. If
        // playerInfo1.playerID is "Player2", otherNumber is 1 and the host's info is playerInfo2.
        int otherNumber = values.playerInfo1.playerID == "Player2" ? 1 : 2;
        Player_Setup host = GameObject.Find("Player1").GetComponent<Player_Setup>();
        bool hostReported = false;
        // The handler sets the flag when the host reports the end of a fight. With |= it stays
        // true until the loop clears it. Scene.Start emptied this static event, so no handler from
        // an earlier test fires.
        Player_BoardView.EventEndFight += (health, id) => hostReported |= id == "Player1";
        Local_FightManager fight = Local_FightManager.Instance;
        int otherPlayed = -1;
        bool otherCardSeen = false;
        // The 100000-frame cap ends the game loop even if neither end panel appears.
        for (int frame = 0; frame < 100000 && !Scene.Visible("Victory") && !Scene.Visible("Defeat"); frame++)
        {
            var round = Server_GameMaster.Instance.GetCurrentState() as Round_State;
            if (round != null && round.playerNumber == otherNumber)
            {
                // The other player passes its oldest hand card.
                otherPlayed = (otherNumber == 1 ? values.player1Hand : values.player2Hand).Keys.Cast<int>().Min();
                // The card goes to fight slot 0 before the turn ends, so the server sees a card
                // played.
                otherView.CallCmdMoveToFight(otherPlayed, 0, true);
                other.GetComponent<Player>().CallCmdEndTurn();
            }
            else if (round != null && !Scene.Get<Image>("NoTurn").enabled)
            {
                Scene.Click(manager.localHand.GetValues().Cast<Local_CardRenderer>().First().name);
                Scene.Click("Pass");
            }
            if (hostReported)
            {
                // The other player's client reports the health that the host computes for it too.
                hostReported = false;
                otherView.CmdEndFight(host.OtherHealth);
            }
            Engine.Frame();
            // The other player's fight card is checked once, on the first frame its back is
            // hidden, that is when it is face up. It must be the card that player sent.
            if (!otherCardSeen && fight.otherCards[0] != null && !fight.otherCards[0].back.enabled)
            {
                Assert.Equal(otherPlayed, fight.otherCards[0].UniqueId);
                otherCardSeen = true;
            }
        }
        Assert.True(otherCardSeen);
        bool hostWins = Scene.Visible("Victory");
        Assert.NotEqual(hostWins, Scene.Visible("Defeat"));
        Server_Player_Info hostInfo = otherNumber == 1 ? values.playerInfo2 : values.playerInfo1;
        Server_Player_Info otherInfo = otherNumber == 1 ? values.playerInfo1 : values.playerInfo2;
        // Both players lost health, so fights hurt each side at least once.
        Assert.True(hostInfo.currentHealth < 12 && otherInfo.currentHealth < 12);
        // The host wins exactly when the other player's server health is at or below 0.
        Assert.Equal(hostWins, otherInfo.currentHealth <= 0);
        // The host's sliders show the server's values. They are cast to int because Slider.value
        // is a float.
        Assert.Equal((hostInfo.currentHealth, otherInfo.currentHealth), ((int)Scene.Get<Slider>("PlayerHealth").value, (int)Scene.Get<Slider>("OtherHealth").value));

        Scene.Click("Continue");
        // Continue ends the game for the host and CmdFinish ends it for the other player. Only
        // then does the server go back to Wait.
        other.GetComponent<Player_Setup>().CmdFinish();
        Engine.Run(1);
        Assert.Same(ServerStates.Instance.Wait, Server_GameMaster.Instance.GetCurrentState());
        Assert.True(Scene.Visible("StartCanvas"));
        Assert.Empty(Engine.Errors);
    }
}
