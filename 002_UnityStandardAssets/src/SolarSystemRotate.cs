using UnityEngine;
public class SolarSystemRotate : MonoBehaviour
{
    Transform MyTransform;
    public float RotateSpeed;

    // Start is called before the first frame update
    void Start()
    {
        MyTransform = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Scaled by deltaTime so the spin is RotateSpeed degrees per second about Y, independent
        // of frame rate.
        MyTransform.Rotate(new Vector3(0, Time.deltaTime * RotateSpeed, 0));
    }
}
