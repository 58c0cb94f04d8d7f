/*
 * Checks the solo game against the AI from its menu button to its end and a new game. It also
 * checks the parts of the human's turn: viewer, anchors, hint halos, error messages, validation
 * and Pass. The AI's search and its play-or-pass turn are covered too, along with a fight round's
 * health display, the rules reader and the camera size. StartSolo goes through the menu, and
 * RunToHumanTurn runs frames until both the server and the screen give the human the turn.
 * PlayHumanTurn follows the hint halos, while Deal places chosen cards in scene 1 with no players,
 * so the hint and AI search can be tested on a known board.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoloGameTests
{
    // Menu, then Solo: the game scene with the host's player and the AI.
    static void StartSolo(int seed)
    {
        // The seed reaches Random.InitState through Scene.Start, so a given seed always gives the
        // same deal and course of play.
        Scene.Start(0, seed);
        Scene.Click("Play");
        Scene.Click("Solo");
        Engine.Run(0.2f);
    }

    static bool Ended()
    {
        return Scene.Visible("Victory") || Scene.Visible("Defeat");
    }

    // Runs until the human's turn has started; false when the game ends first.
    static bool RunToHumanTurn()
    {
        // Using up all 15000 frames also returns false, just as a game that ends does.
        for (int frame = 0; frame < 15000 && !Ended(); frame++)
        {
            Engine.Frame();
            var round = Server_GameMaster.Instance.GetCurrentState() as Round_State;
            // playerInfo1 may hold the human or the AI, so the human's number is found again on
            // every frame.
            int human = Server_GameValues.Instance.playerInfo1.playerID == "Player1" ? 1 : 2;
            // Both conditions are needed: the server's round must belong to the human, and the
            // NoTurn image must be hidden so that the client shows the turn as well.
            if (round != null && round.playerNumber == human && !Scene.Get<Image>("NoTurn").enabled)
                return true;
        }
        return false;
    }

    static List<Local_CardRenderer> Cards(Local_BoardOrganisator organiser)
    {
        return organiser.GetValues().Cast<Local_CardRenderer>().ToList();
    }

    static List<Local_CardRenderer> Lit()
    {
        // The green halo is the hint. The list is rebuilt on every call, so it always reflects the
        // current state.
        return Cards(Local_CardsManager.Instance.localHand).Concat(Cards(Local_CardsManager.Instance.localBoard)).Where(c => c.GreenHalo.enabled).ToList();
    }

    static Local_TransformationManager Transformation()
    {
        return Scene.Get<Local_TransformationManager>("Transformation");
    }

    // Clicks the first card that the hint lights, up to three times, then validates, or passes a
    // hand card.
    static void PlayHumanTurn()
    {
        for (int step = 0; step < 3; step++)
        {
            // The hint halos only appear after a wait of about five seconds; straight after a
            // click none are lit.
            Engine.Run(5.1f);
            if (Lit().Count == 0)
                break;
            // Lit() is evaluated again here, after the count check, so it takes the first card lit
            // at this moment.
            Scene.Click(Lit()[0].name);
        }
        Local_TransformationManager transformation = Transformation();
        // The validation button is interactable only when the chosen cards form a valid
        // transformation. Otherwise the turn ends with Pass.
        if (transformation.ValidationButton.interactable)
        {
            Scene.Click("Validate");
            return;
        }
        // When no start card is chosen, the first hand card not already in the transformation is
        // clicked. That places it at the start so Pass has a card to send to fight.
        if (transformation.cards[0] == null)
            Scene.Click(Cards(Local_CardsManager.Instance.localHand).First(c => !transformation.cards.Contains(c)).name);
        Scene.Click("Pass");
    }

    // The game scene with no players: the human's hand and the shared board, and the AI's hand,
    // dealt with these card data ids (card i of each list gets id 10 * list + i).
    static Local_CardsManager Deal(int[] hand, int[] board, int[] other)
    {
        // Scene 1 is the game scene. Started directly, without the menu, it has no players, so the
        // cards below are the only ones.
        Scene.Start(1);
        Local_CardsManager manager = Local_CardsManager.Instance;
        int[][] lists = { hand, board, other };
        for (int list = 0; list < 3; list++)
        {
            for (int i = 0; i < lists[list].Length; i++)
            {
                // global:: is needed because the helper method Cards in this class hides the type
                // named Cards.
                Local_CardRenderer card = Object.Instantiate(global::Cards.Instance.CardRenderer).GetComponent<Local_CardRenderer>();
                // Unique ids follow the pattern 10 * list + i. For example, the AI's single Z
                // dealt as list 2, index 0 gets id 20, and four board cards get ids 10 to 13.
                card.CardInitialisation(lists[list][i], 10 * list + i);
                if (list == 0)
                    manager.AddCardToHand(card.UniqueId, card);
                else if (list == 1)
                    manager.AddCardToBoard(card.UniqueId, card);
                else
                    manager.AddCardToOther(card.UniqueId, card);
            }
        }
        Engine.Frame();
        return manager;
    }

    static Local_CardRenderer Card(Local_BoardOrganisator organiser, int dataId)
    {
        // First throws when no card has that data id. When several cards share it, only the first
        // is returned.
        return Cards(organiser).First(c => c.Card.DataId == dataId);
    }

    [Fact]
    public void SoloGameFromTheSoloButtonToTheEndAndANewGame()
    {
        StartSolo(20);
        Assert.NotNull(GameObject.Find("Player1"));
        Assert.True(GameObject.Find("AI").GetComponent<Player>().isAI);
        Assert.True(Server_GameValues.Instance.ai);
        Scene.Click("Ready");
        // Each human turn is played from the hint until RunToHumanTurn reports that the game has
        // ended.
        while (RunToHumanTurn())
            PlayHumanTurn();

        string log = Scene.Output.ToString();
        // With seed 20, at least one transformation is selected and its sound plays during the
        // game.
        Assert.Contains("Sound: FX_layers", log);
        Assert.Contains("Transformation selected", log);
        Server_GameValues values = Server_GameValues.Instance;
        bool humanWins = Scene.Visible("Victory");
        Assert.NotEqual(humanWins, Scene.Visible("Defeat"));
        Assert.Contains(humanWins ? "Sound: Victory" : "Sound: Defeat", log);
        // The human wins exactly when the AI's health, found by its id "AI", is at or below 0.
        Assert.Equal(humanWins, (values.playerInfo1.playerID == "AI" ? values.playerInfo1 : values.playerInfo2).currentHealth <= 0);
        Assert.Empty(Engine.Errors);

        Scene.Click("Continue");
        Engine.Run(1);
        // After Continue, no end panel shows, the start canvas is back and the local hand and
        // board are empty.
        Assert.False(Ended());
        Assert.True(Scene.Visible("StartCanvas"));
        Assert.Empty(Cards(Local_CardsManager.Instance.localBoard));
        Assert.Empty(Cards(Local_CardsManager.Instance.localHand));
        Scene.Click("Ready");
        // Two turns of the new game each begin with 6 hand cards, so the hand is dealt up to 6
        // again.
        for (int turn = 0; turn < 2; turn++)
        {
            Assert.True(RunToHumanTurn());
            Assert.Equal(6, Cards(Local_CardsManager.Instance.localHand).Count);
            PlayHumanTurn();
        }
        Assert.True(RunToHumanTurn());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HumansTurnViewerAnchorsMessageValidateHintAndPass()
    {
        StartSolo(1);
        Assert.True(Scene.Visible("StartCanvas"));
        Scene.Click("Ready");
        Assert.True(RunToHumanTurn());
        Assert.False(Scene.Visible("StartCanvas"));
        Local_CardsManager manager = Local_CardsManager.Instance;
        Local_TransformationManager transformation = Transformation();
        Assert.Equal(6, Cards(manager.localHand).Count);
        Assert.Equal(6, Cards(manager.localBoard).Count);
        // Every card in the AI's hand shows its back.
        Assert.All(Cards(manager.otherHand), c => Assert.True(c.back.enabled));
        Assert.Equal("Player 1", Scene.Get<Text>("PlayerName").text);
        Assert.Equal("AI", Scene.Get<Text>("OtherName").text);

        Local_CardRenderer first = Cards(manager.localHand)[0];
        // Hovering shows the card in the viewer. The viewer's text is the card's description
        // followed by "\nLifetime : ".
        Assert.True(Engine.Hover(first.name));
        Local_CardViewer viewer = Local_CardViewer.Instance;
        Assert.Equal(first.Card.Name, viewer.cardRenderer.Name.text);
        Assert.StartsWith(first.Card.Description + "\nLifetime : ", viewer.descriptor.text);

        Assert.Empty(Lit());
        Engine.Run(5.1f);
        Assert.NotEmpty(Lit());
        // Only bosons are lit at first, because a transformation starts from a boson.
        Assert.All(Lit(), c => Assert.Equal(FamilyEnum.Boson, c.Card.Family));
        Local_CardRenderer boson = Lit()[0];
        Scene.Click(boson.name);
        Engine.Run(0.3f);
        Assert.Empty(Lit());
        // 0.3 seconds after the click, the boson has moved to the start anchor. Pass is already
        // allowed, but validation is not, and the message asks for three cards.
        Assert.Equal(transformation.StartAnchor.transform.position, boson.transform.position);
        Assert.True(transformation.PassButton.interactable);
        Assert.False(transformation.ValidationButton.interactable);
        Assert.Equal(ErrorMessages.THREE_CARD, transformation.errorMessageText.text);

        Engine.Run(5.1f);
        Local_CardRenderer second = Lit()[0];
        Scene.Click(second.name);
        Engine.Run(5.4f);
        // The second card is moved to the first arrival anchor.
        Assert.Equal(transformation.ArrivalAnchor1.transform.position, second.transform.position);
        Local_CardRenderer third = Lit()[0];
        // A board card that is not lit and is not the second card cannot complete the
        // transformation. Clicking it keeps validation off and shows a message that is neither
        // THREE_CARD nor a transformation message. Clicking it again takes it back out.
        Local_CardRenderer wrong = Cards(manager.localBoard).First(c => !c.GreenHalo.enabled && c != second);
        Scene.Click(wrong.name);
        Assert.False(transformation.ValidationButton.interactable);
        Assert.DoesNotContain("Transformation", transformation.errorMessageText.text);
        Assert.NotEqual(ErrorMessages.THREE_CARD, transformation.errorMessageText.text);
        Scene.Click(wrong.name);
        Scene.Click(third.name);
        Engine.Run(0.3f);
        Assert.Equal(transformation.ArrivalAnchor2.transform.position, third.transform.position);
        Assert.True(transformation.ValidationButton.interactable);
        // With the lit third card at the second arrival anchor, validation becomes available and
        // the message begins with TRANSFORMATION_OK.
        Assert.StartsWith(ErrorMessages.TRANSFORMATION_OK, transformation.errorMessageText.text);

        // Pass is used even though the transformation is valid. Only the start boson goes to fight
        // slot 0 and leaves the hand, the board cards stay on the board, and the server moves to
        // Fight.
        Scene.Click("Pass");
        Engine.Run(0.3f);
        Local_FightManager fight = Local_FightManager.Instance;
        Assert.Same(boson, fight.cards[0]);
        Assert.Equal(fight.fightAnchors[0].transform.position, boson.transform.position);
        Assert.False(manager.localHand.Contains(boson.UniqueId));
        Assert.True(manager.localBoard.Contains(second.UniqueId));
        Assert.True(Scene.Get<Image>("NoTurn").enabled);
        Assert.Same(ServerStates.Instance.Fight, Server_GameMaster.Instance.GetCurrentState());
    }

    // Seed 1 deals the human, who plays first, W+ (48), charm (8) and others in hand, and a gluon
    // (55) and two tops (14, 16) on the board.
    [Fact]
    public void TakingCardsBackKeepsTheTransformationAndTheTurnWorking()
    {
        StartSolo(1);
        Scene.Click("Ready");
        Assert.True(RunToHumanTurn());
        Local_CardsManager manager = Local_CardsManager.Instance;
        Local_TransformationManager transformation = Transformation();
        Local_CardRenderer w = Card(manager.localHand, 48), charm = Card(manager.localHand, 8);
        Local_CardRenderer gluon = Card(manager.localBoard, 55), top = Card(manager.localBoard, 14), otherTop = Card(manager.localBoard, 16);

        // The start boson taken back: the gluon left on the arrival side takes its place there.
        Scene.Click(w.name);
        Scene.Click(gluon.name);
        Scene.Click(top.name);
        Scene.Click(w.name);
        Scene.Click(charm.name);
        Assert.Equal(ErrorMessages.GLUON_FAMILY, transformation.errorMessageText.text);
        Assert.False(transformation.ValidationButton.interactable);
        Assert.Empty(Engine.Errors);
        Scene.Click(gluon.name);
        Scene.Click(top.name);

        // Passing after the first arrival card was taken back ends the turn.
        Scene.Click(top.name);
        Scene.Click(otherTop.name);
        Scene.Click(top.name);
        Engine.Run(0.3f);
        Scene.Click("Pass");
        Assert.NotEqual(transformation.ArrivalAnchor2.transform.position, otherTop.transform.position);
        Engine.Run(0.3f);
        Assert.Same(charm, Local_FightManager.Instance.cards[0]);
        Assert.Equal(new Local_CardRenderer[] { charm, null, null }, transformation.cards);
        Assert.NotSame(ServerStates.Instance.Round1, Server_GameMaster.Instance.GetCurrentState());
        Assert.Empty(Engine.Errors);
    }

    // A board card already in the transformation, in the arrival list or as its boson, is not lit
    // as the card that completes it.
    [Fact]
    public void HintLightsNoCardAlreadyInTheTransformation()
    {
        // First case: Higgs (52) is taken from the hand and Z⁰ (50) is clicked on the board. The
        // board Z⁰ is already in the transformation, so it must stay unlit.
        Local_CardsManager manager = Deal(new[] { 52 }, new[] { 50, 0 }, new int[0]);
        // SetPlayerTurn(true) gives the human the turn directly, since this scene has no server
        // game running.
        manager.SetPlayerTurn(true);
        Scene.Click(Card(manager.localHand, 52).name);
        Scene.Click(Card(manager.localBoard, 50).name);
        Engine.Run(5.1f);
        Assert.False(Card(manager.localBoard, 50).GreenHalo.enabled);

        // Second case: the board Higgs is clicked first, then the hand Z⁰. The Higgs is already
        // taken, so it must stay unlit.
        manager = Deal(new[] { 50 }, new[] { 52 }, new int[0]);
        manager.SetPlayerTurn(true);
        Scene.Click(Card(manager.localBoard, 52).name);
        Scene.Click(Card(manager.localHand, 50).name);
        Engine.Run(5.1f);
        Assert.False(Card(manager.localBoard, 52).GreenHalo.enabled);
    }

    // The board holds an electron (no partner), a Z (skipped) and an up and an anti-up of one colour;
    // the AI holds a Z: Z -> up + anti-up is found whatever order the search meets the board in.
    [Fact]
    public void AisSearchGoesOnPastASkippedCandidate()
    {
        int[] board = { 36, 50, 0, 18 };
        // The four distinct ids give 4 × 3 × 2 × 1 = 24 orders. The fourth element is the one id
        // not among the first three. Each order is dealt afresh.
        foreach (int[] order in board.SelectMany(a => board.Where(b => b != a).SelectMany(b => board.Where(c => c != a && c != b).Select(c => new[] { a, b, c, board.Single(d => d != a && d != b && d != c) }))))
        {
            Local_CardsManager manager = Deal(new int[0], order, new[] { 50 });
            Local_CardRenderer[] found = new AITransformation().SelectTransformation();
            Assert.NotNull(found);
            // Whatever the order, the search finds up (0), anti-up (18) and Z⁰ (50). Its first
            // card is the AI's hand Z, unique id 20.
            Assert.Equal(new[] { 0, 18, 50 }, found.Select(c => c.Card.DataId).OrderBy(id => id));
            Assert.Same(manager.otherHand.GetCard(20), found[0]);
        }
    }

    // Each AI turn: the same search run afresh just before it tells whether the AI must play a
    // transformation (a hand card leaves, two board cards go to fight) or pass its oldest hand card.
    [Fact]
    public void AisTurnPlaysTheTransformationItFindsOrPassesItsOldestHandCard()
    {
        StartSolo(1);
        Scene.Click("Ready");
        Local_CardsManager manager = Local_CardsManager.Instance;
        Local_FightManager fight = Local_FightManager.Instance;
        int plays = 0, passes = 0;
        // The loop runs until at least four AI turns have passed, including at least one play and
        // one pass.
        while (plays + passes < 4 || plays == 0 || passes == 0)
        {
            var round = Server_GameMaster.Instance.GetCurrentState() as Round_State;
            int ai = Server_GameValues.Instance.playerInfo1.playerID == "AI" ? 1 : 2;
            // On the human's turns the first hand card is passed. At any other time the loop just
            // runs a frame.
            if (round == null || round.playerNumber != ai)
            {
                if (round != null && !Scene.Get<Image>("NoTurn").enabled)
                {
                    Scene.Click(Cards(manager.localHand)[0].name);
                    Scene.Click("Pass");
                }
                Engine.Frame();
                continue;
            }
            // The search runs on the same state the AI is about to act on, just before its turn
            // plays out.
            bool found = new AITransformation().SelectTransformation() != null;
            int oldest = Cards(manager.otherHand).Min(c => c.UniqueId);
            List<int> board = Cards(manager.localBoard).Select(c => c.UniqueId).ToList();
            // The "Transformation selected" lines are counted before the turn. 0.3 seconds later,
            // a new one must have appeared exactly when the search found a transformation.
            int selected = Scene.Output.ToString().Split("Transformation selected").Length;
            Engine.Run(0.3f);
            Assert.Equal(found, Scene.Output.ToString().Split("Transformation selected").Length > selected);
            // One hand card leaves either way, leaving 5.
            Assert.Equal(5, Cards(manager.otherHand).Count);
            if (found)
            {
                plays++;
                // A play sends two cards that were on the board before the turn to the first two
                // fight slots, and the board drops to 4.
                Assert.All(fight.otherCards.Take(2), c => Assert.Contains(c.UniqueId, board));
                Assert.Equal(4, Cards(manager.localBoard).Count);
            }
            else
            {
                passes++;
                // A pass sends the card with the smallest unique id in the AI's hand to slot 0 and
                // leaves slot 1 empty.
                Assert.Equal(oldest, fight.otherCards[0].UniqueId);
                Assert.True(fight.otherCards[1] == null);
            }
            // Either way, the card in slot 0 stands at the other player's anchor.
            Assert.Equal(fight.otherAnchor.transform.position, fight.otherCards[0].transform.position);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FightRoundChangesHealthTextsAndBars()
    {
        StartSolo(14);
        Scene.Click("Ready");
        Assert.True(RunToHumanTurn());
        Scene.Click(Cards(Local_CardsManager.Instance.localHand)[0].name);
        Scene.Click("Pass");
        Engine.Run(5);
        // The human played second: during the fight a hand card can't be placed and passed.
        Scene.Click(Cards(Local_CardsManager.Instance.localHand)[0].name);
        // While the fight runs, the hand card clicked above does not make Pass interactable.
        Assert.False(Scene.Get<Button>("Pass").interactable);
        Local_FightManager fight = Local_FightManager.Instance;
        // The opponent's fight cards are face up.
        Assert.All(fight.otherCards.Where(c => c != null), c => Assert.False(c.back.enabled));
        // Frames run until the state leaves Fight, up to 3000 frames. It must then be
        // Distribution, after three "End of round" lines, with the board emptied.
        for (int frame = 0; frame < 3000 && Server_GameMaster.Instance.GetCurrentState() == ServerStates.Instance.Fight; frame++)
            Engine.Frame();
        Assert.Same(ServerStates.Instance.Distribution, Server_GameMaster.Instance.GetCurrentState());
        Assert.Equal(3, Scene.Output.ToString().Split('\n').Count(l => l.StartsWith("End of round")));
        Assert.Empty(Cards(Local_CardsManager.Instance.localBoard));

        Server_GameValues values = Server_GameValues.Instance;
        Player_Setup setup = GameObject.Find("Player1").GetComponent<Player_Setup>();
        Local_PlayersInfoUI info = Local_PlayersInfoUI.Instance;
        int human = values.playerInfo1.playerID == "Player1" ? values.playerInfo1.currentHealth : values.playerInfo2.currentHealth;
        int ai = values.playerInfo1.playerID == "AI" ? values.playerInfo1.currentHealth : values.playerInfo2.currentHealth;
        // With seed 14 this round leaves the human at 30 and costs the AI 4 points, down to 26.
        Assert.Equal((30, 26), (human, ai));
        Assert.Equal((human, ai), ((int)info.playerHealth.value, (int)info.otherHealth.value));
        // The server's values, the UI sliders and the human's Player_Setup must all agree.
        Assert.Equal((human, ai), (setup.CurrentHealth, setup.OtherHealth));

        // These points test both edges of the colour bands: 21 is green, while 20 and 11 are
        // orange, and 10 is red. The same rule holds for the player's bar and the other player's
        // bar.
        var bars = new Dictionary<int, Sprite> { [21] = info.GreenHealth, [20] = info.OrangeHealth, [11] = info.OrangeHealth, [10] = info.RedHealth };
        foreach (var bar in bars)
        {
            info.SetPlayerHealth(bar.Key);
            info.SetOtherHealth(bar.Key);
            Assert.Same(bar.Value, info.playerBar.sprite);
            Assert.Same(bar.Value, info.otherBar.sprite);
        }
    }

    [Fact]
    public void RulesDocumentPagesHideTheStartCanvas()
    {
        StartSolo(1);
        Scene.Click("Rules");
        Assert.True(Scene.Visible("RulesReader"));
        Assert.False(Scene.Visible("StartCanvas"));
        Image page = Scene.Get<Image>("Page");
        Button previous = Scene.Get<Button>("Previous");
        Button next = Scene.Get<Button>("Next");
        // Pages are sprites named "1" to "3". Previous is off on the first page and Next is off on
        // the last.
        Assert.Equal(("1", false, true), (page.sprite.name, previous.interactable, next.interactable));
        Scene.Click("Next");
        Assert.Equal(("2", true, true), (page.sprite.name, previous.interactable, next.interactable));
        Scene.Click("Next");
        Assert.Equal(("3", true, false), (page.sprite.name, previous.interactable, next.interactable));
        // Next is not interactable on page 3, so the click reaches the button, but
        // Button.OnPointerClick invokes no listener and the page stays 3.
        Scene.Click("Next");
        Assert.Equal("3", page.sprite.name);
        Scene.Click("Previous");
        Assert.Equal("2", page.sprite.name);
        Scene.Click("Exit");
        // Exit hides the rules reader and shows the start canvas again.
        Assert.False(Scene.Visible("RulesReader"));
        Assert.True(Scene.Visible("StartCanvas"));
    }

    [Fact]
    public void CameraSizeFollowsTheAspect()
    {
        Scene.Start(1);
        Camera camera = Scene.Get<Camera>("Camera");
        camera.aspect = 16f / 9f;
        Engine.Frame();
        // In both cases orthographicSize × aspect stays 19.2: 10.8 × 16/9 and 14.4 × 4/3. Since
        // orthographicSize is half the view height, this keeps the view's half width at 19.2
        // units.
        Assert.Equal(10.8f, camera.orthographicSize);
        camera.aspect = 4f / 3f;
        Engine.Frame();
        Assert.Equal(14.4f, camera.orthographicSize);
    }
}
