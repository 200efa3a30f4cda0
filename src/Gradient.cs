/*
 * Mesh effect that tints a UI graphic vertically. It flattens the mesh into a list of triangle
 * vertices and recolors each vertex by its height between the lowest and highest vertex. It then
 * rebuilds the mesh from that list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField]
    private Color32 topColor = Color.white;
    [SerializeField]
    private Color32 bottomColor = Color.black;


    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }
        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);
        ModifyVertices(vertexList);
        // The mesh is cleared before re-adding so the recolored triangles replace the originals
        // instead of being appended to them.
        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }

    public void ModifyVertices(List<UIVertex> vertexList)
    {
        if (!IsActive())
        {
            return;
        }
        float minY = float.MaxValue, maxY = float.MinValue;
        for (int i = 0; i < vertexList.Count; i++)
        {
            float y = vertexList[i].position.y;
            if (y > maxY)
            {
                maxY = y;
            }
            else if (y < minY)
            {
                minY = y;
            }
        }
        float height = maxY - minY;
        for (int i = 0; i < vertexList.Count; i++)
        {
            UIVertex vertex = vertexList[i];
            // Example: minY 0, maxY 100 and a vertex at y 25 give t 0.25, a quarter of the way
            // from bottomColor to topColor. That color is then multiplied with the vertex's own
            // color, so existing tint and alpha are kept.
            Color blendColor = (Color)vertex.color * (Color)Color32.Lerp(bottomColor, topColor, (vertex.position.y - minY) / height);
            vertex.color = new Color32((byte)(blendColor.r * 255), (byte)(blendColor.g * 255), (byte)(blendColor.b * 255), (byte)(blendColor.a * 255));
            vertexList[i] = vertex;
        }
    }
}
