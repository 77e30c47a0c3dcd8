/*
 * Tints a UI graphic's vertices with a two-color gradient along the vertical or horizontal axis.
 * ModifyMesh finds the vertex extent on that axis, maps each vertex position to 0 to 1, and lerps
 * from EndColor at the low edge to StartColor at the high edge, shifted by Offset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
	public enum Type
	{
		Vertical,
		Horizontal
	}

	[SerializeField]
	public Type GradientType;

	[SerializeField]
	Color32 StartColor = Color.white;
	[SerializeField]
	Color32 EndColor = Color.black;

	[SerializeField, Range(-1.5f, 1.5f)]
	public float Offset = 0f;

	public override void ModifyMesh(VertexHelper helper)
	{
		if (!IsActive() || helper.currentVertCount == 0)
			return;

		List<UIVertex> vertexList = new List<UIVertex>();
		helper.GetUIVertexStream(vertexList);

		int nCount = vertexList.Count;

		switch (GradientType)
		{
		case Type.Vertical:
			{
				// Both bounds start at vertex 0, and the loop scans the remaining vertices for min
				// and max y.
				float bottomY = vertexList[0].position.y;
				float topY = vertexList[0].position.y;
				float y = 0f;

				for (int i = nCount - 1; i >= 1; --i)
				{
					y = vertexList[i].position.y;
					if (y > topY)
					{
						topY = y;
					}
					else if (y < bottomY)
					{
						bottomY = y;
					}
				}

				// Holds the reciprocal of the height so each vertex needs one multiply; y from -50
				// to 50 gives 0.01.
				float uiElementHeight = 1 / (topY - bottomY);

				UIVertex vertex = new UIVertex();

				for (int i = 0; i < helper.currentVertCount; ++i)
				{
					helper.PopulateUIVertex(ref vertex, i);
					// Color32.Lerp clamps t to 0..1. With Offset 0, a vertex at y 0 of a -50..50
					// range gets t 0.5; with Offset 0.5 it gets 0, so EndColor fills the lower
					// half.
					vertex.color = Color32.Lerp(EndColor, StartColor, ((vertex.position.y - bottomY) * uiElementHeight) - Offset);
					helper.SetUIVertex(vertex, i);
				}
				break;
			}

		case Type.Horizontal:
			{
				// Same as vertical but on x: the left edge is EndColor and the right edge is
				// StartColor.
				float bottomX = vertexList[0].position.x;
				float topX = vertexList[0].position.x;
				float x = 0f;

				for (int i = nCount - 1; i >= 1; --i)
				{
					x = vertexList[i].position.x;
					if (x > topX)
					{
						topX = x;
					}
					else if (x < bottomX)
					{
						bottomX = x;
					}
				}

				float uiElementWidth = 1 / (topX - bottomX);

				UIVertex vertex = new UIVertex();

				for (int i = 0; i < helper.currentVertCount; ++i)
				{
					helper.PopulateUIVertex(ref vertex, i);
					vertex.color = Color32.Lerp(EndColor, StartColor, ((vertex.position.x - bottomX) * uiElementWidth) - Offset);
					helper.SetUIVertex(vertex, i);
				}
				break;
			}
		}
	}
}
