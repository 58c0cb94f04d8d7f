/*
 * Defines card abilities as AbstractAbility subclasses, each with an attack hook and a defense
 * hook. ManageAbilities builds them from a CSV asset and keys them by numeric id. An attack hook
 * that acts first checks card.CanLaunchAbility, then shows the card's name through
 * FightDescription, starts AbilityAnim and applies its effect; when it can't launch, it calls
 * EndOfAnim instead. F2, F3 and Photon clear CanLaunchAbility after acting, but F1 does not. Each
 * defense hook sets card.Protection from the opposing card at index round and sets it to false on
 * every other path, so no earlier true carries over.
 */
using UnityEngine;
using System.Collections;

public class Ability_F1 : AbstractAbility
{
	/// <summary>
	/// The id comes first here but is passed last to the base constructor, which takes description,
	/// antiDescription, id.
	/// </summary>
	public Ability_F1(int id, string description, string antiDescription) : base(description, antiDescription, id){}

	public override void OnAttackHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round, bool isLocalCard)
	{
		if(card.CanLaunchAbility){
			Singleton<FightDescription>.Instance.CapacityText(card.Card.Name);
			card.AbilityAnim();
			// F1's only effect is setting attackTwice on its own card; CanLaunchAbility stays as
			// it was.
			card.attackTwice = true;
		}else{
			card.EndOfAnim();
		}
	}
	
	public override void OnDefenseHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round)
	{
		// do Nothing
	}
}

public class Ability_F2 : AbstractAbility
{
	public Ability_F2(int id, string description, string antiDescription) : base(description, antiDescription, id){}
	
	public override void OnAttackHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round, bool isLocalCard)
	{
		Debug.Log("F2 Ability");
		if(card.CanLaunchAbility){
			Singleton<FightDescription>.Instance.CapacityText(card.Card.Name);
			card.AbilityAnim();
			for(int i=0; i<otherCards.Length; i++){
				if(otherCards[i] != null){
					// Every non-null opposing card loses 1 from each stat passed to buffStat.
					otherCards[i].buffStat(-1,-1);
				}
			}
			card.CanLaunchAbility = false;
		}else{
			card.EndOfAnim();
		}
	}
	
	public override void OnDefenseHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round)
	{
		// do Nothing
	}
}


public class Ability_F3 : AbstractAbility
{
	public Ability_F3(int id, string description, string antiDescription) : base(description, antiDescription, id){}

	public override void OnAttackHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round, bool isLocalCard)
	{
		Debug.Log("F3 Ability");
		if(card.CanLaunchAbility){
			Singleton<FightDescription>.Instance.CapacityText(card.Card.Name);
			card.AbilityAnim();
			for(int i=0; i<otherCards.Length; i++){
				if(otherCards[i] != null){
					if(otherCards[i].Card.Type == TypeEnum.Quark || otherCards[i].Card.Type == TypeEnum.Antiquark){
						// Integer division halves the current Defense value: Defense 5 gives a
						// buff of -2, and Defense 1 gives 0. Only Quark and Antiquark cards are
						// affected.
						otherCards[i].buffStat(0, -(otherCards[i].Card.Defense/2));
					}
				}
			}
			card.CanLaunchAbility = false;
		}else{
			card.EndOfAnim();
		}
	}
	
	public override void OnDefenseHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round)
	{
		// do Nothing
	}
}

public class Ability_Gluon : AbstractAbility
{
	public Ability_Gluon(int id, string description, string antiDescription) : base(description, antiDescription, id){}
	
	public override void OnAttackHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round, bool isLocalCard)
	{
		// Gluon has no attack effect and only calls EndOfAnim, as the acting hooks do when they
		// can't launch.
		card.EndOfAnim();
	}
	
	
	public override void OnDefenseHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round)
	{
		Debug.Log("Gluon Ability");
		if(card.CanLaunchAbility){
			// Only the opposing card at index round is checked, so round must be a valid index
			// into otherCards.
			if(otherCards[round] != null){
				if(otherCards[round].Card.Type == TypeEnum.Quark || otherCards[round].Card.Type == TypeEnum.Antiquark){
					// Protection holds when a quark or antiquark matches either the gluon's Color
					// or its ColorBis.
					if(otherCards[round].Card.Color == card.Card.Color || otherCards[round].Card.Color == card.Card.ColorBis){
						card.Protection = true;
					}else{
						card.Protection = false;
					}
				}else{
					card.Protection = false;
				}
			}else{
				card.Protection = false;
			}
		}else{
			card.Protection = false;
		}
	}
}

public class Ability_Higgs : AbstractAbility
{
	public Ability_Higgs(int id, string description, string antiDescription) : base(description, antiDescription, id){}
	
