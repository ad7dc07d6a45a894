/*
 * Scrolls the wave offset on the renderer's shared material every frame, in edit mode as well, so
 * every object sharing that material moves with it.
 */
namespace UnityStandardAssets.Water
{
    using UnityEngine;


    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {
        void Update()
        {
            if (GetComponent<Renderer>() == null)
                return;

            Material mat = GetComponent<Renderer>().sharedMaterial;

            if (!mat)
                return;

            Vector4 waveSpeed = mat.GetVector("WaveSpeed");
            float waveScale = mat.GetFloat("_WaveScale");
            float t = Time.time / 20.0f;

            // Mathf.Repeat wraps each component into [0, 1), so 2.3 becomes 0.3 and the offset
            // stays small however long the game runs.
            Vector4 offsetClamped = waveSpeed * (t * waveScale);
            Vector4 offset4 = new Vector4(Mathf.Repeat(offsetClamped.x, 1.0f), Mathf.Repeat(offsetClamped.y, 1.0f), Mathf.Repeat(offsetClamped.z, 1.0f), Mathf.Repeat(offsetClamped.w, 1.0f));

            mat.SetVector("_WaveOffset", offset4);
        }
    }
}
