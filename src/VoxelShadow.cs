using UnityEngine;

// Marks a baked voxel shadow that the capture camera hides while it shoots the map.
public class VoxelShadow : MonoBehaviour
{
}
