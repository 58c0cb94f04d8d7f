/*
 * Shows one card in enlarged form with a text sheet of its physical data, and starts out hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class Local_CardViewer : Singleton<Local_CardViewer>
{
    public Local_CardRenderer cardRenderer;
    public Text descriptor;

    void Start()
    {
        HideCard();
    }

    public void DrawCard(Card_Particles card)
    {
        // Rebuilds the shared renderer from the card's data id and view id before making it
        // visible.
        cardRenderer.CardInitialisation(card.DataId, card.ViewId);
        descriptor.text = GenerateText(card);
        cardRenderer.SetVisible(true);
    }

    public void HideCard()
    {
        cardRenderer.SetVisible(false);
        descriptor.text = string.Empty;
    }

    private string GenerateText(Card_Particles card)
    {
        string str = card.Description;

        str += "\n";

        // A lifetime starting with 'S' is shown without the seconds unit; the mass always carries
        // GeV/c with a superscript 2.
        if (card.Ttl[0] != 'S')
        {
            str += "Lifetime : "+ card.Ttl +" s\n";
        }
        else
        {
            str += "Lifetime : " + card.Ttl + " \n";
        }

        str += "Mass : " + card.Mass + " GeV/c"+TextSuperScript.numbers[2] + "\n";

        str += "Spin : " + card.Spin + "\n";
        str += "Electric charge : " + card.Charg + "\n";
        str += "Weak charge : " + card.Weak + "\n";
        str += "Colour : " + card.Strong;

        return str;
    }
}
