/*
 * Stages and resolves card fights. Each side parks its cards in three slots, StartFight lays them
 * out on their anchors, and Fight(round) starts a state machine that Update steps through for the
 * pair in that slot. The ability and attack steps stage the following state in nextState and
 * subscribe SetState to the acting card's OnAnimationEnd; SetState waits half a second, then
 * copies nextState into currentState. RoundEnd reports health online or to the AI board, carries
 * an unmatched card into the next slot and removes the pair that fought. The add, remove, clear
 * and layout methods all share the cardsTabSize and otherTabSize counts.
 */
using UnityEngine;
using System.Collections;

public class Local_FightManager : Singleton<Local_FightManager>
{
    public Local_CardAnchor otherAnchor;
    public Local_CardAnchor[] fightAnchors;
    public Local_CardAnchor[] otherFightAnchors;

    /// <summary>
    /// Cards are held by slot index 0 to 2, and Start replaces any inspector arrays with empty
    /// three-slot arrays. A round uses one index on both sides, so cards[r] fights otherCards[r].
    /// </summary>
    public Local_CardRenderer [] cards;
    public Local_CardRenderer[] otherCards;

    /// <summary>
    /// ClearFightcards and StartFight walk indexes 0 to count-1, so they expect cards packed from
    /// slot 0. RoundEnd compares the two counts to pick the side whose card survives.
    /// </summary>
    int cardsTabSize;
    int otherTabSize;

    public bool debug;

    private Player_Setup ps;

    public bool isIA;
    public bool localMode;

    private bool fightStarted = false;
    private int fightRound;
    private AIBoardView iaBoardView;
    int supDegatOther;
    int supDegatLocal;

    /// <summary>
    /// Update acts on currentState. Each step stages nextState, and WaitCoroutine copies it into
    /// currentState after the delay.
    /// </summary>
    private FightStatesEnum currentState;
    private FightStatesEnum nextState;

    void Start ()
    {
        cards = new Local_CardRenderer[3];
        otherCards = new Local_CardRenderer[3];
    }

    public void AddFightCard (Local_CardRenderer card)
    {
        Debug.Log("Add fight Card " + card.UniqueId);

        // Can't cancel now 
        card.CanBeSelected = false;

        // Slots are filled in order: 0, then 1, then 2 when anchors 0 and 1 are both occupied.
        if (!fightAnchors[0].IsOccupied)
        {
            Debug.Log("Add fight Card " + card.UniqueId + " Position : " + 0);

            cards[0] = card;
            cards[0].MoveTo(fightAnchors[0].transform.position,0.2f);
            // Every slot takes the scale of anchor 2, not of its own anchor.
            cards[0].ScaleTo(fightAnchors[2].transform.localScale, 0.2f);
            cards[0].transform.SetParent(gameObject.transform);
            fightAnchors[0].IsOccupied = true;
            cardsTabSize++;
        }
        else
        {
            int slot = fightAnchors[1].IsOccupied ? 2 : 1;
            Debug.Log("Add fight Card " + card.UniqueId + " Position : " + slot);

            cards[slot] = card;
            cards[slot].MoveTo(fightAnchors[slot].transform.position, 0.2f);
            cards[slot].ScaleTo(fightAnchors[2].transform.localScale, 0.2f);
            cards[slot].transform.SetParent(gameObject.transform);
            fightAnchors[slot].IsOccupied = true;
            cardsTabSize++;
        }

    }

    /// <summary>
    /// Opponent cards go into the given slot but all move to the single otherAnchor, and no anchor
    /// is marked occupied. StartFight later spreads them onto otherFightAnchors.
    /// </summary>
    public void AddOtherCard(Local_CardRenderer card, int position)
    {
        Debug.Log("Add Other Card to fight" + card.UniqueId);
        card.CanBeSelected = false;
        card.IsSoundEnabled = false;
        otherCards[position] = card;
        otherCards[position].MoveTo(otherAnchor.transform.position,0.2f);
        otherCards[position].transform.SetParent(gameObject.transform);
        otherTabSize++;
    }

