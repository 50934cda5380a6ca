/*
 * Switches an AR planet model between its GameObjectType1 child and a solar-system prefab. The
 * prefab is loaded from Resources and parented under the mesh object on first use. Start applies
 * the state read from the look-at panel.
 */
using UnityEngine;

public class ARDiscoveryPlanet : ARDiscovery
{
    public GameObject GameObjectType1;
    GameObject solarSystem;
    GameObject SolarSystem
    {
        get
        {
            if (solarSystem == null )
            {
                solarSystem = Instantiate(Resources.Load("ARModel/Planet/SolarSystem")) as GameObject;
                solarSystem.transform.SetParent(m_MeshRenderer.transform);
                solarSystem.transform.localPosition = Vector3.zero;
                solarSystem.transform.localEulerAngles = Vector3.zero;
                solarSystem.transform.localScale = Vector3.one;
            }
            return solarSystem;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        ChangeModelType(MainActivity.Instance.MyPanelLookAt.GetModelState());
    }

    public override void ChangeModelType(bool b)
    {
        GameObjectType1.SetActive(b);
        // Reading SolarSystem creates the prefab on the first call, even when it is about to be
        // hidden.
        SolarSystem.SetActive(!b);
    }
}
