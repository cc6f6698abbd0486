// Stand-in for UnityEngine.UI: the widgets keep the values the scripts set (the host reads them);
// a mesh effect edits the VertexHelper that the host, doing the UI renderer's part, hands it.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        private float fill = 1f;

        /// <summary>Kept between 0 and 1.</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Slider : Behaviour
    {
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public bool IsActive()
        {
            return isActiveAndEnabled;
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    /// <summary>A mesh as vertices and triangles.</summary>
    public class VertexHelper
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();
        private readonly List<int> indices = new List<int>();

        public int currentVertCount { get { return vertices.Count; } }

        public void AddVert(UIVertex v)
        {
            vertices.Add(v);
        }

        public void AddTriangle(int a, int b, int c)
        {
            indices.AddRange(new[] { a, b, c });
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = vertices[i];
        }

        /// <summary>The triangles' vertices, three a triangle.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices)
            {
                stream.Add(vertices[i]);
            }
        }

        public void Clear()
        {
            vertices.Clear();
            indices.Clear();
        }

        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            foreach (UIVertex v in stream)
            {
                indices.Add(vertices.Count);
                vertices.Add(v);
            }
        }
    }
}
