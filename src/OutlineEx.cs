/*
 * Draws a UI outline by stamping four copies of the graphic's mesh, offset diagonally by
 * effectDistance in each sign combination, behind the original. It reuses one list across rebuilds
 * to avoid allocating.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class OutlineEx : Outline
{
    public const int m_ListCapacity = 2048;
    private List<UIVertex> list = new List<UIVertex>(m_ListCapacity);

    public override void ModifyMesh(Mesh mesh)
    {
        if (!this.IsActive())
            return;

        list.Clear();
        using (var vh = new VertexHelper(mesh))
        {
            vh.GetUIVertexStream(list);
        }

        // Four shadow passes plus the original need five times the vertices; for example, 600
        // vertices reserve 3000, so the appends never regrow the list.
        var neededCpacity = list.Count * 5;
        if (list.Capacity < neededCpacity)
            list.Capacity = neededCpacity;

        // Each pass recolours and offsets the range just appended and appends an unshifted copy
        // after it, so the unshifted vertices end up last and are drawn over the four shadows.
        var start = 0;
        var end = list.Count;
        ApplyShadowZeroAlloc(list, effectColor, start, list.Count, effectDistance.x, effectDistance.y);

        start = end;
        end = list.Count;
        ApplyShadowZeroAlloc(list, effectColor, start, list.Count, effectDistance.x, -effectDistance.y);

        start = end;
        end = list.Count;
        ApplyShadowZeroAlloc(list, effectColor, start, list.Count, -effectDistance.x, effectDistance.y);

        start = end;
        end = list.Count;
        ApplyShadowZeroAlloc(list, effectColor, start, list.Count, -effectDistance.x, -effectDistance.y);

        using (var vh2 = new VertexHelper())
        {
            vh2.AddUIVertexTriangleStream(list);

            vh2.FillMesh(mesh);
        }
    }
}
