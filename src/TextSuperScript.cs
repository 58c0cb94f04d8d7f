/// <summary>
/// Superscript characters for signs and digits, with numbers indexed by digit value.
/// </summary>
public class TextSuperScript
{
	public static string numbers = "⁰¹²³⁴⁵⁶⁷⁸⁹";
	public static string plus = "⁺";
	public static string minus = "⁻";
}
