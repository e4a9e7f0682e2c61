/*
 * One hero of the hero list (a playable Data_Cha row): name, face, and while locked the lock with
 * its cash price, or the account level that frees it when it costs nothing. A hero is unlocked when
 * its saved state is UNLOCK or when it is free and the account has reached its level. The selected
 * hero smiles.
 */
using UnityEngine;

public class UICharacterItem : MonoBehaviour
{
	public UIToggle btnToggle;
	public UILabel txtName;
	public UISprite spFace;
	public GameObject goLock;
	public UILabel txtPrice;

	public Data_ChaRow dataRow;
	public Data_Shop_CharacterRow shopRow;
	public bool isUnLock;

	public void SetData(Data_ChaRow row)
	{
		dataRow = row;
		shopRow = TableManager._DATA_SHOP_CHARACTER.GetRow(row.m_UniqueIndex);

		UpdateInfo();
	}

	public void UpdateInfo()
	{
		isUnLock = GameManager.CHARACTER.GetCharacterState(dataRow.m_UniqueIndex) == eCHARACTER_STATE.UNLOCK
			|| (null != shopRow && shopRow.m_CashPrice == 0 && shopRow.m_Level <= GameManager.ACCOUNT.accountLevel);

		txtName.text = STR.To("SYS_CHARACTER_NAME_", dataRow.m_UniqueIndex);
		goLock.SetActive(!isUnLock);
		if (null != shopRow)
			txtPrice.text = (shopRow.m_CashPrice > 0) ? shopRow.m_CashPrice.ToString("N0") : "LV" + shopRow.m_Level;
	}

	public void Select(bool tf)
	{
		spFace.spriteName = dataRow.m_Face.To(tf ? UIFace.eFACE.HAPPY : UIFace.eFACE.NORMAL);
	}
}
