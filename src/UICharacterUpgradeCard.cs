/*
 * One card of the point-upgrade pick (a Data_Cha_PointUpgradeRow): the upgrade's name, its level
 * (the times it was raised) and the value it gives now and after one more raise. A tap passes this
 * card to EventTabUpgrade; the popup plays goEffect and the two effect tweens on the picked card.
 */
using UnityEngine;
using System;

public class UICharacterUpgradeCard : MonoBehaviour
{
	public UIButton btnBG;
	public UILabel txtName;
	public UILabel txtLevel;
	public UILabel txtValue;

	public GameObject goEffect;
	public TweenAlpha twCardEffectAlpha;
	public TweenScale twCardEffectScale;

	public Data_Cha_PointUpgradeRow dataRow;

	public Action<UICharacterUpgradeCard> EventTabUpgrade;

	void Start()
	{
		btnBG.SetEventOnClick((go) => { if (null != EventTabUpgrade) EventTabUpgrade(this); });
	}

	public void SetData(Data_Cha_PointUpgradeRow row)
	{
		dataRow = row;

		int level = UICharacterUpgradeListItem.Show(row, txtName, txtLevel, txtValue);
		txtValue.text += " > +" + (row.m_Upvalue * (level + 1));

		goEffect.SetActive(false);
	}
}
