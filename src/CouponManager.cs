/// <summary>
/// Coupon codes (Data_Coupon): a good code gives its item once, and is remembered in the saved values under
/// COUPON_USED_<code>; an empty, unknown or used code is refused with a message.
/// </summary>
public static class CouponManager
{
	public static void UseCoupon(string code)
	{
		Data_CouponRow row = string.IsNullOrEmpty(code) ? null : TableManager._DATA_COUPON.GetRow(code);
		if (row == null)
		{
			PopupMessageBox.Show(STR.To("SYS_POPUP_COUPON_INVALID"));
			return;
		}

		string key = "COUPON_USED_" + row.m_UniqueIndex;
		if (EncryptedPlayerPrefs.GetInt(key) == 1)
		{
			PopupMessageBox.Show(STR.To("SYS_POPUP_COUPON_USED"));
			return;
		}

		EncryptedPlayerPrefs.SetInt(key, 1);
		GameManager.AddMaterial(row.m_ItemIndex, row.m_ItemCount);
		PopupMessageBox.Show(STR.To("SYS_POPUP_COUPON_SUCCESS").Replace("[#ITEM]", STR.To("SYS_ITEM_", row.m_ItemIndex)).Replace("[#COUNT]", row.m_ItemCount.ToString()));
	}
}
