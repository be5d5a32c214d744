using UnityEngine;
using System.Collections;

// Combine children meshes into one mesh attached to this game object.
[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour
{
    public bool generateTriangleStrips = true;

    /// <summary>
    /// Merges every enabled child mesh into one mesh per shared material. GetComponentsInChildren
    /// also returns this object's own MeshFilter, so its mesh is merged too. With no combinable
    /// meshes, nothing is created.
    /// </summary>
    void Start()
    {
        // Get all meshfilters
        Component[] filters = GetComponentsInChildren(typeof(MeshFilter));

        // Setup matrix
        Matrix4x4 myTransform = transform.worldToLocalMatrix;

        // Hashtable (HashMap) containing index of a "Material" in this hashtable/hashmap
        Hashtable materialToMesh = new Hashtable();

        for (int i = 0;i < filters.Length;i++)
        {
            MeshFilter filter = (MeshFilter)filters[i];
            Renderer curRenderer = filters[i].GetComponent<Renderer>();
            MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance();
            instance.mesh = filter.sharedMesh;
            // If the mesh can be combined...
            if (curRenderer != null && curRenderer.enabled && instance.mesh != null)
            {
                // Maps child vertices into this object's local space, so the merged mesh lines up
                // where the children were, as long as it sits under this transform with an
                // identity local transform.
                instance.transform = myTransform * filter.transform.localToWorldMatrix;

                Material[] materials = curRenderer.sharedMaterials;
                // For all materials...
                for (int m = 0; m < materials.Length;m++)
                {
                    // Extra materials beyond the mesh's submesh count reuse the last submesh. For
                    // example, 3 materials on 2 submeshes sends material 2 to submesh 1.
                    instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);

                    // Find the index of the combiner for this material
                    ArrayList combines = (ArrayList)materialToMesh[materials[m]];
                    // Materials are keyed by reference, so children sharing one material end up in
                    // one combined mesh.
                    if (combines != null)
                    {
                        combines.Add(instance);
                    }
                    else
                    {
                        combines = new ArrayList();
                        combines.Add(instance);
                        materialToMesh.Add(materials[m], combines);
                    }
                }
                // Disable the rendering of the original mesh
                curRenderer.enabled = false;
            }
        }

        // One combined mesh per distinct material.
        foreach (DictionaryEntry de in materialToMesh)
        {
            ArrayList elements = (ArrayList)de.Value;
            MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));

            // We have a maximum of one material, so just attach the mesh to our own game object
            if (materialToMesh.Count == 1)
            {
                // Make sure we have a mesh filter & renderer
                if (GetComponent(typeof(MeshFilter)) == null)
                    gameObject.AddComponent(typeof(MeshFilter));
                if (!GetComponent("MeshRenderer"))
                    gameObject.AddComponent<MeshRenderer>();

                MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
                // With a single material, the result replaces this object's own mesh. Its renderer
                // may have been disabled in the loop above, hence the re-enable below.
                filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
                GetComponent<Renderer>().material = (Material)de.Key;
                GetComponent<Renderer>().enabled = true;
            }
            else
            {
                // Create a new game object
                GameObject go = new GameObject("Combined mesh");
                // Identity local transform keeps vertices, already expressed in this object's
                // space, from being transformed twice.
                go.transform.parent = transform;
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localPosition = Vector3.zero;
                go.AddComponent(typeof(MeshFilter));
                go.AddComponent<MeshRenderer>();
                go.GetComponent<Renderer>().material = (Material)de.Key;
                MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
                filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
            }
        }
    }
}
