/*
 * Recolors a UI graphic's mesh as a vertical gradient. ModifyMesh copies the vertices out as a
 * triangle stream. ApplyGradient finds the lowest and highest y among them and blends each vertex
 * color from bottomColor to topColor by its relative height. The mesh is then rebuilt from the
 * recolored stream.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 渐变效果。
/// </summary>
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

        int count = vertexList.Count;
        ApplyGradient(vertexList, 0, count);

        // The helper is emptied first so the recolored stream replaces the original geometry
        // instead of being added to it.
        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }

    /// <summary>
    /// Height is mapped linearly: with bottomY 0 and topY 100, a vertex at y 25 gets t 0.25, a
    /// quarter of the way from bottomColor to topColor.
    /// </summary>
    private void ApplyGradient(List<UIVertex> vertexList, int start, int end)
    {
        if (end <= start)
        {
            return;
        }

        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;

        for (int i = start; i < end; i++)
        {
            float y = vertexList[i].position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }

        float uiElementHeight = topY - bottomY;

        for (int i = start; i < end; i++)
        {
            UIVertex vertex = vertexList[i];
            // A zero height, with every vertex on one row, falls back to t 0, so each vertex gets
            // bottomColor instead of dividing by zero.
            vertex.color = Color32.Lerp(bottomColor, topColor, uiElementHeight > 0f ? (vertex.position.y - bottomY) / uiElementHeight : 0f);
            vertexList[i] = vertex;
        }
    }
}
