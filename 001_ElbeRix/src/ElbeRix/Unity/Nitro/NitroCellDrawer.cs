using UnityEngine;

namespace ElbeRix.Unity.Nitro
{
    /// <summary>
    /// Draws one cell (an Ipnce) on a screen's object layer or under the 3D screen's ortho root, with
    /// the cell shader and its effect parameters; the caller places the object it makes.
    /// </summary>
    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(MeshFilter))]
    public class NitroCellDrawer : MonoBehaviour
    {
        private const string CellShader = "Custom/Texture Transparent";

        public static GameObject CreateFrom(Ipnce nce, NitroGraphic2D.EngineType engine)
        {
            var go = new GameObject("Cell" + engine);
            go.AddComponent<NitroCellDrawer>();
            go.GetComponent<MeshRenderer>().material = new Material(Shader.Find(CellShader));
            return go;
        }

        /// <summary>
        /// The effect parameters back to a plain cell, and the cell shader too when resetShader is set.
        /// </summary>
        public void ResetShaderParameter(bool resetShader)
        {
            var material = GetComponent<Renderer>().material;
            if (resetShader)
            {
                material.shader = Shader.Find(CellShader);
            }
            material.SetFloat("_Brightness", 0f);
            material.SetFloat("_Alpha", 1f);
        }

        public void Dispose()
        {
            Destroy(GetComponent<Renderer>().material);
            Destroy(gameObject);
        }
    }
}
