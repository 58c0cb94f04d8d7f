/*
 * Collects the cards of one particle transformation and checks whether it is allowed. Cards sit on
 * a start side or an arrival side. One boson card is held in its own slot, with a flag telling
 * which side it belongs to, and the lists and the slot together form the state every check reads.
 * Callers fill the sides with AddCardToStart and AddCardToArrival, then call
 * IsTransformationValid, which picks a rule set by the boson's type and reports the outcome
 * through OnTransformationMessage. Several helper checks index the lists directly, so they expect
 * one of two layouts: the boson on start with two arrival cards, or one start card, the boson and
 * one arrival card.
 */
using System.Collections.Generic;
using UnityEngine;

public class Transformation
{
    /// <summary>
    /// Start-side cards other than the slot boson, which includes a boson added while the slot is
    /// already taken; AddCardToStart keeps it within maxStartCards.
    /// </summary>
    private List<Local_CardRenderer> startCards;
    /// <summary>
    /// Arrival-side counterpart of startCards, kept within maxArrivalCards by AddCardToArrival.
    /// </summary>
    private List<Local_CardRenderer> arrivalCards;

	/// <summary>
	/// Set by IsTransformationValid from the slot boson's type before that type's rules run, so it
	/// keeps that value even when validation fails; it is appended to the success message.
	/// </summary>
	public InteractionFlag interactionType;    

    public Transformation()
    {
        this.startCards = new List<Local_CardRenderer>();
        this.arrivalCards = new List<Local_CardRenderer>();

        this.Boson = null;
        this.BosonOnStart = false;
    }

    public delegate void TransformationMessage(string error);
    /// <summary>
    /// Each validation first sends an empty string, then one message naming the result.
    /// </summary>
    public event TransformationMessage OnTransformationMessage;

    /// <summary>
    /// The full checks add the slot boson to its side's count, but the Add methods compare only the
    /// list size against these limits.
    /// </summary>
    public int maxStartCards = 1;
    public int maxArrivalCards = 2;

    /// <summary>
    /// The setter is public, but only AddCardToStart and AddCardToArrival also set BosonOnStart
    /// alongside it.
    /// </summary>
    public Local_CardRenderer Boson { get; set; }

    /// <summary>
    /// True means the slot boson is on the start side. Emptying the slot through RemoveBoson, Clear
    /// or RemoveCard leaves this flag at its last value.
    /// </summary>
    public bool BosonOnStart { get; private set; }

    public bool StartIsFull()
    {
        // Example: with no start card but the boson on start, count is 1 and 0 + 1 >= 1, so the
        // start side reports full.
        int count = 0;
        if (this.Boson != null && this.BosonOnStart == true)
            count++;
        return startCards.Count + count >= maxStartCards; 
    }

    /// <summary>
    /// Counts only the list cards; the slot boson is not included.
    /// </summary>
    public int QuarkCount()
    {
        return startCards.Count + arrivalCards.Count;
    }

    public bool ArrivalIsFull()
    {
        // With the default limit of 2, one arrival card plus the boson on arrival already reports
        // full.
        int count = 0;
        if (this.Boson != null && this.BosonOnStart == false)
            count++;
        return arrivalCards.Count + count >= maxArrivalCards;
    }

    /// <summary>
    /// Matches by UniqueId rather than by reference, and looks only in the two lists, never in the
    /// boson slot.
    /// </summary>
    public bool ContainCard(Local_CardRenderer card)
    {
        foreach (Local_CardRenderer cardRender in startCards)
            if (cardRender.UniqueId == card.UniqueId)
                return true;

        foreach (Local_CardRenderer cardRender in arrivalCards)
            if (cardRender.UniqueId == card.UniqueId)
                return true;

        return false;
    }

