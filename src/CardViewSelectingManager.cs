/*
 * Lets the user move focus among three card visualizers with Tab and, on Return, checks whether
 * cardV1 transforms into cardV2 plus cardV3, playing a sound for the result. Messages from the
 * transformation are shown in the text field through SetText.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardViewSelectingManager : MonoBehaviour {
	public CardVisualizer cardV1;
	public CardVisualizer cardV2;
	public CardVisualizer cardV3;

	private CardVisualizer current;

	public Transformation tr;

	public Text t;

	// Use this for initialization
	void Start () {
		tr = new Transformation();
		tr.OnTransformationMessage += SetText;

		current = cardV1;
		cardV1.cr.SetGreenHalo(true);
		cardV1.active = true;
		AudioManager.Instance.PlayEvent(SoundEvent.PLAY_START);



	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Tab))
		{
			AudioManager.Instance.PlayEvent(SoundEvent.CARD_HAND_OUT);
			if(current!=null)
				current.active = false;
			// The cycle order is 1, 2, 3, then back to 1; any other value of current restarts at
			// cardV1.
			if(current == cardV1)
				current = cardV2;
			else if(current == cardV2 )
				current = cardV3;
			else 
				current = cardV1;
			current.active = true;

			// Every halo is cleared first so that only the focused card keeps its green halo.
			cardV1.cr.SetGreenHalo(false);
			cardV2.cr.SetGreenHalo(false);
			cardV3.cr.SetGreenHalo(false);
			current.cr.SetGreenHalo(true);
		}
		if(Input.GetKeyDown(KeyCode.Return))
		{

			// The transformation is rebuilt on each press, with cardV1 as the start and cardV2 and
			// cardV3 as the arrival.
			tr.Clear();
			tr.AddCardToStart(cardV1.cr);
			tr.AddCardToArrival(cardV2.cr);
			tr.AddCardToArrival(cardV3.cr);
			if(tr.IsTransformationValid())
			{
				AudioManager.Instance.PlayEvent(SoundEvent.MENU_VALIDATE);
				tr.IsTransformationValid();
			}
			else
			{
				AudioManager.Instance.PlayEvent(SoundEvent.MENU_WRONG);
			}
		}

	}

	private void SetText(string text)
	{
		t.text = text;
	}




}
