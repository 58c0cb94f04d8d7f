/*
 * Shows one card chosen by id, from 0 through 56, with its data as text. While active, the
 * keyboard steps through the ids: the arrow keys when second is false, Q and D when it is true.
 * Each step wraps around, reloads the card renderer and refreshes the text. Pressing A saves a
 * screenshot named after the current id, whether or not the card is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardVisualizer : MonoBehaviour {
	public Local_CardRenderer cr;
	public Text text;
	public bool second;
	public bool active;

	public int idToLoad=-1;

	// Use this for initialization
	void Start () {
		// Start always resets the id to 0, overriding any inspector value.
		idToLoad = 0;
		cr.CardInitialisation(idToLoad, 0);
		
		if(text!=null)
			text.text = Singleton<Local_CardDataManager>.Instance.GetCardDataFromId(idToLoad).ToString();
		
	}
	
	// Update is called once per frame
	void Update () {
		if(active)
		{
			if(!second)
			{
			if(Input.GetKeyDown(KeyCode.LeftArrow))
			{
					AudioManager.Instance.PlayEvent(SoundEvent.CARD_DECK_DRAW);
				idToLoad-=1;
				// Wraps below zero to the last id, so 0 minus 1 gives 56.
				if(idToLoad <0)
					idToLoad = 56;
						cr.CardInitialisation(idToLoad, 0);
				
				
				if(text!=null)
					text.text = Singleton<Local_CardDataManager>.Instance.GetCardDataFromId(idToLoad).ToString();
			}
			if(Input.GetKeyDown(KeyCode.RightArrow))

			{
					AudioManager.Instance.PlayEvent(SoundEvent.CARD_DECK_DRAW);
				idToLoad+=1;
				// Wraps past the last id, so 56 plus 1 gives 0.
				if(idToLoad >56)
					idToLoad = 0;

				cr.CardInitialisation(idToLoad, 0);
				
				
				if(text!=null)
					text.text = Singleton<Local_CardDataManager>.Instance.GetCardDataFromId(idToLoad).ToString();
			}
			}
			else 
			{
				if(Input.GetKeyDown(KeyCode.Q))
				{
					// Q and D wrap the id as the arrow keys do.
					idToLoad-=1;
					if(idToLoad <0)
						idToLoad = 56;

					cr.CardInitialisation(idToLoad, 0);
					
					
					if(text!=null)
						text.text = Singleton<Local_CardDataManager>.Instance.GetCardDataFromId(idToLoad).ToString();
				}
				if(Input.GetKeyDown(KeyCode.D))
				{
					idToLoad+=1;
					if(idToLoad >56)
						idToLoad = 0;
					
					cr.CardInitialisation(idToLoad, 0);
					
					
					if(text!=null)
						text.text = Singleton<Local_CardDataManager>.Instance.GetCardDataFromId(idToLoad).ToString();
				}
			}
		}
		if(Input.GetKeyDown(KeyCode.A))
		{
			// The id is appended to dataPath with no separator, so id 12 gives a path ending in
			// 12.png.
			Application.CaptureScreenshot(Application.dataPath +idToLoad+ ".png");
		}
	}
}
