/*
 * Shows each player's name and health on text fields and sliders, and picks a health bar sprite
 * from the value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Local_PlayersInfoUI : Singleton<Local_PlayersInfoUI> 
{
    /// <summary>
    /// User Info
    /// </summary>
    public Text playerName;
    public Text otherName;
    public Slider playerHealth;
    public Slider otherHealth;

    public Image playerBar;
    public Image otherBar;

    public Sprite  GreenHealth;
    public Sprite OrangeHealth;
    public Sprite RedHealth;

    public void SetPlayerName(string name)
    {
        playerName.text = name;
    }

    public void SetOtherName(string name)
    {
        otherName.text = name;
    }

    /// <summary>
    /// Above 20 is green, 10 or less is red, and 11 to 20 is orange, so a value of 15 picks
    /// OrangeHealth. SetOtherHealth uses the same bands.
    /// </summary>
    public void SetPlayerHealth (int value)
    {
        playerHealth.value = value;
        if(value > 20)
        {
            playerBar.sprite = GreenHealth;
        }
        else if( value <= 10)
        {
            playerBar.sprite = RedHealth;
        }
        else
        {
            playerBar.sprite = OrangeHealth;
        }
    }

    public void SetOtherHealth( int value)
    {
        otherHealth.value = value;
        if (value > 20)
        {
            otherBar.sprite = GreenHealth;
        }
        else if (value <= 10)
        {
            otherBar.sprite = RedHealth;
        }
        else
        {
            otherBar.sprite = OrangeHealth;
        }
    }
}
