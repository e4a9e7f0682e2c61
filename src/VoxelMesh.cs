using UnityEngine;

// A voxel block of the stage map; canBullet tells whether bullets and sight pass through it.
public class VoxelMesh : MonoBehaviour
{
	public bool canBullet;
}
