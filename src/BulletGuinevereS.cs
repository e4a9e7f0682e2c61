/*
 * Guinevere's special shot combines the chance stun with bouncing. With S_SHOT_UP_2, the first
 * blocking voxel turns the bullet instead of stopping it, and each unit hit turns it again by a
 * random yaw within bounceRotate degrees.
 */
using UnityEngine;

public class BulletGuinevereS : BaseBullet {

    public float bounceRotate = 45;

    protected override void OnTakeDamage(BaseUnit target, BaseUnit owner)
    {
        base.OnTakeDamage(target, owner);

        if (target.isAlive)
        {
            if (owner.specialPointValue > Random.Range(0, 100))
            {
                target.fsm.OnStun(2.0f);
            }
        }
    }

    protected override void OnHit(BaseUnit owner, BaseUnit target)
    {
        base.OnHit(owner, target);

        if (mData.owner.HaveSp(eSPECIAL_TYPE.S_SHOT_UP_2) && damagedList.Count > 0)
        {
            // With the default of 45, each turn is a random yaw between -45 and 45 degrees.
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
                // The owner is never a valid target, so adding it only marks the bounce as used
                // and takes up one pierce slot. A second wall, or a wall met after any unit hit,
                // goes to the base stop.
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
