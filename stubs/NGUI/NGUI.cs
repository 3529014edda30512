// Stand-in for NGUI (the UI plug-in): the widgets the scripts use. Nothing is drawn; NGUI's event
// system is replaced by GameObject.SendMessage (OnClick, OnPress, OnDrag).
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
	float fill = 1f;
	public string spriteName;

	/// <summary>Kept in 0..1, as NGUI does.</summary>
	public float fillAmount {
		get { return fill; }
		set { fill = Mathf.Clamp01(value); }
	}
}

public class TweenScale : MonoBehaviour { }

public class UIPlaySound : MonoBehaviour { }
