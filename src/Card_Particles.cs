/*
 * Holds one card's data, with every field given a default in the constructor. Flavor_C and
 * Flavor_F can't be set from outside. Each of the four flavor flag setters recomputes both sums,
 * so the sums always follow the flags after any property write.
 */
using UnityEngine;

public class Card_Particles
{
	private bool flavor_CP;
	private bool flavor_CM;
	private bool flavor_FP;
	private bool flavor_FM;
			
	public Card_Particles(int dataId, string name)
	{
		DataId = dataId;
		Name = name;
		ViewId = -1;
		Charg = string.Empty;
		Mass = string.Empty;
		
		Color = ColorEnum.WHITE;
		// The backing fields are written directly, so ComputeSymbole is not called. The zeros set
		// just after for Flavor_C and Flavor_F match the all-false flags.
		flavor_CP = false;
		flavor_CM = false;
		flavor_FP = false;
		flavor_FM = false;
		Flavor_C = 0;
		Flavor_F = 0;
				
		Family = FamilyEnum.Light;
		Anti = false;
		Attack = 0;
		Defense = 0;
		Ttl = string.Empty;
		Type = TypeEnum.Quark;
		// Ability starts at -1 rather than 0, and 0 is the id ManageAbilities gives to F1.
		Ability = -1;
		ColorBis = ColorEnum.GRAY;
		
		Spin = string.Empty;
		Weak = string.Empty;
		Strong = string.Empty;
		Description = string.Empty;
	}
	
	// gets / sets
	public int ViewId { get; set; }
	public int DataId { get; private set;}
	public string Name { get; set; }
	public string Charg { get; set; }
	public string Mass { get; set; }
	public ColorEnum Color { get; set; }
	public ColorEnum ColorBis { get; set; }
	
	public bool Flavor_CP { 
		get { return flavor_CP;} 
		set {
			flavor_CP = value;
			ComputeSymbole();
		} 
	}
	public bool Flavor_CM { 
		get { return flavor_CM;}
		set {
			flavor_CM = value;
			ComputeSymbole();
		}
	}
	public bool Flavor_FP { 
		get { return flavor_FP;}
		set {
			flavor_FP = value; 
			ComputeSymbole();
		} 
	}
	public bool Flavor_FM { 
		get { return flavor_FM;}
		set {
			flavor_FM = value;	
			ComputeSymbole();
		} 
	}
	public int Flavor_C { get; private set; }
	public int Flavor_F { get; private set; }
	
	public FamilyEnum Family { get; set; }
	public bool Anti { get; set; }
	public int Attack { get; set; }
	public int Defense { get; set; }
	public string Ttl { get; set; }
	public TypeEnum Type { get; set; }
	public int Ability { get; set; }
	public string Spin { get; set; }
	public string Weak { get; set; }
	public string Strong { get; set; }
	public string Description { get; set; }
	
	// Computing Methods
	private void ComputeSymbole()
	{
		// Each sum is the plus flag minus the minus flag. For example, CP true and CM false give
		// Flavor_C 1, both true give 0, and only CM gives -1; Flavor_F works the same way.
		int vCP = Flavor_CP ? 1 : 0;
		int vCM = Flavor_CM ?-1 : 0;
		int vFP = Flavor_FP ? 1 : 0;
		int vFM = Flavor_FM ?-1 : 0;
		
		Flavor_C = vCP + vCM;
		Flavor_F = vFP + vFM;
	}
	
	public override string ToString()
	{
		// The string shows the raw flags and both sums, but leaves out Ability, Spin, Weak, Strong
		// and Description.
		return "DataId = " + DataId + "\n" +
				"Name = " + Name + "\n" +
				"ViewId = " + ViewId + "\n" +
				"Charg = " + Charg + "\n" + 
				"Mass = " + Mass + "\n" +
				"Color = " + Color + "\n" +
				"ColorBis = " + ColorBis + "\n" +
				"flavor_CP = " + flavor_CP + "\n" +
				"flavor_CM = " + flavor_CM + "\n" +
				"flavor_FP = " + flavor_FP + "\n" +
				"flavor_FM = " + flavor_FM + "\n" +
				"Flavor_C = " + Flavor_C + "\n" +
				"Flavor_F = " + Flavor_F + "\n" +
				"Family = " + Family + "\n" +
				"Anti = " + Anti + "\n" +
				"Attack = " + Attack + "\n" +
				"Defense = " + Defense + "\n" +
				"Ttl = " + Ttl + "\n" +
				"Type = " + Type;
	}
}
