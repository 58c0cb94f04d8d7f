using UnityEngine;

public class FightSimulator : MonoBehaviour {

    public Local_CardRenderer card1, card2;
    public Local_FightManager fight;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Pressing Space stages both cards, then starts the fight and runs it with index 0.
            fight.AddFightCard(card1);
            fight.AddOtherCard(card2, 0);
            fight.StartFight();
            fight.Fight(0);
        }

	}
}
