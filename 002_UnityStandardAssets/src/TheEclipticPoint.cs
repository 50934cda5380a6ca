/*
 * Orients the object from ra, dec and GPS location at start and again whenever all star positions
 * are updated.
 */
using UnityEngine;

public class TheEclipticPoint : MonoBehaviour
{
    public float ra;
    public float dec;
    void Start()
    {
        UpdatePosition();
        UsingModels.Instance.SetAllStarPosition += UpdatePosition;
    }

    public void UpdatePosition()
    {
        transform.localEulerAngles = CelestialCoordinates.CalculateWorldCoordinates(GetGPS.longitude, GetGPS.latitude, ra, dec, 0);
    }
}
