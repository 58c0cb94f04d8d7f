/*
 * Loads every card definition from a CSV text asset into a table keyed by row index, and builds
 * cumulative weights for drawing random cards into the hand and board decks. Start runs the load
 * first, because the weighting step divides the per-card copy counts the load collects by their
 * totals. The ids that the two random draws return are row indices, the same keys that
 * GetCardDataFromId looks up when Local_CardRenderer.CardInitialisation passes it a dataId.
 */
using UnityEngine;
using System;
using System.Collections;
using Fabric;

public class Local_CardDataManager : Singleton<Local_CardDataManager>  {

    // Manage the cards

    private const int ID_ID = 0;
    /// <summary>
    /// Column positions within each CSV row. The grid is indexed [column, row], so these must match
    /// the column order of CSVCardFiles.
    /// </summary>
    private const int ID_FAMILY = 1;
    private const int ID_NAME = 2;
    private const int ID_COLOR = 3;
    private const int ID_FLAVOR_CP = 4;
    private const int ID_FLAVOR_CM = 5;
    private const int ID_FLAVOR_FP = 6;
    private const int ID_FLAVOR_FM = 7;
    private const int ID_MASS = 8;
    private const int ID_TTL = 9;
    private const int ID_CHARG = 10;
    private const int ID_ATTACK = 11;
    private const int ID_DEFENSE = 12;
    private const int ID_ANTI = 13;
    private const int ID_HAND_NB = 14;
    private const int ID_BOARD_NB = 15;
    private const int ID_TYPE = 16;
    private const int ID_ABILITY = 17;
    private const int ID_COLORBIS = 18;
    private const int ID_SPIN = 19;
    private const int ID_WEAK = 20;
    private const int ID_STRONG = 21;
    private const int ID_DESCRIPTION = 22;



    public TextAsset CSVCardFiles;
    Hashtable cardTable;
    /// <summary>
    /// Hold each card's copy count from the hand and board columns until GenerateWeightedrandom
    /// turns them into cumulative probabilities.
    /// </summary>
    float[] handPonderationList;
    float[] boardPonderationList;
    int handDeckSize;
    int boardDeckSize;

