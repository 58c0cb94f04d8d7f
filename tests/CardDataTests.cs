/*
 * Checks that the card and ability tables load from the game's data files, and checks the CSV
 * splitter they rely on. The first test starts scene 2, the scene the Training button loads, and
 * then reads the two singletons. Card ids 0 to 56 must each resolve and 57 must give null. A few
 * sample cards are then compared field by field, and ability ids are matched to their classes. The
 * second test feeds one small CSV string to CSVReader.SplitCsvGrid and checks the grid it gives
 * back.
 */
using UnityEngine;
using Xunit;

public class CardDataTests
{
    [Fact]
    public void CardsAndAbilitiesAreReadFromTheirFiles()
    {
        // The singletons read below are only taken after this call, because Scene.Start resets the
        // engine and loads the scene that creates them.
        Scene.Start(2);
        Local_CardDataManager data = Local_CardDataManager.Instance;
        // The table holds 57 cards. Asking for id 57, one past the last, gives null rather than
        // throwing.
        for (int id = 0; id < 57; id++)
            Assert.NotNull(data.GetCardDataFromId(id));
        Assert.Null(data.GetCardDataFromId(57));

        Card_Particles up = data.GetCardDataFromId(0);
        Assert.Equal("Up", up.Name);
        Assert.Equal(FamilyEnum.Light, up.Family);
        Assert.Equal(ColorEnum.RED, up.Color);
        Assert.Equal(ColorEnum.GRAY, up.ColorBis);
        Assert.Equal((1, 0), (up.Flavor_C, up.Flavor_F));
        Assert.Equal(("0.0022", "Stable", "+2/3"), (up.Mass, up.Ttl, up.Charg));
        Assert.Equal((2, 2, 0), (up.Attack, up.Defense, up.Ability));
        Assert.Equal(("1/2", "1/2", "Red"), (up.Spin, up.Weak, up.Strong));
        Assert.False(up.Anti);
        Assert.Equal(TypeEnum.Quark, up.Type);

        // Id 27 keeps the name "Strange" and is marked by Anti and the Antiquark type. Its flavour
        // pair is negative, (0, -1), and its strong charge reads "Antired".
        Card_Particles antiStrange = data.GetCardDataFromId(27);
        Assert.Equal(("Strange", TypeEnum.Antiquark, ColorEnum.RED), (antiStrange.Name, antiStrange.Type, antiStrange.Color));
        Assert.True(antiStrange.Anti);
        Assert.Equal((0, -1), (antiStrange.Flavor_C, antiStrange.Flavor_F));
        Assert.Equal(("1.2x10⁻⁸", "+1/3", "1/2", "Antired"), (antiStrange.Ttl, antiStrange.Charg, antiStrange.Weak, antiStrange.Strong));
        Assert.Equal((FamilyEnum.Medium, 3, 3, 1), (antiStrange.Family, antiStrange.Attack, antiStrange.Defense, antiStrange.Ability));

        Card_Particles muon = data.GetCardDataFromId(38);
        Assert.Equal(("Muon", TypeEnum.Lepton, ColorEnum.WHITE), (muon.Name, muon.Type, muon.Color));
        Assert.Equal(("2.2x10⁻⁶", "-1", "None"), (muon.Ttl, muon.Charg, muon.Strong));
        Assert.Equal("<10⁻⁹", data.GetCardDataFromId(39).Mass);

        Card_Particles gluon = data.GetCardDataFromId(53);
        Assert.Equal((TypeEnum.Gluon, FamilyEnum.Boson, ColorEnum.RED, ColorEnum.BLUE), (gluon.Type, gluon.Family, gluon.Color, gluon.ColorBis));
        Assert.Equal(("0", "Red / Blue", 3), (gluon.Charg, gluon.Strong, gluon.Ability));
        Assert.Contains(", which binds", gluon.Description);
        Assert.Equal("W⁺", data.GetCardDataFromId(48).Name);

        ManageAbilities abilities = ManageAbilities.Instance;
        // Each array index is the ability id: 0 is Ability_F1 and 6 is Ability_WZ. Id 7, one past
        // the end, must give null.
        System.Type[] types = { typeof(Ability_F1), typeof(Ability_F2), typeof(Ability_F3), typeof(Ability_Gluon), typeof(Ability_Photon), typeof(Ability_Higgs), typeof(Ability_WZ) };
        for (int id = 0; id < types.Length; id++)
        {
            Assert.IsType(types[id], abilities.GetAbility(id));
            Assert.StartsWith("This particle", abilities.GetAbility(id).Description);
            Assert.StartsWith("This antiparticle", abilities.GetAbility(id).AntiDescription);
        }
        Assert.Null(abilities.GetAbility(7));
    }

    [Fact]
    public void CsvFieldsSplitAtCommasOutsideQuotes()
    {
        // The grid is indexed [column, row]. Worked example: the input has a line "0,"a, ""b""",c"
        // ending in "\r\n", then "1,d" ending in "\n". The quoted field keeps its comma, and its
        // doubled quotes become single, giving a, "b". The widest line has 3 fields, so there are
        // 3 columns. The trailing newline adds a third row.
        string[,] grid = CSVReader.SplitCsvGrid("0,\"a, \"\"b\"\"\",c\r\n1,d\n");
        Assert.Equal(3, grid.GetLength(0));
        Assert.Equal(3, grid.GetLength(1));
        Assert.Equal(new[] { "0", "a, \"b\"", "c" }, new[] { grid[0, 0], grid[1, 0], grid[2, 0] });
        // The second line has only two fields, so its third cell is null, not "".
        Assert.Equal(new[] { "1", "d", null }, new[] { grid[0, 1], grid[1, 1], grid[2, 1] });
        // The row after the final newline holds "" in its first cell.
        Assert.Equal("", grid[0, 2]);
    }
}
