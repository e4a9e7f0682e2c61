/*
 * The camera of the camp scene. GarrisonScene moves it with its scroll and maps the camp's build
 * areas and hero onto the UI through it.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CampCamera : MonoBehaviour
{
    public static Camera mainCamera { get; private set; }

    void Awake()
    {
        mainCamera = GetComponent<Camera>();
    }
}
