/// <summary>
/// The score that badObject adds to.
/// </summary>
public static class scoreManager
{
    public static int Score;
}
