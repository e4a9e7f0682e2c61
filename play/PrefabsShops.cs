// Prefab contents of the shops (weapon and armour shop and its list item, colosseum medal shop, cash shop, paid popup):
// the medal shop's slots, and the groups that the code shows and hides holding the objects placed in them, so hiding a
// group hides them.
using UnityEngine;

public static partial class Scenes
{
	const int MEDAL_SHOP_SLOTS = 6;

	static partial void RegisterShops()
	{
		EngineLoop.RegisterPrefab("PopupWeaponShop", go => {
			var shop = go.GetComponent<PopupWeaponShop>();
			Nest(shop, "goSelectOn", "iconSelect", "txtSelectStat", "txtSelectRank", "txtSelectRankName", "txtSelectRankValue", "txtPrice", "spIconPrice", "spCharacterIcon", "txtCharacterName");
			Nest(shop, "goSelectOff", "txtSelectItem");
			Nest(shop, "goEquipOn", "iconEquip", "txtEquipStat", "txtEquipRank", "txtEquipRankName", "txtEquipRankValue");
			Nest(shop, "goEquipOff", "txtEquipEmpty");
			Nest(shop, "btnRefresh", "txtRefreshPrice", "txtCashRefresh");
			Nest(shop, "btnRefresh_Free", "txtFreeRefresh");
			shop.prefabItem = (GameObject)Resources.Load("Prefabs/UI/UIWeaponListItem");
		});
		EngineLoop.RegisterPrefab("UIWeaponListItem", go => {
			var item = go.GetComponent<UIWeaponListItem>();
			Nest(item, "goProduct", "txtPrice", "spIconPrice");
			Nest(item, "goItemIcon", "spIcon");
			Nest(item, "goMyItem", "spCharacterIcon");
		});
		EngineLoop.RegisterPrefab("PopupColosseumShop", go => {
			var shop = go.GetComponent<PopupColosseumShop>();
			Nest(shop, "btnRefresh", "txtRefreshPrice", "txtCashRefresh");
			Nest(shop, "btnRefresh_Free", "txtFreeRefresh");
			for (int i = 0; i < MEDAL_SHOP_SLOTS; ++i)
			{
				var item = Child<UIMedalListItem>(go.transform, "UIMedalListItem" + i.ToString("d2"));
				Nest(item, "goProduct", "txtItemName", "txtPrice", "spIcon");
				shop.mItemList.Add(item);
			}
		});
		EngineLoop.RegisterPrefab("PopupCashShop", go => {
			Nest(go.GetComponent<PopupCashShop>(), "goNotice", "txtClearAds");
		});
		EngineLoop.RegisterPrefab("PopupPaid", go => {
			var paid = go.GetComponent<PopupPaid>();
			Nest(paid, "goHaveReturn", "txtReturnMessage", "txtPrice");
			Nest(paid, "goNotReturn", "txtNotReturnMessage");
		});
	}
}
