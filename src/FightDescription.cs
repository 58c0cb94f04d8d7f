/*
 * Displays fight narration on a panel. Attack and ability lines open a fresh panel, and the
 * protection, life-loss and buff lines then fill the defender line beneath it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightDescription : Singleton<FightDescription> {

	public Text att;
	public Text def;
	public Text player;
	public Image back;

	// Use this for initialization
	void Start () {
	
	}

	public void Reset()
	{
		back.enabled = false;
		att.text = string.Empty;
		def.text = string.Empty;
		player.text = string.Empty;
	}


	/// <summary>
	/// Reset first clears any defender line left from the previous action.
	/// </summary>
	public void AttackText(string agressor, string defensor)
	{
		Reset();
		back.enabled = true;
		att.text = agressor+" attacks "+defensor+"...";
	}

	public void CapacityText(string cardName)
	{
		Reset();
		back.enabled = true;
		att.text = cardName+" uses its ability !";
	}

	/// <summary>
	/// The defender-line methods neither call Reset nor enable the background, so the background
	/// shows only if AttackText or CapacityText enabled it first.
	/// </summary>
	public void ProtectedText(string cardName)
	{
		def.text = "but "+cardName+" is protected !";
	}

	public void LooseLifeText(string cardName, int damage)
	{
		def.text = cardName+" loses "+damage+" health points !";
	}

	public void BufStateText(string cardName, int defDamage, int attDamage)
	{
		def.text = cardName+" loses "+defDamage+" health points and "+attDamage+" attack points !";
	}
}
