/*
 * A component whose Start does nothing, so it has no runtime behaviour.
 */
using UnityEngine;

public class StageMain : MonoBehaviour
{
    void Start()
    {

    }
}
