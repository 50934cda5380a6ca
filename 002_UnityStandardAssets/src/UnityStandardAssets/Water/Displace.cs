/*
 * Sets the global shader keywords WATER_VERTEX_DISPLACEMENT_ON and OFF to follow this component's
 * enabled state, in play and edit mode.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(WaterBase))]
    public class Displace : MonoBehaviour
    {
        /// <summary>
        /// Applies the current state once in Awake, because a component that starts disabled gets
        /// no OnDisable call to set the OFF keyword.
        /// </summary>
        public void Awake()
        {
            if (enabled)
                this.OnEnable();
            else
                this.OnDisable();
        }

        public void OnEnable()
        {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
        }

        public void OnDisable()
        {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
        }
    }
}
