using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// One player's health, readiness and end of game. Only the local human player has the game
/// scene's start canvas and end panels; the AI gets ready and finishes by itself.
/// </summary>
public class Player_Setup : NetworkBehaviour
{
    public int CurrentHealth { get; set; }
    public int OtherHealth { get; set; }
    public int StartHealth { get; set; }

    private Player player;
    private bool isReady;

    private CanvasGroup startCanvas;
    private CanvasGroup victoryPanel;
    private CanvasGroup defeatPanel;

    void Start()
    {
        player = GetComponent<Player>();

        if (isLocalPlayer && !player.isAI)
        {
            startCanvas = GameObject.Find("StartCanvas").GetComponent<CanvasGroup>();
            victoryPanel = GameObject.Find("Victory").GetComponent<CanvasGroup>();
            defeatPanel = GameObject.Find("Defeat").GetComponent<CanvasGroup>();

            GameObject.Find("Ready").GetComponent<Button>().onClick.AddListener(CallCmdReady);
            victoryPanel.GetComponentInChildren<Button>().onClick.AddListener(OnContinueClick);
            defeatPanel.GetComponentInChildren<Button>().onClick.AddListener(OnContinueClick);

            SetStartCanvasVisible(true);
        }
    }

    void Update()
    {
        // The AI gets ready by itself while the server waits for the players.
        if (player.isAI && !isReady && Singleton<Server_GameMaster>.Instance.GetCurrentState() == Singleton<ServerStates>.Instance.Wait)
        {
            CallCmdReady();
        }
    }

    public void SetStartCanvasVisible(bool visible)
    {
        if (startCanvas != null)
            SetCanvasVisible(startCanvas, visible);
    }

    /// <summary>
    /// Tells the server once, until the next reset, that this player is ready.
    /// </summary>
    [Command]
    public void CmdReady()
    {
        if (!isReady)
        {
            Singleton<Server_GameMaster>.Instance.OnPlayerReady(name, player.playerName);
            isReady = true;
        }
    }

    public void CallCmdReady()
    {
        CmdReady();
    }

    public void PlayerWin(bool win)
    {
        if (player.isAI)
        {
            CallCmdFinish();
            return;
        }

        SetCanvasVisible(win ? victoryPanel : defeatPanel, true);
        Singleton<AudioManager>.Instance.PlayEvent(win ? SoundEvent.VICTORY : SoundEvent.DEFEAT);
    }

    void OnContinueClick()
    {
        SetCanvasVisible(victoryPanel, false);
        SetCanvasVisible(defeatPanel, false);
        CallCmdFinish();
    }

    [Command]
    public void CmdFinish()
    {
        Singleton<Server_GameMaster>.Instance.OnPlayerFinish(name);
    }

    public void CallCmdFinish()
    {
        CmdFinish();
    }

    public void Reset()
    {
        CurrentHealth = StartHealth;
        isReady = false;
        SetStartCanvasVisible(true);
    }

    private void SetCanvasVisible(CanvasGroup c, bool visible)
    {
        c.alpha = visible ? 1 : 0;
        c.interactable = visible;
        c.blocksRaycasts = visible;
    }
}
