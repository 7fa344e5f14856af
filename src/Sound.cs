/// <summary>
/// Global sound switch; off always returns the inverse of on.
/// </summary>
public static class Sound
{
    public static bool on = true;
    public static bool off
    {
        get
        {
            return !on;
        }
    }
}
