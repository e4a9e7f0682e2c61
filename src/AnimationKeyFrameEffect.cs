/*
 * Spawns the effect prefab at efPoint's position with no rotation and destroys that copy after
 * lifeTime seconds.
 */
using System;
using UnityEngine;

public class AnimationKeyFrameEffect : MonoBehaviour
{
    public GameObject prefabEffect;
    public float lifeTime = 0.0f;
    public Transform efPoint;
    public void PlayEffect()
    {
        var e = UnityEngine.Object.Instantiate(prefabEffect, efPoint.position, Quaternion.identity);
        UnityEngine.Object.Destroy(e, lifeTime);
        return;
    }
}
