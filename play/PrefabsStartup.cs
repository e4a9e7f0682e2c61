// Prefab contents for the start-up part: the fixed texts of the Korean terms popup, each agreement's label
// under its toggle (the two required ones and the push one).
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterStartup()
	{
		EngineLoop.RegisterPrefab("PopupAccessTerms", go => {
			var terms = go.GetComponent<PopupAccessTerms>();
			terms.txtTitle = Label(go.transform, "txtTitle", "이용약관 동의");
			terms.tgAccess0 = Child<UIToggle>(go.transform, "tgAccess0");
			terms.txtPrivacyPolicyAccess = Label(terms.tgAccess0.transform, "txtPrivacyPolicyAccess", "개인정보 처리방침에 동의합니다. (필수)");
			terms.tgAccess1 = Child<UIToggle>(go.transform, "tgAccess1");
			terms.txtTermsOfServiceAccess = Label(terms.tgAccess1.transform, "txtTermsOfServiceAccess", "이용약관에 동의합니다. (필수)");
			terms.tgAccessPush = Child<UIToggle>(go.transform, "tgAccessPush");
			terms.txtPushAccess = Label(terms.tgAccessPush.transform, "txtPushAccess", "푸시 알림을 받습니다. (선택)");
		});
	}

	static UILabel Label(Transform parent, string name, string text)
	{
		var label = Child<UILabel>(parent, name);
		label.text = text;
		return label;
	}
}