    /// <summary>
    /// A boson goes into the empty slot and takes no list place. Any other card, or a boson when
    /// the slot is taken, goes into startCards if it has room. Returns false when the card was not
    /// placed.
    /// </summary>
    public bool AddCardToStart(Local_CardRenderer card)
    {
        if (card.Card.Family == FamilyEnum.Boson && this.Boson == null)
        {
            this.Boson = card;
            this.BosonOnStart = true;
            return true;
        }

        if (startCards.Count < maxStartCards)
        {
            startCards.Add(card);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same rule as AddCardToStart for the arrival side, marking the slot boson as arrival.
    /// </summary>
    public bool AddCardToArrival(Local_CardRenderer card)
    {
        if (card.Card.Family == FamilyEnum.Boson && this.Boson == null)
        {
            this.Boson = card;
            this.BosonOnStart = false;
            return true;
        }

        if (arrivalCards.Count < maxArrivalCards)
        {
            arrivalCards.Add(card);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Orders the three cards as boson then both arrival cards, or start card, boson, arrival card.
    /// List indexing throws ArgumentOutOfRangeException when the expected cards are not present.
    /// </summary>
    public Local_CardRenderer[] ToArray()
    {
        Local_CardRenderer[] cards = new Local_CardRenderer[3];

        if (this.BosonOnStart == true ) 
        {
            cards[0] = this.Boson;
            cards[1] = this.arrivalCards[0];
            cards[2] = this.arrivalCards[1];
        }
        else
        {
            cards[0] = this.startCards[0];
            cards[1] = this.Boson;
            cards[2] = this.arrivalCards[0];
        }
        return cards;
    }

    /// <summary>
    /// Tries the start list, then the arrival list, and looks at the slot only when the card was in
    /// neither. List.Remove relies on the type's Equals, while the slot test compares UniqueId.
    /// </summary>
    public void RemoveCard(Local_CardRenderer card)
    {
        if (startCards.Remove(card))
            return;

        if (arrivalCards.Remove(card))
            return;

        // When the slot boson is removed, any boson held in either list is moved into the slot,
        // on the side of the list it came from.
        if (this.Boson != null && Boson.UniqueId == card.UniqueId)
        {
            // The slot is emptied first so that the Add calls below can move a list boson into it.
            this.Boson = null;
            for(int i = 0; i < startCards.Count; i++)
                if (startCards[i].Card.Family == FamilyEnum.Boson)
                {
                    this.AddCardToStart(startCards[i]);
                    this.RemoveCard(startCards[i]);
                }
            for(int i = 0; i < arrivalCards.Count; i ++)
                if (arrivalCards[i].Card.Family == FamilyEnum.Boson)
                {
                    this.AddCardToArrival(arrivalCards[i]);
                    this.RemoveCard(arrivalCards[i]);
                }
            return;
        }
    }

    /// <summary>
    /// Empties the slot without touching either list.
    /// </summary>
    public void RemoveBoson()
    {
        Boson = null;
    }

    /// <summary>
    /// Resets the lists and the slot, but not interactionType or BosonOnStart.
    /// </summary>
    public void Clear()
    {
        startCards.Clear();
        arrivalCards.Clear();
        Boson = null;
    }

    /// <summary>
    /// The null check lets validation run when nobody has subscribed.
    /// </summary>
    private void SendMessage(string msg)
    {
        if (OnTransformationMessage != null)
            OnTransformationMessage(msg);
    }

    /// <summary>
    /// Runs the shared checks, then the rule set for the slot boson's type, and stops at the first
    /// failed rule with that rule's message. A boson whose type has no branch goes straight to the
    /// success message.
    /// </summary>
    public bool IsTransformationValid()
    {
        SendMessage(string.Empty);

        // Counts are read once and handed to the helpers that loop over the lists.
        int startCount = startCards.Count;
        int endCount = arrivalCards.Count;

		if(this.Boson == null)
		{
			SendMessage(ErrorMessages.BOSON_REQUIRED);
			return false;
		}
        
        // The boson is checked first, so reaching this point means at least two non-boson cards
        // plus the boson, three cards in all; a boson on the start side needs both on arrival.
        if (startCount + endCount < 2 || (BosonOnStart && endCount < 2))
        {
            SendMessage(ErrorMessages.THREE_CARD);
            return false;
        }

        // Any photon among the cards, including a photon in the slot, requires every list card to
        // have a nonzero charge.
        if (ContainPhoton(startCount, endCount) && !IsElectrical(startCount, endCount))
        {
            SendMessage(ErrorMessages.PHOTON_CHARGE);
            return false;
        }

        // W checks family only when both non-boson cards are leptons; other pairs skip that rule
        // but must still share a color and conserve symbols.
        if(this.Boson.Card.Type == TypeEnum.W)
        {
			this.interactionType = InteractionFlag.WEAK;
            if(ContainGluon())
            {
                SendMessage(ErrorMessages.W_GLUON);
                return false;
            }
            if(LeptonTransformation() && !IsSameFamily(startCount, endCount))
            {
                SendMessage(ErrorMessages.W_FAMILY);
                return false;
            }
            if(!IsSameColor(startCount, endCount))
            {
                SendMessage(ErrorMessages.W_COLOR);
                return false;
            }
            if(!IsSymboleConserved(startCount, endCount))
            {
                SendMessage(ErrorMessages.W_SYMBOL);
                return false;
            }
        }
        else if (this.Boson.Card.Type == TypeEnum.Z)
        {
            // Z, photon and Higgs share the no-gluon, same-family, same-color and conserved-symbol
            // rules, each with its own message.
            this.interactionType = InteractionFlag.WEAK;
            if (ContainGluon())
            {
                SendMessage(ErrorMessages.Z_GLUON);
                return false;
            }
            if (!IsSameFamily(startCount, endCount))
            {
                SendMessage(ErrorMessages.Z_FAMILY);
                return false;
            }
            if (!IsSameColor(startCount, endCount))
            {
                SendMessage(ErrorMessages.Z_COLOR);
                return false;
            }
            if (!IsSymboleConserved(startCount, endCount))
            {
                SendMessage(ErrorMessages.Z_SYMBOL);
                return false;
            }
        }
        else if (this.Boson.Card.Type == TypeEnum.Photon)
        {
            this.interactionType = InteractionFlag.ELEC;
            if (!IsElectrical(startCount, endCount))
            {
                SendMessage(ErrorMessages.PHOTON_CHARGE);
                return false;
            }
            if (ContainGluon())
            {
                SendMessage(ErrorMessages.PHOTON_GLUON);
                return false;
            }
            if (!IsSameFamily(startCount, endCount))
            {
                SendMessage(ErrorMessages.PHOTON_FAMILY);
                return false;
            }
            if (!IsSameColor(startCount, endCount))
            {
                SendMessage(ErrorMessages.PHOTON_COLOR);
                return false;
            }
            if (!IsSymboleConserved(startCount, endCount))
            {
                SendMessage(ErrorMessages.PHOTON_SYMBOL);
                return false;
            }
        }
        else if (this.Boson.Card.Type == TypeEnum.Higgs)
        {
            this.interactionType = InteractionFlag.WEAK;
            if (ContainGluon())
            {
                SendMessage(ErrorMessages.H_GLUON);
                return false;
            }
            if (!IsSameFamily(startCount, endCount))
            {
                SendMessage(ErrorMessages.H_FAMILY);
                return false;
            }
            if (!IsSameColor(startCount, endCount))
            {
                SendMessage(ErrorMessages.H_COLOR);
                return false;
            }
            if (!IsSymboleConserved(startCount, endCount))
            {
                SendMessage(ErrorMessages.H_SYMBOL);
                return false;
            }
        }
        else if(this.Boson.Card.Type == TypeEnum.Gluon)
        {
			// A gluon boson with two gluon cards is judged only by color addition. Otherwise the
			// gluon's colors must link the two quark colors.
			this.interactionType = InteractionFlag.STRONG;
            if (IsAllGluons())
            {
                if (VerifyTriGluon())
                {
                    SendMessage(ErrorMessages.TRANSFORMATION_OK + this.interactionType);
                    return true;
                }
                else
                {
                    SendMessage(ErrorMessages.GLUON_TRIGLUON);
                    return false;
                }
            }
            // Reached only when the two cards are not both gluons, so any boson card among them
            // rejects the set.
            if(IsOtherBosons())
            {
                SendMessage(ErrorMessages.GLUON_BOSON);
                return false;
            }
            if(LeptonTransformation())
            {
                SendMessage(ErrorMessages.GLUON_LEPTON);
                return false;
            }
            if(!IsSameFamily(startCount, endCount))
            {
                SendMessage(ErrorMessages.GLUON_FAMILY);
                return false;
            }
            if(!GluonVerification(startCount, endCount))
            {
                SendMessage(ErrorMessages.GLUON_COLOR);
                return false;
            }
            if(!IsSymboleConserved(startCount, endCount))
            {
                SendMessage(ErrorMessages.GLUON_SYMBOL);
                return false;
            }
        }
        SendMessage(ErrorMessages.TRANSFORMATION_OK + this.interactionType);
        return true;
    }

    /// <summary>
    /// True when both non-boson cards are leptons or antileptons, in any mix.
    /// </summary>
    private bool LeptonTransformation()
    {
        if (BosonOnStart == true)
        {
            if (arrivalCards[0].Card.Type == TypeEnum.Lepton || arrivalCards[0].Card.Type == TypeEnum.Antilepton)
                if (arrivalCards[1].Card.Type == TypeEnum.Lepton || arrivalCards[1].Card.Type == TypeEnum.Antilepton)
                    return true;
                else
                    return false;
            else
                return false;
        }
        else
        {
            if (startCards[0].Card.Type == TypeEnum.Lepton || startCards[0].Card.Type == TypeEnum.Antilepton)
                if (arrivalCards[0].Card.Type == TypeEnum.Lepton || arrivalCards[0].Card.Type == TypeEnum.Antilepton)
                    return true;
                else
                    return false;
            else
                return false;
        }
    }

    /// <summary>
    /// True when either non-boson card of the current layout is a gluon.
    /// </summary>
    private bool ContainGluon()
    {
        if (BosonOnStart == true)
        {
            if (arrivalCards[0].Card.Type == TypeEnum.Gluon || arrivalCards[1].Card.Type == TypeEnum.Gluon)
                return true;
            else
                return false;
        }
        else
        {
            if (startCards[0].Card.Type == TypeEnum.Gluon || arrivalCards[0].Card.Type == TypeEnum.Gluon)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// True only when both non-boson cards are gluons.
    /// </summary>
    private bool IsAllGluons()
    {
        if (BosonOnStart == true)
        {
            if (arrivalCards[0].Card.Type == TypeEnum.Gluon && arrivalCards[1].Card.Type == TypeEnum.Gluon)
                return true;
            else
                return false;
        }
        else
        {
            if (startCards[0].Card.Type == TypeEnum.Gluon && arrivalCards[0].Card.Type == TypeEnum.Gluon)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// With the boson on start, the two arrival gluons are added and must equal the boson's color
    /// pair. With it on arrival, the boson and the arrival gluon are added and must equal the start
    /// gluon. The pair may match in either order.
    /// </summary>
    private bool VerifyTriGluon()
    {
        if (BosonOnStart == true)
        {
            Card_Particles resultGluon = GluonAddition(arrivalCards[0].Card, arrivalCards[1].Card);
            if (resultGluon == null)
                return false;
            Debug.Log(resultGluon.Color + " " + resultGluon.ColorBis);
            if (resultGluon.Color == Boson.Card.Color && resultGluon.ColorBis == Boson.Card.ColorBis)
                return true;
            else if (resultGluon.Color == Boson.Card.ColorBis && resultGluon.ColorBis == Boson.Card.Color)
                return true;
        }
        else
        {
            Card_Particles resultGluon = GluonAddition(Boson.Card, arrivalCards[0].Card);
            if (resultGluon == null)
                return false;
            Debug.Log(resultGluon.Color + " " + resultGluon.ColorBis);
            if (resultGluon.Color == startCards[0].Card.Color && resultGluon.ColorBis == startCards[0].Card.ColorBis)
                return true;
            else if (resultGluon.Color == startCards[0].Card.ColorBis && resultGluon.ColorBis == startCards[0].Card.Color)
                return true;
        }
        return false;
    }

    /// <summary>
    /// A white first color makes a gluon neutral, so the other input object is returned unchanged.
    /// Identical pairs cancel to white. Otherwise one shared color cancels and the two leftovers
    /// form the result. Example: (a, b) with (a, c) shares a and gives (b, c); (a, b) with (c, d)
    /// shares nothing and returns null.
    /// </summary>
    private Card_Particles GluonAddition(Card_Particles g1, Card_Particles g2)
    {
        Card_Particles result = new Card_Particles(-1, string.Empty);

        if (g1.Color == ColorEnum.WHITE)
            return g2;
        if (g2.Color == ColorEnum.WHITE)
            return g1;

        if (g1.Color == g2.Color && g1.ColorBis == g2.ColorBis)
        {
            result.Color = ColorEnum.WHITE;
            result.ColorBis = ColorEnum.WHITE;
            return result;
        }

        // The four cases cover where the shared color sits in each pair, and the result always
        // puts g1's leftover color first.
        if (g1.Color == g2.Color)
        {
            result.Color = g1.ColorBis;
            result.ColorBis = g2.ColorBis;
            return result;
        }
        if (g1.Color == g2.ColorBis)
        {
            result.Color = g1.ColorBis;
            result.ColorBis = g2.Color;
            return result;
        }

        if (g1.ColorBis == g2.Color)
        {
            result.Color = g1.Color;
            result.ColorBis = g2.ColorBis;
            return result;
        }
        if (g1.ColorBis == g2.ColorBis)
        {
            result.Color = g1.Color;
            result.ColorBis = g2.Color;
            return result;
        }
        return null;
    }

    /// <summary>
    /// True when either list card belongs to the boson family, such as a second gluon placed in a
    /// list.
    /// </summary>
    private bool IsOtherBosons()
    {
        if (BosonOnStart == true)
        {
            if (arrivalCards[0].Card.Family == FamilyEnum.Boson || arrivalCards[1].Card.Family == FamilyEnum.Boson)
                return true;
            else
                return false;
        }
        else
        {
            if (startCards[0].Card.Family == FamilyEnum.Boson || arrivalCards[0].Card.Family == FamilyEnum.Boson)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// Reads the slot boson first, so Boson must be set before this is called.
    /// </summary>
    public bool ContainPhoton(int startCount, int endCount)
    {
        if (Boson.Card.Type == TypeEnum.Photon)
            return true;

        for (int i = 0; i < startCount; i++)
            if (startCards[i].Card.Type == TypeEnum.Photon)
                return true;

        for (int i = 0; i < endCount; i++)
            if (arrivalCards[i].Card.Type == TypeEnum.Photon)
                return true;
    
        return false;
    }

    /// <summary>
    /// Compares each list card's charge text with the exact string "0". The slot boson's charge is
    /// not read, and empty lists pass.
    /// </summary>
    private bool IsElectrical(int startCount, int endCount)
    {
        for (int i = 0; i < startCount; i++)
            if (startCards[i].Card.Charg == "0")
                return false;

        for (int i = 0; i < endCount; i++)
            if (arrivalCards[i].Card.Charg == "0")
                return false;
        return true;
    }

    /// <summary>
    /// Accepts at most two list cards. Both quark colors must be non-white and must either be equal
    /// when the gluon is white, or match the gluon's two colors in either order. Example: gluon (a,
    /// b) with start color b and arrival color a passes the second pairing test.
    /// </summary>
    private bool GluonVerification(int startCount, int endCount)
    {
        if (startCount + endCount > 2)
            return false;

        ColorEnum color1 = ColorEnum.WHITE, color2 = ColorEnum.WHITE;

        if (BosonOnStart == true)
        {
            color1 = arrivalCards[0].Card.Color;
            color2 = arrivalCards[1].Card.Color;
        }
        else
        {
            color1 = startCards[0].Card.Color;
            color2 = arrivalCards[0].Card.Color;
        }

        if (color1 != ColorEnum.WHITE && color2 != ColorEnum.WHITE)
        {
            if (Boson.Card.Color == ColorEnum.WHITE)
            {
                if (color1 == color2)
                    return true;
            }
            else
            {
                if (color1 == Boson.Card.Color && color2 == Boson.Card.ColorBis)
                    return true;
                if (color1 == Boson.Card.ColorBis && color2 == Boson.Card.Color)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// With the boson on start, the arrival families must all equal each other. Otherwise every
    /// start card must share its family with every arrival card. Empty lists pass.
    /// </summary>
    private bool IsSameFamily(int startCount, int endCount)
    {
        if (BosonOnStart == true)
        {
            for (int i = 1; i < endCount; i++)
                if (arrivalCards[i].Card.Family != arrivalCards[i - 1].Card.Family)
                    return false;
        }
        else
        {
            for (int i = 0; i < startCount; i++)
                for (int j = 0; j < endCount; j++)
                    if (startCards[i].Card.Family != arrivalCards[j].Card.Family)
                        return false;
        }
        return true;
    }

    /// <summary>
    /// Same pairing as IsSameFamily, applied to the first color only; ColorBis is never compared.
    /// </summary>
    private bool IsSameColor(int startCount, int endCount)
    {
        if (BosonOnStart == true)
        {
            for (int i = 1; i < endCount; i++)
            {
                if (arrivalCards[i].Card.Color != arrivalCards[i - 1].Card.Color)
                    return false;
            }
        }
        else
        {
            for (int i = 0; i < startCount; i++)
                for (int j = 0; j < endCount; j++)
                    if (startCards[i].Card.Color != arrivalCards[j].Card.Color)
                        return false;
        }
        return true;
    }

    /// <summary>
    /// Sums Flavor_C and Flavor_F over each side, adds the slot boson to its own side, and requires
    /// both totals to match. Example: a start card (1, 2) against the boson (1, 0) plus an arrival
    /// card (0, 2) gives 1 = 1 and 2 = 2, so it passes.
    /// </summary>
    private bool IsSymboleConserved(int startCount, int endCount)
    {
        int startCharge = 0, startFlavor = 0;
        int endCharge = 0, endFlavor = 0;

        for (int i = 0; i < startCount; i++)
        {
            startCharge += startCards[i].Card.Flavor_C;
            startFlavor += startCards[i].Card.Flavor_F;
        }
        for(int i = 0; i < endCount; i++)
        {
            endCharge += arrivalCards[i].Card.Flavor_C;
            endFlavor += arrivalCards[i].Card.Flavor_F;
        }
        if(BosonOnStart == true)
        {
            startCharge += Boson.Card.Flavor_C;
            startFlavor += Boson.Card.Flavor_F;
        }
        else
        {
            endCharge += Boson.Card.Flavor_C;
            endFlavor += Boson.Card.Flavor_F;
        }

        if (startFlavor != endFlavor)
            return false;

        if (startCharge != endCharge)
            return false;

        return true;
    }
}
