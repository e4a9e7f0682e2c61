/*
 * Clicking this object's widget closes every building slot's menu through UIBuildInfo.HideAll.
 */
using UnityEngine;

public class UIBuildInfoHideAll : MonoBehaviour {

    // Use this for initialization
    void Start () {
        UIWidget widget = GetComponent<UIWidget>();
        if(null != widget)
            NGUIExtensions.SetEventOnClick(widget, delegate (GameObject go) { UIBuildInfo.HideAll(); });
    }
}
