/*
 * Collects the cards picked for a transformation into one start slot, cards[0], and two arrival
 * slots, cards[1] and cards[2], each tied to an anchor. Every pick or take-back is mirrored into a
 * Transformation object. Its validity enables the validation button, and its messages fill
 * errorMessageText. StartRound and each pick restart a timer, and after timeToHelp seconds without
 * activity the cards a TransformationHelper suggests get a green halo. CanPlay opens and closes
 * the player's turn, and Clear resets all slots.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is the transformation manager, it determines if it is a right combinaison to send to the transformation processor.
/// </summary>
public class Local_TransformationManager : MonoBehaviour
{
    public Local_CardAnchor StartAnchor;
    public Local_CardAnchor ArrivalAnchor1;
    public Local_CardAnchor ArrivalAnchor2;
    public Local_CardAnchor PhotonAnchor;

    public Button ValidationButton;
    public Button PassButton;

    public Local_CardRenderer[] cards;
    public Local_CardRenderer photon;
    public int cardTabSize;

    public bool debug;

    Transformation transformation;
    TransformationHelper helper;

    public Image noTurnImage;

    public Text errorMessageText;

    /// <summary>
    /// The help timer counts only while startTimer is set, and it fires once per restart.
    /// </summary>
    bool startTimer;
    float timer;
    public float timeToHelp = 5;

    void Start()
    {
        transformation = new Transformation();
        cards = new Local_CardRenderer[3];
		// Both buttons stay disabled until a start card is placed or the combination is valid.
		ValidationButton.interactable = false;
        PassButton.interactable = false;
        helper = new TransformationHelper();
        transformation.OnTransformationMessage += SetErrorMessage;
    }

    void Update()
    {
        if (startTimer)
        {
            timer += Time.deltaTime;
            if (timer >= timeToHelp)
            {
                HighlightCards(true);
                startTimer = false;
            }
        }
    }

    public InteractionFlag GetTransformationType()
    {
        return transformation.interactionType;
    }

    void SetErrorMessage(string msg)
    {
        errorMessageText.text = msg;
    }

    public void StartRound()
    {
        timer = 0;
        startTimer = true;
    }


    /// <summary>
    /// Passing the card already in the start slot sends it back. Passing another card first returns
    /// the occupant to its base, so with A placed, passing B rebases and removes A, then adds B,
    /// and cardTabSize ends unchanged.
    /// </summary>
    public void HandleStartCard(Local_CardRenderer card)
    {
        HighlightCards(false);

        if (cards[0] != null && card.UniqueId == cards[0].UniqueId)
        {
            cards[0].ReBase(0.2f);
            StartAnchor.IsOccupied = false;
            transformation.RemoveCard(card);
            cards[0] = null;
            cardTabSize--;
        }
        else
        {
            if (StartAnchor.IsOccupied)
            {
                cards[0].ReBase(0.2f);
                transformation.RemoveCard(cards[0]);
                cards[0] = null;
                cardTabSize--;
            }
        
            transformation.AddCardToStart(card);
            cards[0] = card;
            // Recording the position before the move lets ReBase return the card to where it came
            // from.
            cards[0].basePosition = card.transform.position;
            cards[0].MoveTo(StartAnchor.transform.position, 0.2f);
            StartAnchor.IsOccupied = true;
            cardTabSize++;
        }

        PassButton.interactable = cards[0] != null;

        startTimer = true;
        timer = 0;

        IsRightCombinaison();
    }

    /// <summary>
    /// A card already in either arrival slot is taken back. Otherwise it fills slot 1, then slot 2,
    /// and is ignored when both are full.
    /// </summary>
    public void HandleArrivalCard(Local_CardRenderer card)
    {
        startTimer = true;
        timer = 0;

        HighlightCards(false);

        if (cards[1] != null && cards[1].UniqueId == card.UniqueId)
        {
		    cards[1].ReBase(0.2f);
            ArrivalAnchor1.IsOccupied = false;
            transformation.RemoveCard(card);
            cards[1] = null;
            cardTabSize--;
        }else if (cards[2] != null && cards[2].UniqueId == card.UniqueId)
        {
            cards[2].ReBase(0.2f);
            ArrivalAnchor2.IsOccupied = false;
            transformation.RemoveCard(card);
            cards[2] = null;
            cardTabSize--;
        } else if (!ArrivalAnchor1.IsOccupied)
        {
            transformation.AddCardToArrival(card);
            cards[1] = card;
            cards[1].basePosition = card.transform.position;
            cards[1].MoveTo(ArrivalAnchor1.transform.position, 0.2f);
            ArrivalAnchor1.IsOccupied = true;
            cardTabSize++;
        } else if (!ArrivalAnchor2.IsOccupied)
        {
            transformation.AddCardToArrival(card);
            cards[2] = card;
            cards[2].basePosition = card.transform.position;
            cards[2].MoveTo(ArrivalAnchor2.transform.position, 0.2f);
            ArrivalAnchor2.IsOccupied = true;
            cardTabSize++;
        }

        PassButton.interactable = cards[0] != null;

        //else nothing can be there
        startTimer = true;
        timer = 0;

        IsRightCombinaison();
    }

    /// <summary>
    /// Halos on the local board, both hands and the fight slots are cleared first, so only the
    /// helper's current suggestions stay lit.
    /// </summary>
    void HighlightCards(bool highlight)
    {
        // Remove existing highlights
        foreach (Local_CardRenderer c in Singleton<Local_CardsManager>.Instance.localBoard.GetValues())
        {
            c.SetGreenHalo(false);
        }
        foreach (Local_CardRenderer c in Singleton<Local_CardsManager>.Instance.localHand.GetValues())
        {
            c.SetGreenHalo(false);
        }
        foreach (Local_CardRenderer c in Singleton<Local_CardsManager>.Instance.otherHand.GetValues())
        {
            c.SetGreenHalo(false);
        }
        foreach (Local_CardRenderer c in Singleton<Local_CardsManager>.Instance.fight.cards)
        {
            if (c != null)
                c.SetGreenHalo(false);
        }

        if (highlight)
        {
            Local_CardRenderer[] cards = helper.FindCards(ref transformation, ref Singleton<Local_CardsManager>.Instance.localBoard, ref Singleton<Local_CardsManager>.Instance.localHand);

            for (int i = 0; i < cards.Length; i++)
            {
                cards[i].SetGreenHalo(true);
            }
        }
    }

    /// <summary>
    /// Passing false also disables validation, while true only restarts the help timer. The
    /// validation button comes back through IsRightCombinaison.
    /// </summary>
    public void CanPlay(bool canPlay)
    {
        if (canPlay)
        {
            Singleton<AudioManager>.Instance.PlayEvent(SoundEvent.CHANGE_TURN);
            StartRound();
            noTurnImage.enabled = false;
        }

        else
        {
            noTurnImage.enabled = true;
			ValidationButton.interactable = false;
        }
    }

    /// <summary>
    /// The outcome is stored on ValidationButton, and the returned value is true in every case.
    /// </summary>
    public bool IsRightCombinaison ()
    {
       
        ValidationButton.interactable = transformation.IsTransformationValid();
        return true;
    }

    public void Clear()
    {
        startTimer = false;
        SetErrorMessage(string.Empty);
        // Starts at 1, so cards[0] keeps its reference; both arrival slots are emptied, even when
        // a card taken back left slot 1 empty.
        for (int i = 1; i < cards.Length; i++)
        {
            cards[i] = null;
        }
        photon = null;
        StartAnchor.IsOccupied = false;
        ArrivalAnchor1.IsOccupied = false;
        ArrivalAnchor2.IsOccupied = false;
        PhotonAnchor.IsOccupied = false;
        cardTabSize = 0;
        transformation.Clear();
        HighlightCards(false);
        PassButton.interactable = false;
        // Clear ends with the no-turn image shown, so the turn reopens only through CanPlay(true).
        CanPlay(false);
    }

    /// <summary>
    /// The slot must hold a card, or the access throws.
    /// </summary>
    public int getCardID(int index)
    {
        return cards[index].UniqueId;
    }
}
