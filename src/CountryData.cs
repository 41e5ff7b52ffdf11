/// <summary>
/// Pairs a country code with its name as two strings.
/// </summary>
public class CountryData {
	public string mCode = null;
	public string mName = null;
}
