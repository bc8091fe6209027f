/// <summary>
/// Hook for cheat input on the pause screens and the top main menu: Reset when a screen opens,
/// Update each frame while it is shown. The game defines no cheat codes, so there is no input
/// state to clear or check and these calls do nothing.
/// </summary>
public static class CheatManager
{
    public static void ResetPauseScreenCheats()
    {
    }

    public static void UpdatePauseScreenCheats()
    {
    }

    public static void ResetMainMenuCheats()
    {
    }

    public static void UpdateMainMenuCheats()
    {
    }
}