	public override void OnAttackHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round, bool isLocalCard)
	{
		card.EndOfAnim();
	}
	
	
	public override void OnDefenseHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round)
	{
		Debug.Log("Higgs Ability");
		if(card.CanLaunchAbility){
			if(otherCards[round] != null){
				// Higgs is protected only against Z or W cards.
				if(otherCards[round].Card.Type == TypeEnum.Z || otherCards[round].Card.Type == TypeEnum.W){
					card.Protection = true;
				}else{
					card.Protection = false;
				}
			}else{
				card.Protection = false;
			}
		}else{
			card.Protection = false;
		}
	}
}

public class Ability_Photon : AbstractAbility
{
	public Ability_Photon(int id, string description, string antiDescription) : base(description, antiDescription, id){}
	
	public override void OnAttackHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round, bool isLocalCard)
	{
		Debug.Log("Photon Ability");
		if(card.CanLaunchAbility){
			Singleton<FightDescription>.Instance.CapacityText(card.Card.Name);
			card.AbilityAnim();
			for(int i=0; i<otherCards.Length; i++){
				// Charg is compared as text, so only cards whose Charg is exactly "0" are spared;
				// every other non-null card gets -2, -2.
				if(otherCards[i] != null && otherCards[i].Card.Charg != "0")
				{
					otherCards[i].buffStat(-2, -2);
				}
			}
			card.CanLaunchAbility = false;
		}else{
			card.EndOfAnim();
		}
	}
	
	public override void OnDefenseHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round)
	{
		// do Nothing
	}
}

public class Ability_WZ : AbstractAbility
{
	public Ability_WZ(int id, string description, string antiDescription) : base(description, antiDescription, id){}
	
	public override void OnAttackHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round, bool isLocalCard)
	{
		card.EndOfAnim();
	}
	
	
	public override void OnDefenseHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round)
	{
		Debug.Log("WZ Ability");
		if(card.CanLaunchAbility){
			if(otherCards[round] != null){
				// WZ is protected only against a Higgs card.
				if(otherCards[round].Card.Type == TypeEnum.Higgs){
					card.Protection = true;
				}else{
					card.Protection = false;
				}
			}else{
				card.Protection = false;
			}
		}else{
			card.Protection = false;
		}
	}
}

public abstract class AbstractAbility
{
	public abstract void OnAttackHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round, bool isLocalCard);

	public abstract void OnDefenseHab(ref Local_CardRenderer card, ref Local_CardRenderer[] otherCards, int round);

	public AbstractAbility(string description, string antiDescription, int id)
	{
		Id = id;
		Description = description;
		AntiDescription = antiDescription;
	}

	//Accessor
	
	public int Id {get; set;}

	public string Description {get; set;}

	public string AntiDescription {get; set;}
}

/// <summary>
/// Maps ability ids to ability objects loaded from CSVCardFiles; LoadHabilities must run before
/// GetAbility, which reads the table it creates.
/// </summary>
public class ManageAbilities : Singleton<ManageAbilities>
{
	//Constants
	const int ID_ID = 0;
	const int ID_NAME = 1;
	const int ID_ANTI = 2;
	//Accessors
	public TextAsset CSVCardFiles;
	
	//Fields
	private Hashtable abilities;
	
	//public Methods
	public AbstractAbility GetAbility(int id)
	{
		// An id missing from the table gives null, since the Hashtable indexer returns null for an
		// absent key.
		return abilities[id] as AbstractAbility;
	}
	
	public void LoadHabilities()
	{
		abilities = new Hashtable(6);
		// The grid is indexed [column, row], so ID_ID, ID_NAME and ID_ANTI pick columns and x
		// picks the row.
		string[,] grid = CSVReader.SplitCsvGrid(CSVCardFiles.text);
		
		// The row at index GetUpperBound(1) itself is not read: with an upper bound of 8, rows 0
		// to 7 are parsed.
		for(int y=grid.GetUpperBound(1), x=0; x<y; x ++)
		{
			// int.Parse throws a FormatException on a row whose id cell is not a number.
			int id = int.Parse(grid[ID_ID, x]);
			// The name column becomes the ability's Description.
			string name = grid[ID_NAME, x];
			string anti = grid[ID_ANTI, x];
			// Ids 0 to 6 map to the seven ability classes, and any other id is skipped. A repeated
			// id overwrites the entry stored before it.
			switch(id)
			{
				case 0:
					abilities[id] = new Ability_F1(id, name, anti);
					break;
				case 1:
					abilities[id] = new Ability_F2(id, name, anti);
					break;
				case 2:
					abilities[id] = new Ability_F3(id, name, anti);
					break;
				case 3:
					abilities[id] = new Ability_Gluon(id, name, anti);
					break;
				case 4:
					abilities[id] = new Ability_Photon(id, name, anti);
					break;
				case 5:
					abilities[id] = new Ability_Higgs(id, name, anti);
					break;
				case 6:
					abilities[id] = new Ability_WZ(id, name, anti);
					break;
				default:
					break;
			}
		}		
	}
}
