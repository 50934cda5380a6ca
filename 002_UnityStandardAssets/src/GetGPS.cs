using UnityEngine;

/// <summary>
/// Keeps the latest location fix and refreshes the sky when it changes.
/// </summary>
public class GetGPS : MonoBehaviour
{
    public static float latitude;
    public static float longitude;

    void Start()
    {
        Input.location.Start();
    }

    void Update()
    {
        if (Input.location.status != LocationServiceStatus.Running)
        {
            return;
        }
        LocationInfo fix = Input.location.lastData;
        if (fix.latitude != latitude || fix.longitude != longitude)
        {
            latitude = fix.latitude;
            longitude = fix.longitude;
            UsingModels.Instance.SetAllStarPosition?.Invoke();
        }
    }
}