    /// <summary>
    /// Frees the anchors and destroys the cards in slots 0 to count-1, then zeroes both counts. The
    /// array entries keep their references.
    /// </summary>
    public void ClearFightcards()
    {
        for (int i = 0; i < cardsTabSize; i++)
        {
            fightAnchors[i].IsOccupied = false;
            if (cards[i] != null)
            {
                Destroy(cards[i].gameObject);
            }
        }
        cardsTabSize = 0;

        for (int i = 0; i < otherTabSize; i++)
        {
            otherFightAnchors[i].IsOccupied = false;
            if (otherCards[i] != null)
            {
                Destroy(otherCards[i].gameObject);
            }
        }
        otherTabSize = 0;
    }

    /// <summary>
    /// The count drops only if the slot held a card, but the anchor is freed either way. RoundEnd
    /// relies on this after it moves a card out and nulls its slot.
    /// </summary>
    public void RemovePlayerCard(int cardIndex)
    {
        if (cards[cardIndex] != null)
        {
            Destroy(cards[cardIndex].gameObject);
            cardsTabSize--;
        }
    
        fightAnchors[cardIndex].IsOccupied = false;
    }

    public void RemoveOtherCard(int cardIndex)
    {
        if (otherCards[cardIndex] != null)
        {
            Destroy(otherCards[cardIndex].gameObject);
            otherTabSize--;
        }
        
        otherFightAnchors[cardIndex].IsOccupied = false;
    }

    /// <summary>
    /// Every slot from 0 to count-1 must hold a card, because entries are used here without a null
    /// check. Local cards take their own anchor's scale, replacing the anchor-2 scale set by
    /// AddFightCard, and opponent cards are made visible.
    /// </summary>
    public void StartFight()
    {
        //Arrange the card
        for (int i = 0; i < cardsTabSize; i++)
        {
            Debug.Log("Start Fight : Reading card " + i);
            cards[i].CanBeSelected = false;
            cards[i].MoveTo(fightAnchors[i].transform.position, 0.2f);
            cards[i].ScaleTo(fightAnchors[i].transform.localScale, 0.2f);
        }
        for (int i = 0; i < otherTabSize; i++)
        {
            otherCards[i].MoveTo(otherFightAnchors[i].transform.position, 0.2f);
            otherCards[i].ScaleTo(otherFightAnchors[i].transform.localScale, 0.2f);
            otherCards[i].SetVisible(true);
            otherCards[i].CanBeSelected = false;
        }
    }

    /// <summary>
    /// If either side has no card at fightRound, the round goes straight to END. The AI board is
    /// found by the "IA" tag, and the online player setup is fetched on each call.
    /// </summary>
    public void Fight (int fightRound)
    {
        this.fightRound = fightRound;

        if(isIA)
        {
            iaBoardView = GameObject.FindGameObjectWithTag("IA").GetComponent<AIBoardView>();
        }

        if (!localMode)
        {
            ps = Singleton<Local_CardsManager>.Instance.localPlayer_boardView.playerSetup;
        }

        if (cards[fightRound] != null && otherCards[fightRound] != null)
        {
            nextState = FightStatesEnum.LEFT_CARD_ABILITY;
        } else
        {
            nextState = FightStatesEnum.END;
        }

        SetState(cards[fightRound]);
    }

