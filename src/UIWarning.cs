/*
 * Shows a warning panel that restarts its child tweens and loops a sound while active, and can
 * hide itself after a set time. Hide deactivates the object, which also stops its running
 * coroutines.
 */
using UnityEngine;
using System.Collections;


public class UIWarning : MonoBehaviour
{
    public enum eTYPE : int
    {
        BOSS_WARNING,
        APOCALYPSE_1,
        APOCALYPSE_0,
    }

    public UITexture    texIcon;
    public UILabel      txtWarning;
    public string       fxKey;

    private UITweener[] mTweener;

    void Start() 
    {
        if (null != txtWarning)
        {
            txtWarning.text = STR.POPUP_BOSS_WARNING;
        }
    }

    public bool isActive { get { return gameObject.activeInHierarchy; } }
    public void Show(float time = 0)
    {
        gameObject.SetActive(true);

        // 動作開始.
        mTweener = GetComponentsInChildren<UITweener>();
        // Every child tweener is rewound before playing, so calling Show again replays the
        // animation from the start.
        foreach (var tweener in mTweener)
        {
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }

        // This ends any earlier hide timer and FX loop so repeated Show calls do not stack. A time
        // of 0 or less keeps the panel up until Hide is called.
        StopAllCoroutines();

        if (time > 0)
            StartCoroutine(coUpdateHide(time));

        StopCoroutine(coPlayFX());
        StartCoroutine(coPlayFX());
    }

    public void SetIcon(string path)
    {
        if (null != texIcon)
        {
            texIcon.SetTextureByPath("Texture/icon/" + path);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    IEnumerator coUpdateHide(float time)
    {
        yield return new WaitForSeconds(time);
        Hide();
    }

    IEnumerator coPlayFX()
    {
        // Each pass plays the clip and waits its length, then waits one more frame. If no clip
        // comes back, it retries every frame.
        for (; ; )
        {
            var clip = GameManager.PlayFX(fxKey);
            if (null != clip)
            {
                yield return new WaitForSeconds(clip.length);
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
