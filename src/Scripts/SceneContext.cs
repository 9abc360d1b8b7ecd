/// <summary>
/// Names a scene: Name is the logical name and BuildName the scene to load, which defaults to Name
/// when it is null or empty.
/// </summary>
public class SceneContext
{
    public SceneContext(string name, string buildName = null)
    {
        Name = name;
        if (string.IsNullOrEmpty(buildName))
        {
            BuildName = Name;
        }
        else
        {
            BuildName = buildName;
        }
    }

    public string Name { get; protected set; }
    public string BuildName { get; protected set; }
}
