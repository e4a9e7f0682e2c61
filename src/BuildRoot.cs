/*
 * The camp's building slots: its BuildArea children, in hierarchy order, are slots 0, 1, 2 ...
 * Create puts under each area the model of the building that GameManager.BUILD holds for that slot
 * (Prefabs/Camp/build/<the build row's icon>), and a slot is built again whenever BUILD reports a
 * change to it, so a constructed, upgraded or destroyed building shows at once.
 */
using UnityEngine;

public class BuildRoot : MonoBehaviour
{
    protected BuildArea[] mAreas;
    protected GameObject[] mModels;

    protected BuildArea[] areas { get { if (null == mAreas) mAreas = GetComponentsInChildren<BuildArea>(); return mAreas; } }

    void OnEnable()
    {
        GameManager.BUILD.EventUpdate += CreateBuild;
    }

    void OnDisable()
    {
        GameManager.BUILD.EventUpdate -= CreateBuild;
    }

    public int GetCount()
    {
        return areas.Length;
    }

    public BuildArea GetArea(int idx)
    {
        if (idx < 0 || idx >= areas.Length)
            return null;
        return areas[idx];
    }

    public void Create()
    {
        for (int i = 0; i < areas.Length; ++i)
            CreateBuild(i);
    }

    void CreateBuild(int idx)
    {
        BuildArea area = GetArea(idx);
        if (null == area)
            return;

        if (null == mModels)
            mModels = new GameObject[areas.Length];
        if (null != mModels[idx])
            Destroy(mModels[idx]);
        mModels[idx] = null;

        eBUILD_STATE state = GameManager.BUILD.GetState(idx);
        if (state != eBUILD_STATE.CONSTRUCT && state != eBUILD_STATE.COMPLETE)
            return;

        Data_BuildRow row = GameManager.BUILD.GetRow(idx);
        if (null == row)
            return;

        var prefab = Resources.Load("Prefabs/Camp/build/" + row.m_Icon);
        if (null == prefab)
            return;

        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.parent = area.transform;
        go.transform.localPosition = Vector3.zero;
        mModels[idx] = go;
    }
}
