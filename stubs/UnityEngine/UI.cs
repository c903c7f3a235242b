// Stand-in for the Unity engine's UI module (not Unity's code): the mesh a UI graphic hands to its mesh
// effects, kept as real lists of vertices and triangle indices.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color color;
        public Vector2 uv0;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount { get { return vertices.Count; } }
        public int currentIndexCount { get { return indices.Count; } }

        public void Clear()
        {
            vertices.Clear();
            indices.Clear();
        }

        public void AddVert(UIVertex v)
        {
            vertices.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            indices.Add(idx0);
            indices.Add(idx1);
            indices.Add(idx2);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = vertices[i];
        }

        /// <summary>One vertex per index: three a triangle.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices)
                stream.Add(vertices[i]);
        }

        public void AddUIVertexStream(List<UIVertex> verts, List<int> idx)
        {
            int start = vertices.Count;
            vertices.AddRange(verts);
            foreach (int i in idx)
                indices.Add(start + i);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            int start = vertices.Count;
            vertices.AddRange(verts);
            for (int i = 0; i < verts.Count; i++)
                indices.Add(start + i);
        }
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    /// <summary>
    /// This Button is empty and derives straight from Behaviour, while Unity's Button is a
    /// Selectable with an onClick event.
    /// </summary>
    public class Button : Behaviour { }
}
