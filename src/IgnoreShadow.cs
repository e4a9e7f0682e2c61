using UnityEngine;

// Marks an object that the capture camera hides while it bakes the shadows.
public class IgnoreShadow : MonoBehaviour
{
}
