/*
 * Builds every scene of the game in code. Register maps build indices 0 to 3 to the Menu, Game,
 * Training and FightTest builders. Each builder creates GameObjects through the small helpers at
 * the end, fills the components' public fields and wires button listeners. Other code finds
 * objects through the names given here, for example Player_Setup with GameObject.Find, so those
 * names matter. The three playing scenes share the card prefab, card data and fight layout through
 * CardPrefab, Data and FightManager.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The host's part: the game's scenes and prefabs, built in code, registered in build-settings
/// order (0 menu, 1 game, 2 training, 3 fight test).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The indices are the values Program passes to Engine.LoadScene, so index 0, which is loaded
    /// when no argument is given, builds the menu.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene(0, Menu);
        Engine.AddScene(1, Game);
        Engine.AddScene(2, Training);
        Engine.AddScene(3, FightTest);
    }

    static void Menu()
    {
        // The network manager is built only while NetworkManager.singleton is null. When one
        // already exists it is reused, and the cast below then requires it to be a
        // NetworkManager_Custom, or it throws InvalidCastException.
        if (NetworkManager.singleton == null)
        {
            var manager = Add<NetworkManager_Custom>("NetworkManager");
            // The human prefab carries Tags.PLAYER and isAI false, the AI prefab the tag "IA" and
            // isAI true. NetworkManager_Custom.OnServerAddPlayer instantiates the first for each
            // added player and, in a solo game, also spawns one AI from the second.
            manager.playerPrefab = PlayerPrefab("Player", Tags.PLAYER, false);
            manager.aiPrefab = PlayerPrefab("AI", "IA", true);
        }
        var net = (NetworkManager_Custom)NetworkManager.singleton;

        var menu = Add<MainMenuManager>("Menu");
        menu.main = Panel("MainPanel", true);
        menu.gameMode = Panel("GameModePanel", false);
        menu.connection = Panel("ConnectionPanel", false);
        menu.credits = Panel("CreditsPanel", false);
        menu.loading = Panel("LoadingPanel", false);
        // The loading animation and the error sub-panel are children of the loading panel, both
        // hidden at start, and they hold the Connecting and Connection failed texts below.
        menu.loadingAnim = Panel("LoadingAnim", false, menu.loading.gameObject);
        menu.loadingSub = Panel("LoadingError", false, menu.loading.gameObject);
        menu.CreditAnimator = menu.credits.gameObject.AddComponent<Animator>();

        var credits = menu.credits.gameObject.AddComponent<Credits>();
        // The credit arrows are text labels reading ^ and v with an ArrowButton added to the same
        // GameObject.
        credits.up = Label("Up", credits.gameObject, "^").gameObject.AddComponent<ArrowButton>();
        credits.down = Label("Down", credits.gameObject, "v").gameObject.AddComponent<ArrowButton>();
        credits.credits = (RectTransform)Label("CreditsText", credits.gameObject, "Made by the game's team. Thanks for playing!").transform;
        credits.baseY = 0;
        credits.endY = 20;
        credits.speed = 10;

        // Btn adds its actions as click listeners in the order given. Credits switches to the
        // credits panel and then calls credits.ResetPosition, and Solo, Host and Join show the
        // loading panel before starting the network session.
        Btn("Play", menu.main.gameObject, menu.ToGameMode);
        Btn("Credits", menu.main.gameObject, menu.ToCredits, credits.ResetPosition);
        Btn("MoreOnParticles", menu.main.gameObject, menu.OnMoreOnParticles);
        Btn("Quit", menu.main.gameObject, menu.Quit);
        menu.solo = Btn("Solo", menu.gameMode.gameObject, menu.ToLoading, net.StartSolo);
        Btn("Online", menu.gameMode.gameObject, menu.ToConnection);
        Btn("Training", menu.gameMode.gameObject, menu.ToTraining);
        Btn("Back", menu.gameMode.gameObject, menu.ToMain);
        menu.host = Btn("Host", menu.connection.gameObject, menu.ToLoading, net.StartupHost);
        menu.client = Btn("Join", menu.connection.gameObject, menu.ToLoading, net.JoinGame);
        Btn("Back", menu.connection.gameObject, menu.ToGameMode);
        Btn("Back", menu.credits.gameObject, menu.ToMain);
        Label("Connecting", menu.loadingAnim.gameObject, "Connecting...");
        Label("Error", menu.loadingSub.gameObject, "Connection failed");
        Btn("Back", menu.loadingSub.gameObject, menu.ToMain);

        Add<AudioManager>("AudioManager");
    }

    static void Game()
    {
        // The card prefab is built first because the card viewer and the Cards component below
        // both take it.
        GameObject cardPrefab = CardPrefab();
        Data();

        Add<Server_GameMaster>("GameMaster");
        // The server states form a chain through their next fields: Wait, Distribution, Selection,
        // Round1, Round2, Fight. Fight's next is not set here, and End.next points back to Wait.
        // Round1 and Round2 are two separate Round_State objects.
        var states = Add<ServerStates>("States");
        states.Wait = Add<Wait_State>("Wait", states.gameObject);
        states.Distribution = Add<Distribution_State>("Distribution", states.gameObject);
        states.Selection = Add<Selection_State>("Selection", states.gameObject);
        states.Round1 = Add<Round_State>("Round1", states.gameObject);
        states.Round2 = Add<Round_State>("Round2", states.gameObject);
        states.Fight = Add<Fight_State>("Fight", states.gameObject);
        states.End = Add<End_State>("End", states.gameObject);
        states.Wait.next = states.Distribution;
        states.Distribution.next = states.Selection;
        states.Selection.next = states.Round1;
        states.Round1.next = states.Round2;
        states.Round2.next = states.Fight;
        states.End.next = states.Wait;

        // Each player starts with 30 health, and cardsByHand and cardsOnBoard are both 6. The two
        // Server_Player_Info objects are children of the values object.
        var values = Add<Server_GameValues>("GameValues");
        values.startHealth = 30;
        values.cardsByHand = 6;
        values.cardsOnBoard = 6;
        values.playerInfo1 = Add<Server_Player_Info>("PlayerInfo1", values.gameObject);
        values.playerInfo2 = Add<Server_Player_Info>("PlayerInfo2", values.gameObject);
        Add<Server_Deck>("Deck");

        // The three card rows are stacked on the y axis: the local hand at -8, the board at 0 and
        // the other player's hand at 8, each with maxByLine 6.
        var cards = Add<Local_CardsManager>("CardsManager");
        cards.localBoard = Organiser("Board", cards.gameObject, 0);
        cards.localHand = Organiser("Hand", cards.gameObject, -8);
        cards.otherHand = Organiser("OtherHand", cards.gameObject, 8);

        // The transformation area is tagged Tags.TRANSFORMATION. Its start anchor sits at (-18,
        // 4), the two arrival anchors at x -14 with y 6 and 2, and the photon anchor at (-16, 0).
        // Its Validate and Pass buttons call the cards manager.
        var transformation = Add<Local_TransformationManager>("Transformation");
        transformation.gameObject.tag = Tags.TRANSFORMATION;
        transformation.StartAnchor = Anchor("StartAnchor", transformation.gameObject, -18, 4);
        transformation.ArrivalAnchor1 = Anchor("ArrivalAnchor1", transformation.gameObject, -14, 6);
        transformation.ArrivalAnchor2 = Anchor("ArrivalAnchor2", transformation.gameObject, -14, 2);
        transformation.PhotonAnchor = Anchor("PhotonAnchor", transformation.gameObject, -16, 0);
        transformation.ValidationButton = Btn("Validate", transformation.gameObject, cards.OnValidationButtonClick);
        transformation.PassButton = Btn("Pass", transformation.gameObject, cards.OnPassButtonClick);
        transformation.noTurnImage = Add<Image>("NoTurn", transformation.gameObject);
        // This sprite, like the health sprites below, is an empty placeholder that carries only a
        // name.
        transformation.noTurnImage.sprite = new Sprite { name = "not your turn" };
        transformation.errorMessageText = Label("Message", transformation.gameObject);

        FightManager();
        Description();

        var viewer = Add<Local_CardViewer>("Viewer");
        viewer.cardRenderer = Card(cardPrefab, viewer.gameObject, 18, 0);
        viewer.descriptor = Label("Description", viewer.gameObject);

        var info = Add<Local_PlayersInfoUI>("PlayersInfo");
        info.playerName = Label("PlayerName", info.gameObject);
        info.otherName = Label("OtherName", info.gameObject);
        info.playerHealth = Add<Slider>("PlayerHealth", info.gameObject);
        info.otherHealth = Add<Slider>("OtherHealth", info.gameObject);
        info.playerBar = Add<Image>("PlayerBar", info.gameObject);
        info.otherBar = Add<Image>("OtherBar", info.gameObject);
        info.GreenHealth = new Sprite { name = "GreenHealth" };
        info.OrangeHealth = new Sprite { name = "OrangeHealth" };
        info.RedHealth = new Sprite { name = "RedHealth" };

        // Player_BoardView.CreateCard instantiates this prefab through the Cards singleton for
        // each card added by its board, hand and other-player RPCs.
        Add<Cards>("Cards").CardRenderer = cardPrefab;

        // The rules reader starts hidden, with alpha 0 and no raycasts, so its page and buttons
        // neither show nor catch clicks at start.
        var reader = Add<PngReader>("RulesReader");
        reader.canvasGroup = reader.gameObject.AddComponent<CanvasGroup>();
        reader.canvasGroup.alpha = 0;
        reader.canvasGroup.blocksRaycasts = false;
        reader.image = Add<Image>("Page", reader.gameObject);
        reader.previousButton = Btn("Previous", reader.gameObject, reader.PreviousPage);
        reader.nextButton = Btn("Next", reader.gameObject, reader.NextPage);
        reader.exitButton = Btn("Exit", reader.gameObject, () => reader.SetVisible(false));

        // The local player's Player_Setup shows the start canvas and wires Ready and Continue.
        var start = Panel("StartCanvas", false);
        // Ready and Continue get no listener here. Player_Setup finds StartCanvas, Ready, Victory
        // and Defeat by name and takes each panel's child Button as Continue, so these names must
        // stay unique and unchanged, with one Button per end panel.
        Btn("Ready", start.gameObject);
        Btn("Rules", start.gameObject, () => reader.LoadFolder("Rules"));
        var victory = Panel("Victory", false);
        Label("Result", victory.gameObject, "Victory!");
        Btn("Continue", victory.gameObject);
        var defeat = Panel("Defeat", false);
        Label("Result", defeat.gameObject, "Defeat...");
        Btn("Continue", defeat.gameObject);

        Add<AudioManager>("AudioManager");
        var camera = Add<Camera>("Camera");
        camera.gameObject.AddComponent<CameraScaler>().playerCamera = camera;
    }

    static void Training()
    {
        GameObject cardPrefab = CardPrefab();
        Data();

        var manager = Add<CardViewSelectingManager>("Training");
        manager.cardV1 = Visualizer("Visualizer1", cardPrefab, -6, true);
        manager.cardV2 = Visualizer("Visualizer2", cardPrefab, 0, true);
        manager.cardV3 = Visualizer("Visualizer3", cardPrefab, 6, true);
        manager.t = Label("Message", manager.gameObject);
        Add<OpenLink>("OpenLink").url = "/docs/MoreOnParticles.pdf";

        Add<AudioManager>("AudioManager");
        BackButton();
    }

    static void FightTest()
    {
        GameObject cardPrefab = CardPrefab();
        Data();

        // The fight test uses two visualizers without text at x -6 and 6. Both are active, only
        // the second has second set, and the simulator is given their card renderers.
        var first = Visualizer("Visualizer1", cardPrefab, -6, false);
        var second = Visualizer("Visualizer2", cardPrefab, 6, false);
        first.active = true;
        second.active = true;
        second.second = true;
        var simulator = Add<FightSimulator>("FightSimulator");
        simulator.card1 = first.cr;
        simulator.card2 = second.cr;
        // The same fight layout as in the game scene; here the result is kept so localMode can be
        // switched on.
        simulator.fight = FightManager();
        simulator.fight.localMode = true;
        Description();

        Add<AudioManager>("AudioManager");
        BackButton();
    }

    /// <summary>
    /// The conditional between AIBoardView and Player_BoardView compiles only because one type
    /// converts to the other. Either way, the board view gets the Player_Setup that its RPCs call.
    /// </summary>
    static GameObject PlayerPrefab(string name, string tag, bool isAI)
    {
        var player = Engine.Prefab(new GameObject(name) { tag = tag });
        player.AddComponent<Player>().isAI = isAI;
        var boardView = isAI ? player.AddComponent<AIBoardView>() : player.AddComponent<Player_BoardView>();
        boardView.playerSetup = player.AddComponent<Player_Setup>();
        return player;
    }

    // Card art is absent: only the back and the halos have blank placeholder sprites.
    static GameObject CardPrefab()
    {
        var card = Engine.Prefab(new GameObject("Card"));
        var renderer = card.AddComponent<Local_CardRenderer>();
        var animator = card.AddComponent<Animator>();
        animator.AddClip("Ability", 1f, "EndOfAnim");
        animator.AddClip("AttackLeft", 1f, "PlayAttackSound", "EndOfAnim");
        animator.AddClip("AttackRight", 1f, "PlayAttackSound", "EndOfAnim");

        renderer.BackGround = Add<Image>("BackGround", card);
        renderer.ColorImg = Add<Image>("Color", card);
        renderer.Flavor_CP = Add<Image>("CP", card);
        renderer.Flavor_CM = Add<Image>("CM", card);
        renderer.Flavor_FP = Add<Image>("FP", card);
        renderer.Flavor_FM = Add<Image>("FM", card);
        renderer.Weight = Add<Image>("Weight", card);
        renderer.Illustration = Add<Image>("Illustration", card);
        renderer.back = Add<Image>("Back", card);
        renderer.back.sprite = new Sprite { name = "face down" };
        renderer.DefenseLogo = Add<Image>("DefenseLogo", card);
        renderer.AttackLogo = Add<Image>("AttackLogo", card);
        renderer.GreenHalo = Add<Image>("GreenHalo", card);
        renderer.GreenHalo.sprite = new Sprite { name = "green" };
        renderer.GreenHalo.enabled = false;
        renderer.Charg = Add<Image>("Charge", card);
        renderer.Name = Label("Name", card);
        renderer.Surlign = Label("Surlign", card);
        renderer.Attack = Label("Attack", card);
        renderer.Defense = Label("Defense", card);
        renderer.Ability = Label("Ability", card);
        renderer.Type = Label("Type", card);
        renderer.takeDamageText = Label("Damage", card);
        renderer.AttReduction = Label("AttackReduction", card);
        renderer.colorBlack = new Color(0, 0, 0);

        // The Drager is a child of the card, with its own Image as a white halo that starts
        // disabled, like the green halo above.
        var drager = Add<Drager>("Drager", card);
        drager.halo = drager.gameObject.AddComponent<Image>();
        drager.halo.sprite = new Sprite { name = "white" };
        drager.halo.enabled = false;
        return card;
    }

    static void Data()
    {
        // Card and ability data come from the text assets Data/Cards and Data/Abilities; the
        // second is given to a ManageAbilities on the same object.
        var data = Add<Local_CardDataManager>("Data");
        data.CSVCardFiles = Resources.Load<TextAsset>("Data/Cards");
        data.gameObject.AddComponent<ManageAbilities>().CSVCardFiles = Resources.Load<TextAsset>("Data/Abilities");
    }

    /// <summary>
    /// Lays out three fight anchors per side at x = -4 + 4i, so i = 0, 1, 2 gives -4, 0 and 4. The
    /// local anchors sit at y -3 and the other player's at y 3, plus the other player's anchor at
    /// (12, 4). Game discards the returned manager and FightTest keeps it.
    /// </summary>
    static Local_FightManager FightManager()
    {
        var fight = Add<Local_FightManager>("Fight");
        fight.gameObject.tag = Tags.FIGHT;
        fight.otherAnchor = Anchor("OtherAnchor", fight.gameObject, 12, 4);
        fight.fightAnchors = new Local_CardAnchor[3];
        fight.otherFightAnchors = new Local_CardAnchor[3];
        for (int i = 0; i < 3; i++)
        {
            fight.fightAnchors[i] = Anchor("FightAnchor" + i, fight.gameObject, -4 + 4 * i, -3);
            fight.otherFightAnchors[i] = Anchor("OtherFightAnchor" + i, fight.gameObject, -4 + 4 * i, 3);
        }
        return fight;
    }

    static void Description()
    {
        var description = Add<FightDescription>("FightDescription");
        description.att = Label("Action", description.gameObject);
        description.def = Label("Outcome", description.gameObject);
        description.player = Label("Player", description.gameObject);
        description.back = Add<Image>("Background", description.gameObject);
    }

    static CardVisualizer Visualizer(string name, GameObject cardPrefab, float x, bool withText)
    {
        var visualizer = Add<CardVisualizer>(name);
        visualizer.cr = Card(cardPrefab, visualizer.gameObject, x, 0);
        if (withText)
            visualizer.text = Label("Data", visualizer.gameObject);
        return visualizer;
    }

    /// <summary>
    /// The Back button returns to scene 0, the menu, through this scene's SceneManager.
    /// </summary>
    static void BackButton()
    {
        var scenes = Add<SceneManager>("Scenes");
        Btn("Back", scenes.gameObject, () => scenes.SetScene(0));
    }

    /// <summary>
    /// The position is set before SetParent, which keeps the world position by default, so the card
    /// stays at (x, y, 0) in world space under its parent.
    /// </summary>
    static Local_CardRenderer Card(GameObject cardPrefab, GameObject parent, float x, float y)
    {
        GameObject card = UnityEngine.Object.Instantiate(cardPrefab);
        card.transform.position = new Vector3(x, y, 0);
        card.transform.SetParent(parent.transform);
        return card.GetComponent<Local_CardRenderer>();
    }

    /// <summary>
    /// transform.position is the world position; set after parenting, it puts the row at (0, y, 0)
    /// wherever the parent is. Anchor does the same with (x, y, 0).
    /// </summary>
    static Local_BoardOrganisator Organiser(string name, GameObject parent, float y)
    {
        var organiser = Add<Local_BoardOrganisator>(name, parent);
        organiser.transform.position = new Vector3(0, y, 0);
        organiser.maxByLine = 6;
        return organiser;
    }

    static Local_CardAnchor Anchor(string name, GameObject parent, float x, float y)
    {
        var anchor = Add<Local_CardAnchor>(name, parent);
        anchor.transform.position = new Vector3(x, y, 0);
        return anchor;
    }

    /// <summary>
    /// A hidden panel gets alpha 0, is not interactable and blocks no raycasts. These are the same
    /// three settings Player_Setup.SetCanvasVisible uses to show and hide panels.
    /// </summary>
    static CanvasGroup Panel(string name, bool visible, GameObject parent = null)
    {
        var panel = Add<CanvasGroup>(name, parent);
        panel.alpha = visible ? 1 : 0;
        panel.interactable = visible;
        panel.blocksRaycasts = visible;
        return panel;
    }

    /// <summary>
    /// With no actions the button has no listener, as for Ready and Continue; otherwise the
    /// listeners run in the order given.
    /// </summary>
    static Button Btn(string name, GameObject parent, params Action[] onClick)
    {
        var button = Add<Button>(name, parent);
        foreach (Action call in onClick)
            button.onClick.AddListener(call);
        return button;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Each call makes exactly one new GameObject with the given name. With a null parent the
    /// object stays at the scene root.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }
}
