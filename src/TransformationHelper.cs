/*
 * Suggests which cards a player can add next to a Transformation being built. FindCards chooses
 * one search from the transformation's progress: bosons while none is set, first quarks once a
 * boson is chosen, and a second card after that. Each search appends matches from the board and,
 * where allowed, the hand to one reusable list. FindCards clears that list first and returns it as
 * an array.
 */
using UnityEngine;
using System.Collections;
using System;

public class TransformationHelper {

	ArrayList sugestionList;

	public TransformationHelper()
	{
		sugestionList = new ArrayList(18);
        
	}

	/// <summary>
	/// Find the Cards for transformation
	/// </summary>
	/// <returns>List id of cards</returns>
	public Local_CardRenderer[] FindCards(ref Transformation trf, ref Local_BoardOrganisator board, ref Local_BoardOrganisator hand)
	{
        sugestionList.Clear();
		if (trf.Boson == null)
		{
            Debug.Log("Find boson");
            FindBosons(ref trf,ref board,ref hand);
		}
		else
		{
			if (trf.QuarkCount() == 0)
            {
                Debug.Log("Find first quark");
                FindFirstQuarks(ref trf, ref board, ref hand);
            }
            else
            {
                Debug.Log("Find second quark");
                FindSecondCard(ref trf, ref board, ref hand);
            }
        }

        // The list is an ArrayList, so ToArray with the element type builds the Local_CardRenderer
        // array.
        return (Local_CardRenderer[])sugestionList.ToArray(typeof(Local_CardRenderer));
    }

	void FindBosons(ref Transformation trf, ref Local_BoardOrganisator board, ref Local_BoardOrganisator hand)
	{
		foreach (Local_CardRenderer card in board.GetValues())
		{
			// Board cards come first, then hand cards, and any boson already in the transformation
			// is skipped.
			if (card.Card.Family == FamilyEnum.Boson && !trf.ContainCard(card))
				sugestionList.Add(card);
		}
		foreach (Local_CardRenderer card in hand.GetValues())
		{
			if (card.Card.Family == FamilyEnum.Boson && !trf.ContainCard(card))
				sugestionList.Add(card);
		}
	}

	void FindFirstQuarks(ref Transformation trf, ref Local_BoardOrganisator board, ref Local_BoardOrganisator hand)
	{
		// The boson's type decides the matching rule: gluons match by color, and other bosons
		// match by flavor and charge.
		if (trf.Boson.Card.Type == TypeEnum.Gluon)
			SuggestGluonFirstCard(ref trf, ref board, ref hand);
		else
			SuggestionBosonFirstCard(ref trf, ref board, ref hand);
	}

    void SuggestionBosonFirstCard(ref Transformation trf, ref Local_BoardOrganisator board, ref Local_BoardOrganisator hand)
    {
        //First quarks on board
        foreach (Local_CardRenderer card in board.GetValues())
        {
            // A candidate must be neither a gluon nor a photon. It must also share the boson's
            // Flavor_C or Flavor_F, or have both flavors at zero. A photon boson further requires
            // a charge other than the string "0".
            if (card.Card.Type != TypeEnum.Gluon && card.Card.Type != TypeEnum.Photon
                && (card.Card.Flavor_C == trf.Boson.Card.Flavor_C
                || card.Card.Flavor_F == trf.Boson.Card.Flavor_F
                || (card.Card.Flavor_C == 0 && card.Card.Flavor_F == 0)))
            {
				if (trf.Boson.Card.Type == TypeEnum.Photon)
				{
					if (card.Card.Charg != "0" && !trf.ContainCard(card))
						sugestionList.Add(card);
				}
				else
				{
					if (!trf.ContainCard(card))
						sugestionList.Add(card);
				}
                   
            }
        }

        // Hand cards are offered only while trf.BosonOnStart is false.
        if (!trf.BosonOnStart)
        {
            //Search in players hand
            foreach (Local_CardRenderer card in hand.GetValues())
            {
                if (card.Card.Type != TypeEnum.Gluon && card.Card.Type != TypeEnum.Photon
                    && (card.Card.Flavor_C == trf.Boson.Card.Flavor_C
                    || card.Card.Flavor_F == trf.Boson.Card.Flavor_F
                    || (card.Card.Flavor_C == 0 && card.Card.Flavor_F == 0)))
                {
					if (trf.Boson.Card.Type == TypeEnum.Photon)
					{
						if (card.Card.Charg != "0" && !trf.ContainCard(card))
							sugestionList.Add(card);
					}
					else
					{
						if (!trf.ContainCard(card))
							sugestionList.Add(card);
					}
				}
            }
        }
    }
    
	void SuggestGluonFirstCard(ref Transformation trf, ref Local_BoardOrganisator board, ref Local_BoardOrganisator hand)
	{
		//First quarks on board
		foreach (Local_CardRenderer card in board.GetValues())
		{
			if(  card.Card.Type == TypeEnum.Quark || card.Card.Type == TypeEnum.Antiquark)
			{
				// A white gluon accepts any quark or antiquark. Any other gluon needs a card whose
				// Color equals the gluon's Color or ColorBis.
				if (trf.Boson.Card.Color == ColorEnum.WHITE)
				{
					if (!trf.ContainCard(card))
						sugestionList.Add(card);
				}
				else
				{
					if (card.Card.Color == trf.Boson.Card.Color || card.Card.Color == trf.Boson.Card.ColorBis)
					{
						if (!trf.ContainCard(card))
							sugestionList.Add(card);
					}
				}
			}
		}

		if (!trf.BosonOnStart)
		{
			//Search in players hand
			foreach (Local_CardRenderer card in hand.GetValues())
			{
				if (card.Card.Type == TypeEnum.Quark || card.Card.Type == TypeEnum.Antiquark)
				{
					if (trf.Boson.Card.Color == ColorEnum.WHITE && !trf.ContainCard(card))
						sugestionList.Add(card);
					if (card.Card.Color == trf.Boson.Card.Color || card.Card.Color == trf.Boson.Card.ColorBis)
					{
						if (!trf.ContainCard(card))
							sugestionList.Add(card);
					}
				}
			}
		}
	}

	void FindSecondCard(ref Transformation trf, ref Local_BoardOrganisator board, ref Local_BoardOrganisator hand)
	{
		// Each candidate is tried by adding it to the transformation, asking IsTransformationValid
		// and removing it again, so every card is judged against the same unchanged
		// transformation. Hand cards are tried only on the start side, and board cards only on the
		// arrival side.
		if (!trf.StartIsFull())
		{
            Debug.Log("Search on start");
            foreach (Local_CardRenderer card in hand.GetValues())
			{
				if( card.Card.Type != TypeEnum.Gluon && card.Card.Type != TypeEnum.Photon )
				{
					trf.AddCardToStart(card);
					if (trf.IsTransformationValid())
						sugestionList.Add(card);
					trf.RemoveCard(card);
				}
			}
		}

		if (!trf.ArrivalIsFull())
		{
            Debug.Log("Search on arrival");
            foreach (Local_CardRenderer card in board.GetValues())
			{
				// Cards already in the transformation, and the boson itself, are skipped before
				// the trial.
				if (card.Card.Type != TypeEnum.Gluon && card.Card.Type != TypeEnum.Photon && !trf.ContainCard(card) && card != trf.Boson)
				{
					trf.AddCardToArrival(card);
					if (trf.IsTransformationValid())
						sugestionList.Add(card);
					trf.RemoveCard(card);
				}
			}
		}
	}

}