	void Start () {
        cardTable = new Hashtable(60);
        LoadCardData();
        GenerateWeightedrandom();
	}
    void LoadCardData()
    {
        // Need habilities to be loaded to find id of a card
        Singleton<ManageAbilities>.Instance.LoadHabilities();

        handDeckSize = 0;
        boardDeckSize = 0;

        string[,] cardDataGrid = CSVReader.SplitCsvGrid(CSVCardFiles.text);

        // The grid's second dimension runs over rows. The loop reads rows 0 to cardCount - 1, and
        // each row becomes the card stored under key i, not under its parsed id.
        int cardCount = cardDataGrid.GetUpperBound(1);
        handPonderationList = new float[cardCount];
        boardPonderationList = new float[cardCount];

        for (int i = 0; i < cardCount; i++)
        {
            {
                int dataId = int.Parse(cardDataGrid[ID_ID, i]);
                Card_Particles card = new Card_Particles(dataId, SuperScriptConvertion(cardDataGrid[ID_NAME, i]));
            
                card.Family = (FamilyEnum)Enum.Parse(typeof(FamilyEnum), cardDataGrid[ID_FAMILY, i]);
                card.Flavor_CP =  cardDataGrid[ID_FLAVOR_CP, i] == "TRUE";
                card.Flavor_CM = cardDataGrid[ID_FLAVOR_CM, i] == "TRUE";
                card.Flavor_FP = cardDataGrid[ID_FLAVOR_FP, i] == "TRUE";
                card.Flavor_FM = cardDataGrid[ID_FLAVOR_FM, i] == "TRUE";
                card.Mass = SuperScriptConvertion(cardDataGrid[ID_MASS, i]);
                card.Ttl = SuperScriptConvertion(cardDataGrid[ID_TTL, i]);

                string charg = cardDataGrid[ID_CHARG, i];
                // Positive charges get an explicit sign: "2/3" becomes "+2/3", while "-1/3" and
                // "0" stay unchanged.
                if (charg[0] != '-' && charg[0] != '0')
                {
                    charg = "+" + charg;
                }
                card.Charg = charg;

                card.Attack = int.Parse(cardDataGrid[ID_ATTACK, i]);
                card.Defense = int.Parse(cardDataGrid[ID_DEFENSE, i]);
                card.Anti = cardDataGrid[ID_ANTI, i] == "TRUE";
                card.Type =(TypeEnum)Enum.Parse(typeof(TypeEnum), cardDataGrid[ID_TYPE, i]);
                card.Ability = int.Parse(cardDataGrid[ID_ABILITY, i]);


                // Copy counts are kept as floats so GenerateWeightedrandom can normalise them in
                // place; their integer sums give the deck sizes.
                handPonderationList[i] = int.Parse(cardDataGrid[ID_HAND_NB, i]);
                boardPonderationList[i] = int.Parse(cardDataGrid[ID_BOARD_NB, i]);

                card.Color = (ColorEnum)Enum.Parse(typeof(ColorEnum), cardDataGrid[ID_COLOR, i]);
                card.ColorBis = (ColorEnum)Enum.Parse(typeof(ColorEnum), cardDataGrid[ID_COLORBIS, i]);
                
                card.Spin= cardDataGrid[ID_SPIN, i];
                card.Weak = cardDataGrid[ID_WEAK, i];
                card.Strong = cardDataGrid[ID_STRONG, i];
                card.Description = SuperScriptConvertion(cardDataGrid[ID_DESCRIPTION, i]);
                                
                cardTable[i] = card;

                handDeckSize += (int)handPonderationList[i];
                boardDeckSize += (int)boardPonderationList[i];

            }
        }
    }
    // replace "^*+-" by supperscripts 
    string SuperScriptConvertion(string toConvert)
    {
        // Converts the run after the first '^', up to a space, a period or the end, and drops the
        // '^'. It then recurses until no '^' remains: "10^-3 s" becomes "10", then the superscript
        // minus and superscript 3, then " s". Any character in the run other than '+' or '-' is
        // parsed as one digit and used as an index into TextSuperScript.numbers.
        int index = toConvert.IndexOf("^");
        string result = string.Empty;

        if (index !=-1)
        {
            result = toConvert.Substring(0, index);

            int i = index+1;
            for (; i < toConvert.Length && toConvert[i] != ' ' && toConvert[i] != '.'; i++)
            {
                if (toConvert[i] == '-')
                {
                    result += TextSuperScript.minus;
                }
                else if (toConvert[i] == '+')
                {
                    result += TextSuperScript.plus;
                }
                else
                {

                    Debug.Log(toConvert[i]);
                    result += TextSuperScript.numbers[int.Parse(toConvert[i].ToString())];
                }
                Debug.Log(result);
                Debug.Log(i);
            }

            result += toConvert.Substring(i);
        }
        else
        {
            return toConvert;
        }

        return SuperScriptConvertion(result);
    }

    void GenerateWeightedrandom()
    {
        // Divides each count by its deck total and adds the previous entry, so entry i is the
        // chance of drawing a card at or below i: counts 2, 1, 1 with a total of 4 become 0.5,
        // 0.75, 1.0.
        for (int i = 0; i < handPonderationList.Length; i++)
        {
            handPonderationList[i] /= handDeckSize;
            boardPonderationList[i] /= boardDeckSize;

            if (i > 0)
            {
                handPonderationList[i] += handPonderationList[i - 1];
                boardPonderationList[i] += boardPonderationList[i - 1];
            }
        }
    }

    public Card_Particles GetCardDataFromId(int id)
    {
        return (cardTable[id] as Card_Particles);
    }

    public int GetRandomCardIdToHandDeck()
    {
        // Picks the first cumulative weight above the random value: with weights 0.5, 0.75, 1.0, a
        // value of 0.6 returns 1. A value not below the last weight falls through to the last
        // index.
        float randomWeight = UnityEngine.Random.value;

        for (int i = 0; i < handPonderationList.Length; i++)
        {
            if (randomWeight < handPonderationList[i])
            {
                return i;
            }
        }

        return handPonderationList.Length - 1;
    }
    public int GetRandomCardIdToBoardDeck()
    {
        // Same draw as the hand deck, over the board weights.
        float randomWeight = UnityEngine.Random.value;

        for (int i = 0; i < boardPonderationList.Length; i++)
        {
            if (randomWeight < boardPonderationList[i])
            {
                return i;
            }
        }

        return boardPonderationList.Length -1;
    }
}
