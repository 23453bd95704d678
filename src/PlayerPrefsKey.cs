/// <summary>
/// PlayerPrefs keys: the member name is the stored key.
/// </summary>
public enum PlayerPrefsKey
{
    UserData,
    AppRate,
}
