/*
 * Sizes the attached UITexture once at start to a fraction of the screen, measured in the UI
 * camera's world units.
 */
using System;
using UnityEngine;

public class UITextureFullScreen : MonoBehaviour
{
    protected UITexture  mTexture;

    [Range(0.0f, 1.0f)]
    public float                wRatio = 1;
    [Range(0.0f, 1.0f)]
    public float                hRatio = 1;

    void Awake()
    {
        mTexture = GetComponent<UITexture>();
    }

    void Start()
    {
        if (mTexture)
        {
            // The top-right screen corner is turned into world coordinates. Doubling treats them
            // as half-extents from a centered origin, so pos.x 640 with wRatio 0.5 gives a width
            // of 640.
            var pos = UICamera.currentCamera.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
            mTexture.width = Mathf.RoundToInt(pos.x * wRatio * 2);
            mTexture.height = Mathf.RoundToInt(pos.y * hRatio * 2);
        }
    }
}
