/*
 * Holds card renderers keyed by their UniqueId, makes each one a child of this object and, after
 * every add or remove, lays them all out again in centred rows of at most maxByLine cards. Each
 * card glides to its slot through its own MoveTo. Cards are placed in the order the Hashtable
 * enumerates them, which is not insertion order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Local_BoardOrganisator : MonoBehaviour
{
    public int nbLines;
    public int maxByLine;    
    private int nbCards;
    /// <summary>
    /// Maps UniqueId to its Local_CardRenderer. It is created in Start, so AddCard and the other
    /// members need Start to have run.
    /// </summary>
    private Hashtable CardRendererlist;

    public float cardSpacement = 4f;
    public float lineSpacement =2f;


    private void Start()
    {
        CardRendererlist = new Hashtable(6);
    }

    public void AddCard(Local_CardRenderer card,float time = 0.2f)
    {
        CardRendererlist[card.UniqueId] = card;
        card.transform.SetParent(transform);
        nbCards++;

        OrganizeAll();
    }

    public void RemoveAndDestroyCard(int id)
    {
        // Only an id that is present is removed, destroyed and followed by a relayout; an unknown
        // id does nothing.
        if (CardRendererlist.Contains(id))
        {
            Local_CardRenderer card = CardRendererlist[id] as Local_CardRenderer;
            CardRendererlist.Remove(id);
            Destroy(card.gameObject);
            nbCards--;

            OrganizeAll();
        }
    }

    public void RemoveCard(int id)
    {
        // Takes the card out of the layout without destroying it, and it stays a child of this
        // object until the caller reparents it.
        CardRendererlist.Remove(id);
        nbCards--;

        OrganizeAll();
    }

    public void OrganizeAll()
    {
        float currentPosX = 0;
        float currentPosY = 0;
        int index = 0;
        
        // Centres the first row on maxByLine cards: with maxByLine 3 and cardSpacement 4, startX
        // is -4, so the row sits at x -4, 0 and 4.
        float startX = -(maxByLine * cardSpacement - cardSpacement) / 2;

        foreach (Local_CardRenderer card in CardRendererlist.Values)
        {
            // x is in world space and is not offset by this object's x; y climbs by lineSpacement
            // per row from this object's y, and z is the column plus 5.
            card.MoveTo(new Vector3(startX + currentPosX * cardSpacement, transform.position.y + currentPosY * lineSpacement,currentPosX + 5), 0.2f);
            currentPosX++;
            index++;
            if (index >= maxByLine)
            {
                // Recentres the next row on the cards it holds: the cards not yet placed, at most
                // maxByLine.
                startX = -(System.Math.Min(CardRendererlist.Count - (currentPosY + 1) * maxByLine, maxByLine) * cardSpacement - cardSpacement) / 2;

                // With 5 cards and maxByLine 3, the second row gets startX -2, which puts its two
                // cards at -2 and 2.
                currentPosX = 0;
                index = 0;
                currentPosY++;
            }
        }
    }
    public void SetVisible(bool visible)
    {
        foreach(Local_CardRenderer card in CardRendererlist.Values)
        {
            card.SetVisible(visible);
        }
    }

    public Local_CardRenderer GetCard(int id)
    {
        return CardRendererlist[id] as Local_CardRenderer;
    }

    public bool Contains(int id)
    {
        return CardRendererlist.Contains(id);
    }

    public void Clear()
    {
        // Destroys every card and empties the table without a relayout, since nothing is left to
        // place.
        foreach(Local_CardRenderer card in CardRendererlist.Values)
        {
            Destroy(card.gameObject);
        }

        CardRendererlist.Clear();
        nbCards = 0;
    }

    public ICollection GetValues()
    {
        // Returns the table's live value collection, not a copy.
        return CardRendererlist.Values;
    }
}
