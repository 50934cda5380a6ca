/// <summary>
/// The encrypted prefs under the name the purchase and free-view code use.
/// </summary>
public class NewCryptoPrefs : CryptoPrefs
{
}
