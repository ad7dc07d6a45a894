/// <summary>
/// Paths under the "UI" root used by WelcomeButtons.
/// </summary>
public static class UIReName
{
    public const string PlayerNamePath = "Profile/Name";
    public const string EnterNamePath = "EnterName";
    public const string PlayerStatePath = "Stats";
    public const string PlayButtonPath = "Play";
    public const string ShowStatsButtonPath = "ShowStats";
}
