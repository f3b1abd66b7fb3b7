/*
 * Keeps every Renderer on the GameObject on the serialized sorting layer and order; Awake and
 * OnValidate push the fields through the setters, and ExecuteInEditMode makes Awake run in the
 * editor too.
 */
using UnityEngine;
 
[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class SortingLayer : MonoBehaviour 
{
    [SerializeField]
    private int orderInLayer = 0;

    [SerializeField, SortingLayer()]
    private string layerName = "Default";
 
    private Renderer _renderer;
 
    // Use this for initialization
    void Awake ()
    {
        this.LayerName = this.layerName;
        this.OrderInLayer = this.orderInLayer;
    }
 
    void OnValidate ()
    {
        this.LayerName = this.layerName;
        this.OrderInLayer = this.orderInLayer;
    }
 
    public string LayerName
    {
        get
        {
            return this.layerName;
        }
 
        set
        {
            this.layerName = value;
 
            // Applies to all Renderers on the object, not just one, so multiple renderers share
            // the layer.
            foreach (Renderer renderer in GetComponents<Renderer>()) {
                renderer.sortingLayerName = this.layerName;
            }
        }
    }
   
    public int OrderInLayer
    {
        get
        {
            return this.orderInLayer;
        }
 
        set
        {
            this.orderInLayer = value;
 
            foreach (Renderer renderer in GetComponents<Renderer>()) {
                renderer.sortingOrder = orderInLayer;
            }
        }
    }
}

/// <summary>
/// Marks the layerName field; it declares no members of its own.
/// </summary>
class SortingLayerAttribute : PropertyAttribute {}
