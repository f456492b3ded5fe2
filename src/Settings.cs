/// <summary>
/// Lazily created single shared instance holding map bounds and the playing and paused flags that
/// other controllers read.
/// </summary>
public class Settings
{
    private static Settings INSTANCE;

    public int mapMinX;
    public int mapMaxX;
    public int mapMinZ;
    public int mapMaxZ;
    public bool playing;
    public bool paused;

    private Settings() {}

    public static Settings getInstance()
    {
        if (INSTANCE == null)
        {
            INSTANCE = new Settings();
        }

        return INSTANCE;
    }
}
