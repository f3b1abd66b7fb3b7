/*
 * Holds the cameras, roots and plate for 3D drawing. It swaps the plate's material when outlining
 * is toggled, using two materials loaded from Resources in Start. Software sprites are made as
 * engine-A cell objects under the orthographic poly root, where CellObjList finds them again,
 * inactive ones included.
 */
using UnityEngine;
using NitroSDK;
using ElbeRix.Unity;
using ElbeRix.Unity.Nitro;

public class NitroGraphic3D : MonoBehaviour {
    public Camera PerspectiveCamera;
    public Camera OrthographicCamera;
    public Transform ModelRoot;
    public Transform PolyRootPers;
    public Transform PolyRootOrtho;
    public MeshRenderer PerspectivePlate;
    private bool m_outline = default(bool);
    private Material m_plateDefaultMaterial = default(Material);
    private Material m_plateOutlineMaterial = default(Material);
    public bool IsEnableOutline
    {
        get { return m_outline; }
        set
        {
            // An unchanged value returns early, so the material is only reassigned when the state
            // actually flips.
            if (value == m_outline) return;
            SetEnableOutlineInner(value);
            m_outline = value;
        }
    }
    private void Start()
    {
        if (m_plateDefaultMaterial == null)
        {
            m_plateDefaultMaterial = Resources.Load<Material>("3D/Materials/PlateDefaultMaterial");
        }
        if (m_plateOutlineMaterial == null)
        {
            m_plateOutlineMaterial = Resources.Load<Material>("3D/Materials/PlateAlphaOutlineMaterial");
        }
    }
    private void SetEnableOutlineInner(bool bEnable)
    {
        PerspectivePlate.material = bEnable ? m_plateOutlineMaterial : m_plateDefaultMaterial;
    }
    public NitroCellDrawer CreateSoftwareSprite(Ipnce nce)
    {
        var go = NitroCellDrawer.CreateFrom(nce, NitroGraphic2D.EngineType.A);
        var drawer = go.GetComponent<NitroCellDrawer>();
        // The scale is forced to one and the object is then parented under PolyRootOrtho.
        go.transform.localScale = Vector3.one;
        PolyRootOrtho.gameObject.AddChild(go);
        return drawer;
    }
    public NitroCellDrawer[] CellObjList
    {
        get { return PolyRootOrtho.GetComponentsInChildren<NitroCellDrawer>(true); }
    }
}
