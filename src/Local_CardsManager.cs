/*
 * Moves cards between the local board, the local hand and the opponent's hand, each kept by a
 * Local_BoardOrganisator, and hands them to the transformation and fight managers, mirroring
 * changes through Player_BoardView commands. Clicks act only while canClick is set, which
 * SetPlayerTurn controls. A turn ends through the validation or pass button: each sends cards to
 * the fight, clears the transformation, drops canClick and calls CallCmdEndTurn.
 */
using UnityEngine;
using Fabric;

public class Local_CardsManager : Singleton<Local_CardsManager>
{
    public Local_BoardOrganisator localBoard;
    public Local_BoardOrganisator localHand;
    public Local_BoardOrganisator otherHand;

    Local_TransformationManager transformation;
    public Local_FightManager fight;

    public Player_BoardView localPlayer_boardView;

    
    public Player player;
    public bool canClick;

	void Start () {
        Singleton<AudioManager>.Instance.PlayEvent(SoundEvent.PLAY_START);

        // Both managers are found by tag, so the fight set in the inspector is replaced here, and
        // the click and button handlers need Start to have run.
        transformation = GameObject.FindGameObjectWithTag(Tags.TRANSFORMATION).GetComponent<Local_TransformationManager>();
        fight = GameObject.FindGameObjectWithTag(Tags.FIGHT).GetComponent<Local_FightManager>();
	}

    // Method in order to add a card to the boards

    public void AddCardToBoard(int id, Local_CardRenderer card)
    {
        card.CanBeSelected = true;
        localBoard.AddCard(card);
    }

    public void AddCardToHand(int id, Local_CardRenderer card)
    {
        card.CanBeSelected = true;
        localHand.AddCard(card);
    }

    public void AddCardToOther(int id, Local_CardRenderer card)
    {
        card.CanBeSelected = true;
        // Opponent cards are face-down, and SetVisible(false) also turns CanBeSelected back off.
        card.SetVisible(false);
        otherHand.AddCard(card);
    }



    // Remove cards
    public void RemoveCardToBoard(int id)
    {
        localBoard.RemoveAndDestroyCard(id);
    }
    public void RemoveCardToHand(int id)
    {
        localHand.RemoveAndDestroyCard(id);
        // Removing a card from the hand is also sent as a command; board and opponent removals are
        // not.
        localPlayer_boardView.CallCmdRemoveCardToHand(id);
    }
    public void RemoveCardToOther(int id)
    {
        otherHand.RemoveAndDestroyCard(id);
    }

    // Move a card to a fight
    public void MoveCardToOtherFight(int id, int position, bool hand)
    {
        // The hand flag picks either the opponent's hand or the local board as the source. The
        // card goes to the fight manager before RemoveCard detaches it without destroying it.
        if (hand)
        { 
            Debug.Log("CARD TO FIGHT : " + id);
            Singleton<Local_FightManager>.Instance.AddOtherCard(otherHand.GetCard(id), position);
            otherHand.RemoveCard(id);

        }
        else
        {
            Singleton<Local_FightManager>.Instance.AddOtherCard(localBoard.GetCard(id), position);
            localBoard.RemoveCard(id);
        }
    }

    // Card Click Handler
    public void ClickHandler(Local_CardRenderer  card)
    {
        if (canClick)
        {
            int uniqueId = card.UniqueId;

            // Hand cards go to HandleStartCard and board cards to HandleArrivalCard; cards
            // anywhere else are ignored.
            if (localHand.Contains(uniqueId))
            {
                transformation.HandleStartCard(localHand.GetCard(uniqueId));
                Singleton<AudioManager>.Instance.PlayEvent(SoundEvent.CARD_BOARD_PLACED);
            }
            else if (localBoard.Contains(uniqueId))
            {
                transformation.HandleArrivalCard(localBoard.GetCard(uniqueId));
                Singleton<AudioManager>.Instance.PlayEvent(SoundEvent.CARD_BOARD_PLACED);
            }
        }
    }
   
    // Check button on screen
    public void OnValidationButtonClick()
    {
        PlaySound();

        // Slot 0 holds the hand card, and slots 1 to cardTabSize - 1 hold the board cards: with
        // cardTabSize 3, slots 1 and 2 go to fight positions 0 and 1. The hand card itself is not
        // added to the fight here; only its removal from the hand is sent.
        for (int i = 1; i < transformation.cardTabSize; i++)
        {
            Debug.Log("Add Fight Card : " + transformation.cards[i]);
            fight.AddFightCard(transformation.cards[i]);
            localBoard.RemoveCard(transformation.cards[i].UniqueId);
            localPlayer_boardView.CallCmdMoveToFight(transformation.cards[i].UniqueId,i-1,false);
        }
        transformation.Clear();

        // remove card to hand
        localPlayer_boardView.CallCmdRemoveCardToHand(transformation.cards[0].UniqueId);
        // The turn is over: no card can be placed until the next one.
        canClick = false;
        player.CallCmdEndTurn();
    }

    // pass button if you do not wish to create a boson
    public void OnPassButtonClick()
    {
        Singleton<AudioManager>.Instance.PlayEvent(SoundEvent.CARD_BOARD_PLACED);
        // Passing sends only the hand card in slot 0 to fight position 0, flagged as coming from
        // the hand, and eases any chosen board cards back to their base placement.
        fight.AddFightCard(transformation.cards[0]);
        localHand.RemoveCard(transformation.cards[0].UniqueId);
        localPlayer_boardView.CallCmdMoveToFight(transformation.cards[0].UniqueId,0,true);
        for(int i = 1;i< transformation.cards.Length; i++)
        {
            if (transformation.cards[i] != null)
                transformation.cards[i].ReBase(0.2f);
        }

        transformation.Clear();

        canClick = false;
        player.CallCmdEndTurn();
    }

    private void PlaySound()
    {
        // Only the weak, strong and electric transformation types have a sound; any other value
        // plays nothing.
        switch (transformation.GetTransformationType())
        {
            case InteractionFlag.WEAK:
                Singleton<AudioManager>.Instance.PlayEvent(SoundEvent.FX_LAYERS_WEAK);
                break;
            case InteractionFlag.STRONG:
                Singleton<AudioManager>.Instance.PlayEvent(SoundEvent.FX_LAYERS_STRONG);
                break;
            case InteractionFlag.ELEC:
                Singleton<AudioManager>.Instance.PlayEvent(SoundEvent.FX_LAYERS_ELEC);
                break;
        }
    }

    public void SetBoardVisible(bool visible)
    {
        localBoard.SetVisible(visible);
    }

    public void SetPlayerTurn(bool yourTurn)
    {
        canClick = yourTurn;
        // Also enables or blocks the transformation manager for this turn.
        transformation.CanPlay(yourTurn);
    }

    public void ClearBoard()
    {
        localBoard.Clear();
    }

    public void ClearAll()
    {
        // Destroys the cards held by the three organisers, then clears the transformation and
        // fight managers.
        localBoard.Clear();
        localHand.Clear();
        otherHand.Clear();
        transformation.Clear();
        fight.ClearFightcards();
    }
}