    void Update()
    {
        // Each acting state runs its step once and drops straight to WAIT, so the step doesn't
        // repeat on later frames. It stays in WAIT until WaitCoroutine copies in nextState.
        switch (currentState)
        {
            case FightStatesEnum.WAIT:
                break;
            case FightStatesEnum.LEFT_CARD_ABILITY:

                Debug.Log("LEFT_CARD_ABILITY");

                LaunchAbility(true);

                currentState = FightStatesEnum.WAIT;

                break;
            case FightStatesEnum.LEFT_CARD_ATTACK:

                Debug.Log("LEFT_CARD_ATTACK");

                Attacking(true);

                currentState = FightStatesEnum.WAIT;

                break;
            case FightStatesEnum.RIGHT_CARD_ABILITY:

                Debug.Log("RIGHT_CARD_ABILITY");

                LaunchAbility(false);

                currentState = FightStatesEnum.WAIT;

                break;
            case FightStatesEnum.RIGHT_CARD_ATTACK:

                Debug.Log("RIGHT_CARD_ATTACK");

                Attacking(false);

                currentState = FightStatesEnum.WAIT;

                break;
            case FightStatesEnum.END:

                Debug.Log("WAIT");

                RoundEnd();

                currentState = FightStatesEnum.WAIT;

                break;
            default:
                break;
        }
    }

    private void RoundEnd()
    {
        Debug.Log("End of round + " + fightRound);

        Singleton<FightDescription>.Instance.Reset();

        //Si online envoyer les résulats aux autres joueurs avant de retirer les cartes
        if (!localMode)
        {
            Singleton<Local_CardsManager>.Instance.localPlayer_boardView.CmdEndFight(ps.CurrentHealth);
        }

        if (iaBoardView != null)
        {
            iaBoardView.CmdEndFight(iaBoardView.playerSetup.CurrentHealth);
        }

        // When the counts differ, the side with fewer cards keeps its round card and moves it to
        // the slot equal to its count. Example: round 0 with cardsTabSize 1 and otherTabSize 2
        // moves cards[0] to cards[1] and nulls cards[0]. RemovePlayerCard(0) then frees anchor 0
        // without destroying anything or changing the count, while RemoveOtherCard(0) destroys the
        // opponent card and drops otherTabSize to 1.
        if (otherTabSize > cardsTabSize)
        {
            cards[cardsTabSize] = cards[fightRound];
            cards[cardsTabSize].MoveTo(fightAnchors[cardsTabSize].transform.position, 0.2f);
            cards[fightRound] = null;
        } else if (cardsTabSize > otherTabSize)
        {
            otherCards[otherTabSize] = otherCards[fightRound];
            otherCards[otherTabSize].MoveTo(otherFightAnchors[otherTabSize].transform.position, 0.2f);
            otherCards[fightRound] = null;
        }

        RemovePlayerCard(fightRound);
        RemoveOtherCard(fightRound);

        // Staging WAIT leaves the machine idle after the delay, so another round needs a new Fight
        // call.
        nextState = FightStatesEnum.WAIT;

        SetState(null);
    }

    /// <summary>
    /// A left attack stages the right attack, and a right attack stages END. attackTwice repeats
    /// the same side's attack once, because it is cleared when used.
    /// </summary>
    private void Attacking (bool local)
    {
        if (cards[fightRound] != null && otherCards[fightRound] != null)
        {
            cards[fightRound].IsSoundEnabled = true;
            otherCards[fightRound].IsSoundEnabled = false;
            if (local)
            {
                cards[fightRound].OnAnimationEnd += SetState;
                supDegatOther = Attack(cards[fightRound], otherCards[fightRound], true);

                //Degats online
                if (!localMode)
                {
                    ps.OtherHealth = ps.OtherHealth - supDegatOther;
                }

                if (isIA)
                {
                    iaBoardView.playerSetup.CurrentHealth -= supDegatOther;
                }

                //Charge
                if (cards[fightRound].attackTwice)
                {
                    nextState = FightStatesEnum.LEFT_CARD_ATTACK;
                    cards[fightRound].attackTwice = false;
                } else
                {
                    nextState = FightStatesEnum.RIGHT_CARD_ATTACK;
                }
                
            } else
            {
                otherCards[fightRound].OnAnimationEnd += SetState;
                supDegatLocal = Attack(otherCards[fightRound], cards[fightRound], false);

                //Degats online
                if (!localMode)
                {
                    ps.CurrentHealth -= supDegatLocal;
                }

                if(isIA)
                {
                    iaBoardView.playerSetup.OtherHealth -= supDegatLocal;
                }

                //Charge
                if (otherCards[fightRound].attackTwice)
                {
                    nextState = FightStatesEnum.RIGHT_CARD_ATTACK;
                    otherCards[fightRound].attackTwice = false;
                } else
                {
                    nextState = FightStatesEnum.END;
                }
                
            }

            
        }

    }

