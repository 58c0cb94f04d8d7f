/// <summary>
/// Display names for each particle group, held as static string arrays in a fixed order.
/// </summary>
public class CardsName
{
    public static string[] Quarks = { "Up", "Down", "Charm", "Strange", "Top", "Bottom" };
    public static string[] Leptons = { "Neutrino", "Tau", "Muon", "Electron" };

    public static string[] Bosons = { "Higgs", "W+", "W-", "Z" };
    public static string[] Gluons = { "Gluon" };
}
