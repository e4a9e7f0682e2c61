/*
 * Consent popup that PanelTitle shows for the KOR locale. OK stays disabled until both consent
 * toggles are on, rechecked every frame in Update, and pressing it sets ACCESS_TERMS_KOR and hides
 * the popup. The push toggle loads PUSH_ALARM in OnShow and writes it on each click. Start builds
 * the privacy policy and terms-of-service scroll views from text resources, one label per line.
 */
using UnityEngine;

public class PopupAccessTerms : PopupBase {

	public UIButton btnOK;

	public UIToggle tgAccess0;
	public UIToggle tgAccess1;

	public UIToggle tgAccessPush;

	public UILabel txtTitle;

	public UILabel txtPushAccess;

	public UILabel txtPrivacyPolicyAccess;

	public UILabel txtTermsOfServiceAccess;

	public GameObject prefabTextItem;

	public UIScrollView viewPrivacyPolicy;
	public UIScrollView viewTermsOfService;

	public override bool IsKeyClose {get {return false;}}

	// Use this for initialization
	void Start ()
	{
		btnOK.isEnabled = false;

		btnOK.SetEventOnClick((a)=>
		{
			GameManager.ACCESS_TERMS_KOR = true;
			Hide();
		});

		tgAccess0.value = false;
		tgAccess1.value = false;

		tgAccessPush.SetEventOnClick((go)=>
		{
			GameManager.PUSH_ALARM = tgAccessPush.value;
		});
		InitPrivacyPolicy();
		InitTermsOfServeice();
	}

	void Update()
	{
		btnOK.isEnabled = tgAccess0.value && tgAccess1.value;
	}

	protected override void OnShow(IParam param)
	{
		tgAccessPush.value = GameManager.PUSH_ALARM;
	}

	protected override void OnHide()
	{
	}

	void InitPrivacyPolicy()
	{
		string[] txts = LoadText("Text/PRIVACY_POLICY").Split('\n');

		Vector3 v = new Vector3(-190f, 0f, 0f);
		foreach (string str in txts)
		{
			GameObject go = GameObject.Instantiate(prefabTextItem);
			go.transform.parent = viewPrivacyPolicy.transform;
			go.transform.localPosition = v;
			go.GetComponent<UIDragScrollView>().scrollView = viewPrivacyPolicy;

			UILabel txt = go.GetComponent<UILabel>();
			txt.text = str;
			// Each line's label takes its printed height, and the next line starts that far below.
			// Wrapped lines therefore push later ones down, and ResetPosition runs once after all
			// lines are placed.
			txt.height = (int)txt.printedSize.y;
			v.y -= (txt.printedSize.y);
		}

		viewPrivacyPolicy.ResetPosition();
	}

	void InitTermsOfServeice()
	{
		string[] txts = LoadText("Text/TERMS_OF_SERVICE").Split('\n');

		Vector3 v = new Vector3(-190f, 0f, 0f);
		foreach (string str in txts)
		{
			GameObject go = GameObject.Instantiate(prefabTextItem);
			go.transform.parent = viewTermsOfService.transform;
			go.transform.localPosition = v;
			go.GetComponent<UIDragScrollView>().scrollView = viewTermsOfService;

			UILabel txt = go.GetComponent<UILabel>();
			txt.text = str;
			txt.height = (int)txt.printedSize.y;
			v.y -= (txt.printedSize.y);
		}

		viewTermsOfService.ResetPosition();
	}

	string LoadText(string path)
	{
		TextAsset ta = (TextAsset)Resources.Load(path, typeof(TextAsset));
		// A missing resource gives an empty string, which Split turns into one empty line.
		if (null == ta)
			return string.Empty;
		return ta.text;
	}
}
