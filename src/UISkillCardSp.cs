/*
 * Displays a skill card with a back face and a front face, filled from a Data_Cha_SpLevelRow. The
 * faces are moved with NGUI position and alpha tweens. Clicking spSelect raises _EventTabSelect
 * with this card. ResetAnimation slides both faces in and fades the front out. Selection and
 * SelectionAnimation lift the faces or return them. Show hides the back, fades the front in and
 * plays the turn effect.
 */
using UnityEngine;

public class UISkillCardSp : MonoBehaviour {
    public GameObject goBack;
    public GameObject goFront;
    public UILabel txtName;
    public UILabel txtComment2;
    public UISprite spIcon;
    public UISprite spSelect;
    public GameObject prefabTurnEffect;

    public System.Action<UISkillCardSp> _EventTabSelect;

    private void Start() 
    { 
        // The handler checks for null on each click, so _EventTabSelect can be assigned after
        // Start.
        spSelect.SetEventOnClick(go =>
        {
            if (null != _EventTabSelect)
                _EventTabSelect(this);

        });
    }
    public Data_Cha_SpLevelRow mRow;
    public void SetData(Data_Cha_SpLevelRow row)
    {
        mRow = row;

        // Both faces are switched on here; which one is visible is then left to the tweens and
        // Show.
        goBack.SetActive(true);
        goFront.SetActive(true);
        txtName.text = STR.To(row.m_Name);
        txtComment2.text = STR.To(row.m_Comment2);
        spIcon.spriteName = row.m_Icon;
    }

    public void ResetAnimation(float delay = 1)
    {
        // Snapping to the world origin first makes the slide always start from the same place,
        // because from is also set to zero below. The tween's destination is the card's current
        // world position.
        goBack.transform.position = Vector3.zero;
        var t1 = TweenPosition.Begin(goBack, 0.3f, transform.position, true);
        t1.from = Vector3.zero;
        t1.delay = delay;

        goFront.transform.position = Vector3.zero;
        var t2 = TweenPosition.Begin(goFront, 0.3f, transform.position, true);
        t2.from = Vector3.zero;
        t2.delay = delay;

        // This fade is not delayed, so the front becomes transparent while the delayed slide
        // waits. Only the back face is seen arriving.
        TweenAlpha.Begin(goFront, 0.1f, 0);
    }

    public void SelectionAnimation(bool tf)
    {
        if (tf)
        {
            // The spawned effect is tweened along with the faces but is never destroyed here.
            var effect = GameObject.Instantiate(prefabTurnEffect, goFront.transform.position, Quaternion.identity) as GameObject;

            // With worldSpace true, all three objects move to world point (0,-40,0) after a 0.3
            // second delay, starting from wherever they are.
            var t1 = TweenPosition.Begin(goBack, 0.3f, new Vector3(0,-40,0), true);
            t1.delay = 0.3f;

            var t2 = TweenPosition.Begin(goFront, 0.3f, new Vector3(0, -40, 0), true);
            t2.delay = 0.3f;

            var t3 = TweenPosition.Begin(effect, 0.3f, new Vector3(0, -40, 0), true);
            t3.delay = 0.3f;
        }
        else
        {
            // Local position is reset and the tween runs in local space, so the faces slide up 800
            // units from the card's origin with no delay.
            goBack.transform.localPosition = Vector3.zero;
            var t1 = TweenPosition.Begin(goBack, 0.3f, new Vector3(0,800,0), false);
            t1.from = Vector3.zero;
            t1.delay = 0;

            goFront.transform.localPosition = Vector3.zero;
            var t2 = TweenPosition.Begin(goFront, 0.3f, new Vector3(0, 800, 0), false);
            t2.from = Vector3.zero;
            t2.delay = 0;
        }
    }

    public void Selection(bool tf)
    {
        if (tf)
        {
            // The target is 30 units above the card in world space, and the effect spawns at the
            // card itself.
            var pos = transform.position + new Vector3(0, 30, 0);
            var effect = GameObject.Instantiate(prefabTurnEffect,transform.position , Quaternion.identity) as GameObject;
            
            var t1 = TweenPosition.Begin(goBack, 0.1f, pos, true);
            t1.delay = 0.1f;

            var t2 = TweenPosition.Begin(goFront, 0.1f, pos, true);
            t2.delay = 0.1f;

            var t3 = TweenPosition.Begin(effect, 0.1f, pos, true);
            t3.delay = 0.1f;
        }
        else
        {
            // Both the start and the end of this tween are local zero, so the faces come back to
            // and stay at the card's origin.
            goBack.transform.localPosition = Vector3.zero;
            var t1 = TweenPosition.Begin(goBack, 0.1f, new Vector3(0, 0, 0), false);
            t1.from = Vector3.zero;
            t1.delay = 0;

            goFront.transform.localPosition = Vector3.zero;
            var t2 = TweenPosition.Begin(goFront, 0.1f, new Vector3(0, 0, 0), false);
            t2.from = Vector3.zero;
            t2.delay = 0;
        }
    }

    public void Show()
    {
        goBack.SetActive(false);
        goFront.SetActive(true);
        // The front fades back to full alpha, undoing the fade to 0 made in ResetAnimation.
        TweenAlpha.Begin(goFront, 0.1f, 1);
        MonoBehaviourSingleton<EffectManager>.instance.PlayEffect(prefabTurnEffect, transform.position);
    }
}
