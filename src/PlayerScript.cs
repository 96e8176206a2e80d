/// <summary>
/// The player's health that badObject takes from.
/// </summary>
public static class PlayerScript
{
    public static int Health = 100;
}
