/// <summary>
/// One fixture search result: manufacturer folder, fixture folder and mode (null without
/// Personalities.xml).
/// </summary>
public class FixtureInfo
{
    public string folder;

    public string fileName;

    public string variation;

    public override string ToString()
    {
        return variation == null ? fileName : fileName + " (" + variation + ")";
    }
}
