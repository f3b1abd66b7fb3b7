using UnityEngine;
using UnityEngine.Rendering;

namespace ElbeRix.Unity.Nitro
{
    /// <summary>
    /// Draws one DS BG layer: a quad whose mesh takes the layer's UVs and whose material takes its
    /// picture, wrap, offset, brightness, alpha and blend as NitroGraphic2D sets them from the
    /// registers.
    /// </summary>
    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(MeshFilter))]
    public class NitroBgDrawer : MonoBehaviour
    {
        // Bottom-left, top-left, bottom-right, top-right, the order NitroGraphic2D.UpdateAffine uses.
        private static readonly Vector2[] DefaultUV = { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 0), new Vector2(1, 1) };

        private Material Material { get { return GetComponent<Renderer>().material; } }

        public void SetWrapMode(TextureWrapMode mode)
        {
            // A layer without a picture has nothing to wrap.
            if (Material.mainTexture != null)
            {
                Material.mainTexture.wrapMode = mode;
            }
        }

        public void SetUV(Vector2[] uv)
        {
            GetComponent<MeshFilter>().mesh.uv = uv;
        }

        /// <summary>
        /// The BG pixel shown at the layer's top-left corner.
        /// </summary>
        public void SetOffset(float x, float y)
        {
            Material.SetFloat("_OffsetX", x);
            Material.SetFloat("_OffsetY", y);
        }

        /// <summary>
        /// -1..1: toward black below 0, toward white above.
        /// </summary>
        public void SetBrightnessVal(float val)
        {
            Material.SetFloat("_Brightness", val);
        }

        public void SetAlphaVal(float val)
        {
            Material.SetFloat("_Alpha", val);
        }

        public void SetBlendTypeDefault()
        {
            Material.SetFloat("_DstBlend", (float)BlendMode.OneMinusSrcAlpha);
        }

        public void SetBlendTypeAdd()
        {
            Material.SetFloat("_DstBlend", (float)BlendMode.One);
        }

        /// <summary>
        /// BG0 as the 3D screen: the 3D cameras' picture shows in place of the layer's own.
        /// </summary>
        public void Setup3D()
        {
            GetComponent<Renderer>().enabled = false;
        }

        public void Setup2D()
        {
            GetComponent<Renderer>().enabled = true;
        }

        public void ClearBgExtra()
        {
            Material.mainTexture = null;
        }

        /// <summary>
        /// For the extra layer, which no DISPCNT bit turns on: it shows while it has a picture.
        /// </summary>
        public void UpdateActivity_BgExtraOnly()
        {
            gameObject.SetActive(Material.mainTexture != null);
        }

        /// <summary>
        /// Back to the state of a layer with no picture and no register set, which is hidden.
        /// </summary>
        public void Reset()
        {
            ClearBgExtra();
            SetUV(DefaultUV);
            SetOffset(0f, 0f);
            SetBrightnessVal(0f);
            SetAlphaVal(1f);
            SetBlendTypeDefault();
            Setup2D();
            gameObject.SetActive(false);
        }
    }
}
