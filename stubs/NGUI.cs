// Stand-in for the NGUI widgets the screens use: sprites, labels, sliders, buttons and the typewriter.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	float mFill = 1f;
	/// <summary>Clamped to 0..1, as NGUI clamps it.</summary>
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color gradientTop = Color.white;
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIButton : MonoBehaviour { }

/// <summary>Reveals its label's text a few characters a second.</summary>
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	string mFullText;
	float mShown;

	void Start ()
	{
		if (mFullText == null)
			ResetToBeginning();
	}
	void Update ()
	{
		UILabel label = GetComponent<UILabel>();
		if (mShown >= mFullText.Length)
			return;
		mShown += charsPerSecond * Time.deltaTime;
		label.text = mFullText.Substring(0, Mathf.FloorToInt(Mathf.Clamp(mShown, 0, mFullText.Length)));
	}
	public void ResetToBeginning ()
	{
		if (mFullText == null)
			mFullText = GetComponent<UILabel>().text;
		mShown = 0;
		GetComponent<UILabel>().text = "";
	}
	public void Finish ()
	{
		if (mFullText == null)
			return;
		mShown = mFullText.Length;
		GetComponent<UILabel>().text = mFullText;
	}
}
