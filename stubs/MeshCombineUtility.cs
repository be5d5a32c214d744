// Small working replacement for MeshCombineUtility, the outside helper that CombineChildren calls:
// merges mesh instances through their matrices into one new mesh.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
    public struct MeshInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    /// <summary>
    /// One mesh holding every instance's vertices, moved by its matrix, and the triangles of its
    /// chosen sub-mesh. Strips are not made: the triangles are kept as a list.
    /// </summary>
    public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
    {
        var vertices = new List<Vector3>();
        var triangles = new List<int>();
        foreach (MeshInstance instance in combines)
        {
            int offset = vertices.Count;
            foreach (Vector3 v in instance.mesh.vertices)
            {
                vertices.Add(instance.transform.MultiplyPoint(v));
            }
            foreach (int index in instance.mesh.GetTriangles(instance.subMeshIndex))
            {
                triangles.Add(index + offset);
            }
        }
        var mesh = new Mesh { name = "Combined Mesh" };
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        return mesh;
    }
}
