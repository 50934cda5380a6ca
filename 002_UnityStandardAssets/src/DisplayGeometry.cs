using UnityEngine;

public class DisplayGeometry : MonoBehaviour
{

    /// <summary>
    /// Listeners get the new screen orientation. Start fires it once, then it fires again whenever
    /// the orientation changes.
    /// </summary>
    public delegate void DelegateDiaplayGeometry(ScreenOrientation so);
    public static DelegateDiaplayGeometry UpdateDiaplayGeometry;

    ScreenOrientation currentScreenOrientation;
    // Start is called before the first frame update
    void Start()
    {
        UpdateDisplayGeometry();
    }

    // Update is called once per frame
    void Update()
    {

        // Polled every frame, because this is where an orientation change is detected.
        if(Screen.orientation!= currentScreenOrientation)
        {
            UpdateDisplayGeometry();
        }
    }

    public void UpdateDisplayGeometry()
    {
        currentScreenOrientation = Screen.orientation;
        UpdateDiaplayGeometry?.Invoke(currentScreenOrientation);

    }
}
