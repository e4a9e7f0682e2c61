/*
 * Draws one entry of the building list from a table row. It locks the entry when the row's unlock
 * level is above the account level, and hides any material slot that is locked or has a zero index
 * or count. The buy button passes the entry to the EventTabBG callback set by its owner.
 */
using UnityEngine;
using System;

/// <summary>
/// Ensures that SetScrollView's GetComponent call always finds a drag component.
/// </summary>
[RequireComponent(typeof(UIDragScrollView))]
public class UIBuildListItem : MonoBehaviour
{
    public UILabel txtName;
    public UILabel txtComment;
    public UISprite spIcon;

    [Serializable]
    public class UIMaterialInfo
    {
        public GameObject goMain;
        public UISprite spIcon;
        public UILabel txtCount;
    }

    public UIMaterialInfo uiMat1;
    public UIMaterialInfo uiMat2;
    public UIMaterialInfo uiMat3;

    public GameObject goDisable;
    public UILabel txtLock;

    public UIButton btnBuy;

    public Data_BuildRow mRow;
    /// <summary>
    /// Called with this entry when the buy button is clicked. If no callback is assigned, the click
    /// does nothing.
    /// </summary>
    public Action<UIBuildListItem> EventTabBG;

	// Use this for initialization
	public void Start ()
    {
        NGUIExtensions.SetEventOnClick(btnBuy, delegate (GameObject go) { 
            if (EventTabBG != null) EventTabBG(this);
        });
	}

    public void SetScrollView(UIScrollView view)
    {
        GetComponent<UIDragScrollView>().scrollView = view;
    }
    public void SetData(Data_BuildRow row)
    {
        mRow = row;
        // Locked when the required level is above the account's current level. For example, 10
        // against an account level of 8 locks the entry.
        bool _islock = mRow.m_UnlockLevel > GameManager.ACCOUNT.accountLevel;


        txtName.text = STR.To("BUILD_NAME_", mRow.m_Type);
        txtComment.text = STR.To("BUILD_COMMENT_", mRow.m_Type);

        txtLock.text = STR.SYS_BUILD_LIST_ITEM_LOCK.Replace("[#LEVEL]", mRow.m_UnlockLevel.ToString());

        NGUIExtensions.SetActive(btnBuy, !_islock);
        goDisable.SetActive(_islock);
        spIcon.spriteName = mRow.m_Icon;

        // Each material slot shows only when the entry is unlocked and both the item index and the
        // count are nonzero.
        if (_islock || mRow.m_MatIndex1 == 0 || mRow.m_MatCount1 == 0)
        {
            uiMat1.goMain.SetActive(false);
        }
        else
        {
            uiMat1.goMain.SetActive(true);
            uiMat1.spIcon.spriteName = GameManager.ItemToSpriteName(mRow.m_MatIndex1);
            uiMat1.txtCount.text = mRow.m_MatCount1.ToString();
        }
        if (_islock || mRow.m_MatIndex2 == 0 || mRow.m_MatCount2 == 0)
        {
            uiMat2.goMain.SetActive(false);
        } else
        {
            uiMat2.goMain.SetActive(true);
            uiMat2.spIcon.spriteName = GameManager.ItemToSpriteName(mRow.m_MatIndex2);
            uiMat2.txtCount.text = mRow.m_MatCount2.ToString();
        }
        if (_islock || mRow.m_MatIndex3 == 0 || mRow.m_MatCount3 == 0)
        {
            uiMat3.goMain.SetActive(false);
        } else
        {
            uiMat3.goMain.SetActive(true);
            uiMat3.spIcon.spriteName = GameManager.ItemToSpriteName(mRow.m_MatIndex3);
            uiMat3.txtCount.text = mRow.m_MatCount3.ToString();
        }
    }
}
