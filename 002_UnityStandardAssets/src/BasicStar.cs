/// <summary>
/// The star the user selected.
/// </summary>
public class BasicStar
{
    /// <summary>
    /// Resources path of the star's AR model.
    /// </summary>
    public string ARModelName;
    /// <summary>
    /// 3 is the Earth.
    /// </summary>
    public int StarType;

    public string GetARModelName()
    {
        return ARModelName;
    }

    public int GetStarType()
    {
        return StarType;
    }
}
