/*
 * Each frame, also in edit mode, copies the assigned light's forward direction into the water's
 * shared material as _WorldLightDir.
 */
using UnityEngine;


namespace UnityStandardAssets.Water
{
    [RequireComponent(typeof(WaterBase))]
    [ExecuteInEditMode]
    public class SpecularLighting : MonoBehaviour
    {
        public Transform specularLight;
        private WaterBase m_WaterBase;

        public void Start()
        {
            m_WaterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));
        }
        public void Update()
        {
            // Looks up WaterBase again whenever the cached reference is null or destroyed.
            if (!m_WaterBase)
            {
                m_WaterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));
            }

            // Writing to sharedMaterial affects every renderer using that material.
            if (specularLight && m_WaterBase.sharedMaterial)
                m_WaterBase.sharedMaterial.SetVector("_WorldLightDir", specularLight.transform.forward);
        }
    }
}
