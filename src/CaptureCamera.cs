/*
 * Editor-only capture rig. It drops itself below the scene and switches off the VoxelShadow and
 * IgnoreShadow components. Then, on F9 or F10, it moves the plane and saves a screenshot under
 * Texture/Shadow/<scene name> in the project's Assets folder.
 */
using UnityEngine;

public class CaptureCamera : MonoBehaviour
{
    public GameObject plane;

    void Awake()
    {
        // Outside the Windows editor the whole object is deactivated, so Start and Update never
        // run there.
        this.gameObject.SetActive(Application.platform == RuntimePlatform.WindowsEditor);
    }

    void Start()
    {
        Vector3 vPos = transform.position;
        vPos.y = -100f;
        transform.position = vPos;
        
        // FindObjectsOfType only returns active objects, so shadow objects that are already
        // inactive are left untouched.
        VoxelShadow[] voxShadow = FindObjectsOfType<VoxelShadow>();
        foreach (VoxelShadow item in voxShadow)
        {
            item.SetActive(false);
        }
        
        IgnoreShadow[] ignShadow = FindObjectsOfType<IgnoreShadow>();
        foreach (IgnoreShadow item in ignShadow)
        {
            item.SetActive(false);
        }
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.F9))
        {
            plane.transform.localPosition = new Vector3(0f, 0f, 100.1f);

            string szPath = System.IO.Path.Combine(Application.dataPath, "Texture/Shadow/");
            szPath = System.IO.Path.Combine(szPath, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            if (!System.IO.Directory.Exists(szPath))
            {
                System.IO.Directory.CreateDirectory(szPath);
            }
            szPath = System.IO.Path.Combine(szPath, "Screenshot1.png");
            // The superSize argument 8 saves the image at eight times the game view resolution; F9
            // writes Screenshot1.png and F10 writes Screenshot2.png, overwriting earlier files.
            Application.CaptureScreenshot(szPath, 8);
            Debug.Log(szPath);
        }

        if (Input.GetKeyUp(KeyCode.F10))
        {
            plane.transform.localPosition = new Vector3(0f, 0f, 900.1f);

            string szPath = System.IO.Path.Combine(Application.dataPath, "Texture/Shadow/");
            szPath = System.IO.Path.Combine(szPath, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            if (!System.IO.Directory.Exists(szPath))
            {
                System.IO.Directory.CreateDirectory(szPath);
            }
            szPath = System.IO.Path.Combine(szPath, "Screenshot2.png");
            Application.CaptureScreenshot(szPath, 8);
            Debug.Log(szPath);
        }
    }
}
