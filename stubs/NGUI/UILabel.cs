// Stand-in for NGUI: UILabel. Nothing is drawn; the label keeps its text and works out a printed size from it.
using UnityEngine;

public class UILabel : UIWidget
{
	const int FontSize = 16;

	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; MarkAsChanged(); } }

	// Each character half the font size wide; lines wider than the widget wrap.
	public Vector2 printedSize
	{
		get
		{
			float widest = 0f;
			int lines = 0;
			foreach (string line in mText.Split('\n'))
			{
				float w = line.Length * FontSize * 0.5f;
				lines += Mathf.Max(1, Mathf.CeilToInt(w / mWidth));
				widest = Mathf.Max(widest, Mathf.Min(w, mWidth));
			}
			return new Vector2(widest, lines * FontSize);
		}
	}
}
