/*
 * Draws a mesh with one material through the attached CanvasRenderer and reapplies both when
 * enabled and when inspector values change, in edit mode as well.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasRenderer))]
[ExecuteInEditMode]
public class UI3DMesh : MonoBehaviour
{
    public Mesh mesh;
    public Material material;

    void ResetData()
    {
        var renderer = GetComponent<CanvasRenderer>();
        renderer.SetMesh(mesh);
        renderer.materialCount = 1;
        renderer.SetMaterial(material, 0);
    }

    void OnEnable()
    {
        ResetData();
    }

    void OnValidate()
    {
        ResetData();
    }
}
