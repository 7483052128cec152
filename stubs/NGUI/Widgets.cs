// Stand-in for NGUI: the widget and panel components the scripts touch (UIWidget, UILabel, UITexture, UIPanel, SpringPanel, UIScrollView).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int depth;
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	float mFill = 1f;
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
}

public class UIScrollView : MonoBehaviour { }
