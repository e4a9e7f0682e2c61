/*
 * Sorts raycast hits by how far each hit's transform lies from a fixed point, nearest first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Transform comparer.
/// </summary>
public class TransformComparer : IComparer<RaycastHit>
{
    private Vector3 mPosition;

    public TransformComparer(Vector3 pos)
    {
        mPosition = pos;
    }
    
    public int Compare(RaycastHit a, RaycastHit b)
    {
        if (!a.transform || !b.transform) {
            // Hits without a transform compare greater, so they sort last.
            return (!a.transform).CompareTo(!b.transform);
        }
        
        float dista = Vector3.Distance(mPosition, a.transform.position);
        float distb = Vector3.Distance(mPosition, b.transform.position);

        return dista.CompareTo(distb);
    }
}
