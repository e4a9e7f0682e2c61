/*
 * Bouncing shot. With S_SHOT_UP_2, the first blocking voxel met before any unit hit turns the
 * bullet by a random yaw instead of stopping it, and each unit hit turns it again.
 */
using UnityEngine;

public class BulletRicochet : BaseBullet {

    public float bounceRotate = 45;
    
    protected override void OnHit(BaseUnit owner, BaseUnit target)
    {
        base.OnHit(owner, target);

        if (mData.owner.HaveSp(eSPECIAL_TYPE.S_SHOT_UP_2) && damagedList.Count > 0)
        {
            this.cachedTransform.Rotate(0, Random.Range(-bounceRotate, bounceRotate), 0);
        }
    }

    protected override void CheckObject(Collider other)
    {
        VoxelMesh voxelMesh = other.GetComponent<VoxelMesh>();
        if (null == voxelMesh)
        {
            return;
        }

        if (!voxelMesh.canBullet)
        {
            if (mData.owner.HaveSp(eSPECIAL_TYPE.S_SHOT_UP_2) && damagedList.Count == 0)
            {
                // CheckTarget already excludes the owner, so storing it only records that the wall
                // bounce is spent; it also uses up one pierce slot.
                damagedList.Add(mData.owner);
                ShowEffect(trEffectPoint);

                this.cachedTransform.Rotate(0, Random.Range(-bounceRotate, bounceRotate), 0);
            }
            else
            {
                base.CheckObject(other);
            }
        }
    }
}
