/*
 * Searches for a three-card transformation for the AI, using the local board and the other hand
 * held by Local_CardsManager. Each card that TransformationHelper.FindCards offers for an empty
 * transformation is tried as the first card. For each first card, every non-Boson candidate is
 * tried as the second, and the first fitting non-Boson third ends the search. A card found in the
 * hand is added to the start side and any other to the arrival side. The first complete triple is
 * returned as an array, or null if none is found.
 */
using UnityEngine;

public class AITransformation {

    private Transformation transformation;
    private TransformationHelper th;
    private Local_BoardOrganisator board;
    private Local_BoardOrganisator hand;

    public AITransformation()
    {
        transformation = new Transformation();
        th = new TransformationHelper();
        // These two references are taken once here and reused by every later search.
        board = Singleton<Local_CardsManager>.Instance.localBoard;
        hand = Singleton<Local_CardsManager>.Instance.otherHand;
    }

    public Local_CardRenderer[] SelectTransformation()
    {
        // A search starts from an empty transformation, not from the last turn's cards.
        transformation.Clear();
        // With the transformation empty, FindCards yields the candidates tried as first cards.
        Local_CardRenderer[] bosons = th.FindCards(ref transformation, ref board, ref hand);

        Local_CardRenderer[] seconds = null;
        Local_CardRenderer[] thirds = null;
        for (int i = 0; i < bosons.Length; i++)
        {
            // Clearing before each first card keeps cards from the previous attempt out of this
            // one.
            transformation.Clear();
            Local_CardRenderer second = null;
            Debug.Log("Firs Card : " + bosons[i].UniqueId);
            if (hand.Contains(bosons[i].UniqueId))
                transformation.AddCardToStart(bosons[i]);
            else
                transformation.AddCardToArrival(bosons[i]);

            seconds = th.FindCards(ref transformation, ref board, ref hand);
            for (int j = 0; j < seconds.Length; j++)
            {
                // The second card must not be Boson-typed and must differ from the first card by
                // unique id.
                if (seconds[j].Type.text != "Boson" && seconds[j].UniqueId != bosons[i].UniqueId)
                {
                    // Drops the second card added before, if any, so only one second card stays in
                    // the transformation.
                    if (second != null)
                        transformation.RemoveCard(second);
                    second = seconds[j];
                    Debug.Log("Firs Card : " + bosons[i].UniqueId + ", Second Card : " + seconds[j].UniqueId);
                    if (hand.Contains(seconds[j].UniqueId))
                        transformation.AddCardToStart(seconds[j]);
                    else
                        transformation.AddCardToArrival(seconds[j]);
                    // Third-card candidates are asked for against the transformation holding the
                    // first and second cards.
                    thirds = th.FindCards(ref transformation, ref board, ref hand);
                    for (int k = 0; k < thirds.Length; k++)
                    {
                        // The third card must not be Boson-typed and must differ from both earlier
                        // cards.
                        if (thirds[k].Type.text != "Boson" && thirds[k].UniqueId != bosons[i].UniqueId && thirds[k].UniqueId != seconds[j].UniqueId)
                        {
                            Debug.Log("Firs Card : " + bosons[i].UniqueId + ", Second Card : " + seconds[j].UniqueId + ", Third Card : " + thirds[k].UniqueId);
                            if (hand.Contains(thirds[k].UniqueId))
                                transformation.AddCardToStart(thirds[k]);
                            else
                                transformation.AddCardToArrival(thirds[k]);

                            // Returns at the first match, so the order of FindCards results
                            // decides which triple the AI plays.
                            return transformation.ToArray();
                        }
                    }
                }
            }
        }
        
        // Reached when no first card leads to a full triple, including when FindCards offers no
        // first card at all.
        return null;
    }
}
