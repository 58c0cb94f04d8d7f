/*
 * Sits on a child of a card and forwards clicks to Local_CardsManager. On hover, it lights the
 * halo, shows the card in Local_CardViewer and plays a sound; on exit, it undoes the halo and
 * viewer. The static selectedItem is shared by every Drager and holds the card under the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Drager : MonoBehaviour, 
	IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Image halo;
    private Camera localPlayerCamera;

    public static Local_CardRenderer selectedItem;
    private Local_CardRenderer card;

    void Start()
    {
    	// The card is read from the parent object, so Drager must be placed on a direct child of
    	// the card's object.
    	card = transform.parent.gameObject.GetComponent<Local_CardRenderer>();
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
    	// Clicks are forwarded whether or not the card can be selected.
    	Singleton<Local_CardsManager>.Instance.ClickHandler (card);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (card.CanBeSelected)
        {
            selectedItem = card;
            halo.enabled = true;
            Singleton<Local_CardViewer>.Instance.DrawCard(card.Card);
            Singleton<AudioManager>.Instance.PlayEvent(SoundEvent.CARD_HAND_OUT);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // When CanBeSelected is false at exit, nothing is undone, so the halo and selectedItem
        // keep whatever enter set.
        if (card.CanBeSelected)
        {
            selectedItem = null;
            Singleton<Local_CardViewer>.Instance.HideCard();
            halo.enabled = false;
        }
    }
}
