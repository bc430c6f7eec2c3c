// Stand-in for the NGUI widget kit: each widget keeps the state the game sets on it (text,
// spriteName, color, value, fillAmount, width/height with NGUI's default 100, isEnabled, toggles)
// and draws nothing. Tweens keep their settings and do not animate.
using UnityEngine;

public class UIAtlas : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UI2DSpriteAnimation : MonoBehaviour
{
	public Sprite[] frames;
	public int framesPerSecond = 30;
	public bool isPlaying { get; private set; }
	public void Play() { isPlaying = true; }
	public void Pause() { isPlaying = false; }
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class UIDragScrollView : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool repositionNow;
}

public class UITable : MonoBehaviour
{
	public int columns;
	public bool repositionNow;
}

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
	/// <summary>
	/// Always 100 by 100 in this stub; NGUI returns the size of the panel's clipping region, or the
	/// screen's.
	/// </summary>
	public Vector2 GetViewSize() { return new Vector2(100f, 100f); }
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { transform.localPosition = Vector3.zero; }
	/// <summary>
	/// NGUI also moves the panel's clipOffset back by the same amount; this stub leaves clipOffset
	/// as it was.
	/// </summary>
	public void MoveRelative(Vector3 relative) { transform.localPosition += relative; }
}

public class UIProgressBar : UIWidget
{
	public float value;
}

public class UISlider : UIProgressBar { }

public class UIToggle : UIWidget
{
	public int group;
	public bool value;
	public void Set(bool state) { value = state; }
}

public class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public Style style = Style.Once;
	public float duration = 1f;
	public void PlayForward() { enabled = true; }
	public void ResetToBeginning() { }
}

public class TweenAlpha : UITweener { public float from = 1f, to = 1f; }
public class TweenPosition : UITweener { public Vector3 from, to; }
public class TweenRotation : UITweener { public Vector3 from, to; }
public class TweenScale : UITweener { public Vector3 from = Vector3.one, to = Vector3.one; }

public static class NGUITools
{
	/// <summary>The scene's one camera draws every layer here.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		Camera cam = Object.FindObjectOfType<Camera>();
		// Any camera here, or a new one, whatever the layer; NGUI returns only a camera whose
		// culling mask holds the layer, else null.
		return cam != null ? cam : new GameObject("Camera").AddComponent<Camera>();
	}
}
