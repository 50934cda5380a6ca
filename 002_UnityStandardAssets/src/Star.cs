/// <summary>
/// One row of the star table.
/// </summary>
public struct Star
{
    public string StarName;
    public double RA;
    public double Dec;
    public double Dip;
    public float Vmag;
}
