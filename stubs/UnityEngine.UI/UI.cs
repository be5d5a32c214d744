// Stand-in for the engine's UI package (UnityEngine.UI): the widgets the game's scripts set, and
// the mesh-effect path that OutlineEx overrides. Nothing is drawn; the example host prints texts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
    }

    public class Selectable : Behaviour
    {
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        public float value = 1f;
    }

    public class InputField : Selectable
    {
        public enum CharacterValidation
        {
            None,
            Integer,
        }

        public string text = "";
        public CharacterValidation characterValidation;
        public TouchScreenKeyboardType keyboardType;
    }

    public class Shadow : Behaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance = new Vector2(1, -1);

        public bool IsActive()
        {
            return isActiveAndEnabled;
        }

        /// <summary>Appends a copy of verts[start..end), moved by (x, y) and given the colour.</summary>
        protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                UIVertex v = verts[i];
                v.position = v.position + new Vector3(x, y, 0);
                v.color = color;
                verts.Add(v);
            }
        }

        /// <summary>Called with a graphic's mesh when it is rebuilt.</summary>
        public virtual void ModifyMesh(Mesh mesh)
        {
        }
    }

    public class Outline : Shadow
    {
    }

    /// <summary>Builds a mesh from UI vertices: a triangle stream in, vertices and indices out.</summary>
    public class VertexHelper : IDisposable
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();
        private readonly List<int> indices = new List<int>();

        public VertexHelper()
        {
        }

        public VertexHelper(Mesh mesh)
        {
            for (int i = 0; i < mesh.vertices.Length; i++)
            {
                vertices.Add(new UIVertex { position = mesh.vertices[i], color = i < mesh.colors.Length ? mesh.colors[i] : new Color(1, 1, 1) });
            }
            indices.AddRange(mesh.triangles);
        }

        /// <summary>One vertex per triangle corner.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(indices.Select(i => vertices[i]));
        }

        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            foreach (UIVertex v in stream)
            {
                indices.Add(vertices.Count);
                vertices.Add(v);
            }
        }

        public void FillMesh(Mesh mesh)
        {
            mesh.vertices = vertices.Select(v => v.position).ToArray();
            mesh.colors = vertices.Select(v => (Color)v.color).ToArray();
            mesh.triangles = indices.ToArray();
        }

        public void Dispose()
        {
        }
    }
}