    /// <summary>
    /// The acting card's OnAttackHab runs first, then the opposing card's OnDefenseHab. A left
    /// ability stages the right ability and a right ability stages the left attack, so every
    /// ability resolves before any damage.
    /// </summary>
    private void LaunchAbility(bool local)
    {
        if (cards[fightRound] != null && otherCards[fightRound] != null)
        {
            if (local)
            {
                //gérer les deux sons ici
                cards[fightRound].IsSoundEnabled = true;
                otherCards[fightRound].IsSoundEnabled = false;
                // The next step starts only when this card raises OnAnimationEnd.
                cards[fightRound].OnAnimationEnd += SetState;
                Singleton<ManageAbilities>.Instance.GetAbility(cards[fightRound].Card.Ability).OnAttackHab(ref cards[fightRound], ref otherCards, fightRound, true);
                Singleton<ManageAbilities>.Instance.GetAbility(otherCards[fightRound].Card.Ability).OnDefenseHab(ref otherCards[fightRound], ref cards, fightRound);

                nextState = FightStatesEnum.RIGHT_CARD_ABILITY;
            }
            else
            {
                otherCards[fightRound].IsSoundEnabled = true;
                cards[fightRound].IsSoundEnabled = false;
                otherCards[fightRound].OnAnimationEnd += SetState;
                Singleton<ManageAbilities>.Instance.GetAbility(otherCards[fightRound].Card.Ability).OnAttackHab(ref otherCards[fightRound], ref cards, fightRound, false);
                Singleton<ManageAbilities>.Instance.GetAbility(cards[fightRound].Card.Ability).OnDefenseHab(ref cards[fightRound], ref otherCards, fightRound);

                nextState = FightStatesEnum.LEFT_CARD_ATTACK;
            }
        }
    }

    /// <summary>
    /// Its signature fits the OnAnimationEnd handler, so it can be subscribed directly.
    /// Unsubscribing itself limits each subscription to one call.
    /// </summary>
    public void SetState(Local_CardRenderer card)
    {
        if (card != null)
        {
            card.OnAnimationEnd -= SetState;
        }


        StartCoroutine(WaitCoroutine());
    }

    /// <summary>
    /// nextState is read when the 0.5-second wait ends, not when the coroutine starts.
    /// </summary>
    IEnumerator WaitCoroutine()
    {
        yield return new WaitForSeconds(0.5f);

        currentState = nextState;
    }

    /// <summary>
    /// The first card is the agressor
    /// </summary>
    /// <param name="agressorAtLeft">is the agressor the left card?</param>
    /// <returns></returns>
    public int Attack (Local_CardRenderer agressor, Local_CardRenderer defensor, bool agressorAtLeft)
    {
        // The damage dealt is the agressor's TempAttack, already adjusted by abilities. The
        // returned value is what TakeDamage gives back, and callers take it off player health.
        Singleton<FightDescription>.Instance.AttackText(agressor.Card.Name, defensor.Card.Name);
        int rest = 0;

        //At this point, ability are already calculed :)
        rest = defensor.TakeDamage(agressor.TempAttack);

        agressor.AttackAnim(agressorAtLeft);
        defensor.DefenseAnim(!agressorAtLeft);

        return rest;
    }
}
