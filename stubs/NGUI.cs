// Replacement for NGUI, not NGUI's code: the widgets, the sprite animation, the alpha tween and
// the button message that the game uses, written from how the game calls them.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int depth;
	public Color color = new Color(1f, 1f, 1f, 1f);

	public float alpha
	{
		get => color.a;
		set => color.a = value;
	}

	internal virtual string Describe() => "alpha=" + alpha.ToString("0.00");
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;

	internal override string Describe() => "sprite=" + spriteName + " fill=" + fillAmount.ToString("0.00") + " " + base.Describe();
}

public class UILabel : UIWidget
{
	public string text = "";

	internal override string Describe() => "label=\"" + text + "\" " + base.Describe();
}

// Steps the sprite on the same object through namePrefix0 .. namePrefix(frames-1).
public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";
	public int frames = 1;
	public int framesPerSecond = 10;
	public bool loop;
	float elapsed;
	bool playing;

	public void Play() => playing = true;

	public void ResetToBeginning()
	{
		elapsed = 0f;
		GetComponent<UISprite>().spriteName = namePrefix + 0;
	}

	void Update()
	{
		if (!playing) return;
		elapsed += Time.deltaTime;
		int frame = (int)(elapsed * framesPerSecond);
		if (frame >= frames)
		{
			if (loop) frame %= frames;
			else { frame = frames - 1; playing = false; }
		}
		GetComponent<UISprite>().spriteName = namePrefix + frame;
	}
}

// Fades the widget's alpha from 'from' to 'to' over 'duration' each time it is enabled.
public class TweenAlpha : MonoBehaviour
{
	public float from;
	public float to = 1f;
	public float duration = 1f;
	float elapsed;

	void OnEnable() => elapsed = 0f;

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0f && elapsed < duration ? elapsed / duration : 1f;
		GetComponent<UIWidget>().alpha = from + (to - from) * t;
		if (t >= 1f) enabled = false;
	}
}

// Routes a click to functionName on target (this object when none is set), passing this object.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick() => (target != null ? target : gameObject).SendMessage(functionName, gameObject);
}
