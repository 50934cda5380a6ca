/// <summary>
/// One row of the solar-term table.
/// </summary>
public struct SolarTermsInfo
{
    public string idcn;
    public string descript;
    public string custom;
}
