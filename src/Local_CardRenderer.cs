/*
 * Shows one card on UI images and texts, keeps its fight values and plays its animations and
 * sounds. CardInitialisation must run first: it fetches the card data from Local_CardDataManager,
 * fills every visual from it and seeds TempAttack and the defence counter. buffStat and TakeDamage
 * then change those counters, UpdateCard writes them back to the texts, and MoveTo, RotateTo,
 * ScaleTo and ReBase ease the transform over time through coroutines. EndOfAnim forwards to
 * OnAnimationEnd subscribers.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Local_CardRenderer : MonoBehaviour
{
    // Tools for the data
    public Image BackGround;
    public Image ColorImg;
    public Image Flavor_CP;
    public Image Flavor_CM;
    public Image Flavor_FP;
    public Image Flavor_FM;
    public Image Weight;
    public Image Illustration;

    public Image back;

    public Image DefenseLogo;
    public Image AttackLogo;
    public Image GreenHalo;
    public Image Charg;

    public Text Name;
    public Text Surlign;
    public Text Attack;
    public Text Defense;
    public Text Ability;
    public Text Type;

    public Sprite chargeOn;
    public Sprite chargeOff;

    public Text takeDamageText;
    public Text AttReduction;

    /// <summary>
    /// Key under which Local_BoardOrganisator stores this card; CardInitialisation sets it to
    /// cardId.
    /// </summary>
    public int UniqueId;
    public bool CanBeSelected;

    public bool attackTwice;
    /// <summary>
    /// Current defence: it starts at Card.Defense, rises with defence buffs and falls with damage,
    /// and at zero or below TakeDamage marks the card dead.
    /// </summary>
    private int tempsDef;

    private Animator anim;
    public bool IsDead { get; set; }

    public bool Protection;

    public Color colorBlack;
    public float normalSize = 0.3f;
    public float bosonSize = 0.4f;

    public Card_Particles Card { get; private set; }

    public int TempAttack { get; private set; }

    public Vector3 basePosition = Vector3.zero;
    public Quaternion baseRotation = Quaternion.identity;
    public Vector3 baseScale = Vector3.one;

    Color transparent = new Color(1, 1, 1, 0);

    public bool CanLaunchAbility = true;

    public bool IsSoundEnabled { get; set; }


    void Start()
    {
        // The sounds in UpdateCard and PlayAttackSound stay off until IsSoundEnabled is set;
        // AbilityAnim and the protected branch of TakeDamage play their sounds regardless.
        IsSoundEnabled = false;
        anim = GetComponent<Animator>();
    }

    public void CardInitialisation(int dataId, int cardId)
    {
        // Card is the object held in the data manager's table. So the ViewId written here is
        // shared by every renderer built from the same dataId, and it keeps the last cardId given.
        Card = Singleton<Local_CardDataManager>.Instance.GetCardDataFromId(dataId);
        Card.ViewId = cardId;

        UniqueId = cardId;
        gameObject.name = "Card_" + cardId;

        // Color of the card depending of the color
        BackGround.sprite = ResourceBank.LoadBackGround(Card.Anti, (int)Card.Color, (int)Card.ColorBis);

        // Sprite of the electric charge
        if (Card.Charg == "0")
        {
            Charg.sprite = chargeOff;
        }
        else
        {
            Charg.sprite = chargeOn;
        }

        // Initialise all the text data
        Attack.text = Card.Attack + string.Empty;
        TempAttack = Card.Attack;
        Defense.text = Card.Defense + string.Empty;
        tempsDef = Card.Defense;
        ColorImg.sprite = ResourceBank.LoadColor((int)Card.Color, (int)Card.ColorBis, Card.Anti);

        Illustration.sprite = ResourceBank.LoadIllustration(Card.DataId);

        // A card with no illustration gets a fully transparent image instead of a blank one.
        if (Illustration.sprite == null)
        {
            Illustration.color = transparent;
        }
        else
        {
            Illustration.color = Color.white;
        }

        // Weight depending of the family
        if (Card.Family <= FamilyEnum.Heavy)
        {
            // Relies on enum order: families valued up to Heavy use their enum value as the weight
            // sprite index, and later families hide the weight image.
            Weight.color = Color.white;
            Weight.sprite = ResourceBank.LoadWeight((int)Card.Family);
        }
        else
        {
            Weight.color = transparent;
        }

        // Scale of the illustration
        if (Card.Family == FamilyEnum.Boson)
        {
            Illustration.rectTransform.localScale = Vector3.one * bosonSize;
        }
        else
        {
            Illustration.rectTransform.localScale = Vector3.one * normalSize;
        }

        // Background face
        back.enabled = false;

        // For antimatter parts
        if (Card.Anti)
        {
            // Adds one underscore per character of the name, so the Surlign text is as long as the
            // name.
            Surlign.text = string.Empty;

            for (int i = 0; i < Card.Name.Length; i++)
            {
                Surlign.text += "_";
            }
        }
        else
        {
            Surlign.text = string.Empty;
        }

        // White cards get a dark name, except gluons, which keep white text.
        if (Card.Color == ColorEnum.WHITE && Card.Type != TypeEnum.Gluon)
        {
            Name.color = colorBlack;
        }
        else
        {
            Name.color = Color.white;
        }
        Name.text = Card.Name;

        Flavor_CP.enabled = Card.Flavor_CP;
        Flavor_CM.enabled = Card.Flavor_CM;
        Flavor_FP.enabled = Card.Flavor_FP;
        Flavor_FM.enabled = Card.Flavor_FM;

        // Quarks, leptons and their anti forms show their type name; every other type is labelled
        // Boson.
        if (Card.Type == TypeEnum.Quark || Card.Type == TypeEnum.Antiquark || Card.Type == TypeEnum.Lepton || Card.Type == TypeEnum.Antilepton)
        {
            Type.text = Card.Type.ToString();
        }
        else
        {
            Type.text = "Boson";
        }

        // Antimatter cards show the ability's anti description instead of the normal one.
        if (Card.Anti)
        {
            Ability.text = Singleton<ManageAbilities>.Instance.GetAbility(Card.Ability).AntiDescription;
        }
        else
        {
            Ability.text = Singleton<ManageAbilities>.Instance.GetAbility(Card.Ability).Description;
        }
        
    }
    public delegate void AnimationEnd(Local_CardRenderer card);

    public event AnimationEnd OnAnimationEnd;

    public void EndOfAnim()
    {
        if (OnAnimationEnd != null)
        {
            OnAnimationEnd(this);
        }
    }
    // Buff State
    public void buffStat(int att, int def)
    {
        Debug.Log("Buffing State of " + Card.Name + " : Attack = " + TempAttack + " + " + att + " = " + (TempAttack + att) + " ; Defense = " + tempsDef + " + " + def + " = " + (tempsDef + def));
        // Example: buffStat(-2, -1) lowers TempAttack by 2 and sends 1 damage through TakeDamage,
        // so Protection can absorb it and the card can die. It also shows "-2" and plays the
        // attack reduction animation.
        TempAttack += att;
        // A defense bonus is added here: TakeDamage counts negative damage as 0.
        if (def > 0)
            tempsDef += def;
        else
            TakeDamage(-def);

        // Only attack changes trigger the reduction text and animation; the fight log gets both
        // values with their signs flipped.
        if (att != 0)
        {
            Singleton<FightDescription>.Instance.BufStateText(Card.Name, - def, - att);
            AttReduction.text = att + string.Empty;
            anim.SetTrigger("AttackReduction");
        }
        UpdateCard();

    }
    // Update Card
    public void UpdateCard()
    {
        if (IsSoundEnabled)
        {
            Singleton<AudioManager>.Instance.PlayEvent(SoundEvent.DEFEND);
        }

        // A defence below zero turns the defence text red.
        if (tempsDef < 0)
        {
            Defense.color = Color.red;
        }

        // Plays the damage animation on every refresh, buff refreshes included.
        anim.SetTrigger("TakeDamage");
        Attack.text = TempAttack + string.Empty;
        Defense.text = tempsDef + string.Empty;
    }

    public void PlayAttackSound()
    {
        if (IsSoundEnabled)
        {
            Singleton<AudioManager>.Instance.PlayEvent(SoundEvent.ATTACK);
        }
    }

    public void AbilityAnim()
    {
        Singleton<AudioManager>.Instance.PlayEvent(SoundEvent.ABILITY_LOSS);
        anim.SetTrigger("Ability");
    }

    public int TakeDamage(int damage)
    {
        // Once the card dies, returns the damage left over beyond its defence: defence 3 hit for 5
        // ends at -2, sets IsDead and returns 2. Otherwise, or when Protection is set, it returns
        // 0. It does not refresh the Attack and Defense texts; UpdateCard does that.
        if (!Protection)
        {

            int hurt;

            // Negative damage is treated as 0, so it never heals.
            if (damage >= 0)
            {
                hurt = damage;
            }
            else
            {
                hurt = 0;
            }
            tempsDef -= hurt;
            takeDamageText.text = -hurt + string.Empty;

            Singleton<FightDescription>.Instance.LooseLifeText(Card.Name, hurt);

            if (tempsDef <= 0)
            {
                IsDead = true;
                return tempsDef * -1;
            }
        }
        else
        {
            Singleton<AudioManager>.Instance.PlayEvent(SoundEvent.ABILITY_MIRROR);
            takeDamageText.text = string.Empty;
            Singleton<FightDescription>.Instance.ProtectedText(Card.Name);
        }

        return 0;
    }

    public void MoveTo(Vector3 position, float time)
    {
        // Each call starts its own coroutine. A second call made before the first ends runs
        // alongside it, and both write the position each frame.
        StartCoroutine(MoveCoroutine(position, time));
    }
    public void RotateTo(Quaternion rotation, float time)
    {
        StartCoroutine(RotateCoroutine(rotation, time));
    }
    public void ScaleTo(Vector3 scale, float time)
    {
        StartCoroutine(ScaleCoroutine(scale, time));
    }

    public void ReBase(float time)
    {
        // Moves, rotates and scales back to the stored base values at once, over the same
        // duration.
        StartCoroutine(MoveCoroutine(basePosition, time));
        StartCoroutine(RotateCoroutine(baseRotation, time));
        StartCoroutine(ScaleCoroutine(baseScale, time));

    }

    IEnumerator MoveCoroutine(Vector3 position, float time)
    {
        // A zero duration becomes one 0.016 s step, so t / time never divides by zero and the move
        // ends on the next frame.
        if(time == 0)
        {
            time = 0.016f;
        }

        Vector3 startPos = transform.position;

        float t = 0;
        // Lerp clamps t / time to 1, so the last frame lands exactly on the target even when t
        // overshoots; with time 0.2 and 0.016 s frames, this takes 13 frames.
        while (t < time)
        {
            t += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, position, t/time);
            yield return 0;
        }

    }
    IEnumerator RotateCoroutine(Quaternion rotation, float time)
    {
        if (time == 0)
        {
            time = 0.016f;
        }

        Quaternion startRot = transform.rotation;

        float t = 0;
        while (t < time)
        {
            t += Time.deltaTime;
            transform.rotation = Quaternion.Lerp(startRot, rotation, t / time);
            yield return 0;
        }

    }
    IEnumerator ScaleCoroutine(Vector3 scale, float time)
    {
        if (time == 0)
        {
            time = 0.016f;
        }

        // Scale works on localScale, unlike position and rotation, which are set in world space.
        Vector3 startScale = transform.localScale;

        float t = 0;
        while (t < time)
        {
            t += Time.deltaTime;
            transform.localScale = Vector3.Lerp(startScale, scale, t / time);
            yield return 0;
        }

    }

    public void SetVisible(bool visible)
    {
        // Hiding shows the card back, hides the logos and the illustration, and blocks selection;
        // the name, the stats and the other images are left as they are.
        back.enabled = !visible;
        DefenseLogo.enabled = visible;
        AttackLogo.enabled = visible;

        Illustration.enabled = visible;
        CanBeSelected = visible;
        
    }

    public void SetGreenHalo(bool visible)
    {
        GreenHalo.enabled = visible;
    }

    public void AttackAnim(bool toRight)
    {
        if (toRight)
        {
            anim.SetTrigger("AttackRight");
        }
        else
        {
            anim.SetTrigger("AttackLeft");
        }
    }
    public void DefenseAnim(bool toRight)
    {
        if (toRight)
        {
            anim.SetTrigger("DefenseRight");
        }
        else
        {
            anim.SetTrigger("DefenseLeft");
        }
    }
}
