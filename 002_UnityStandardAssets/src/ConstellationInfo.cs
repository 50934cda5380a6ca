/// <summary>
/// One row of the constellation table.
/// </summary>
public struct ConstellationInfo
{
    public string idcn;
    public string descript;
}
