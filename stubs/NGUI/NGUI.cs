// Stand-in for the NGUI widgets, the typewriter, ActiveAnimation and NGUITools, as src/ calls them.
using UnityEngine;

namespace AnimationOrTween {
	public enum Direction { Reverse, Forward }
	public enum EnableCondition { EnableThenPlay }
	public enum DisableCondition { DisableAfterReverse, DoNotDisable }
}

public class UIWidget : MonoBehaviour {
	public Color color = new Color(1, 1, 1);
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UISprite : UIWidget {}

public class UILabel : UIWidget {
	public string text = "";
}

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
}

public class UIInput : MonoBehaviour {
	public string value = "";
}

public class UIToggle : MonoBehaviour {
	public bool value;
}

/// <summary>
/// Types its label's text out at charsPerSecond, starting again from nothing at ResetToBeginning.
/// </summary>
public class TypewriterEffect : MonoBehaviour {
	public int charsPerSecond = 20;
	string fullText = "";
	float typed;

	public bool isActive { get { return typed < fullText.Length; } }

	public void ResetToBeginning () {
		UILabel label = GetComponent<UILabel>();
		fullText = label.text;
		label.text = "";
		typed = 0;
	}

	void Update () {
		if (isActive) {
			typed = System.Math.Min(typed + Time.deltaTime * charsPerSecond, fullText.Length);
			GetComponent<UILabel>().text = fullText.Substring(0, (int)typed);
		}
	}
}

/// <summary>
/// Plays a clip on an Animation; the clip ends one frame later, when callWhenFinished is sent to eventReceiver.
/// </summary>
public class ActiveAnimation : MonoBehaviour {
	public GameObject eventReceiver;
	public string callWhenFinished;
	internal AnimationOrTween.Direction direction;
	AnimationOrTween.DisableCondition disableCondition;
	float playedAt = -1;

	/// <summary>
	/// This stub ignores clipName and enableBeforePlay and always finishes one frame later; NGUI
	/// plays the named clip and finishes when that clip ends.
	/// </summary>
	public static ActiveAnimation Play (Animation anim, string clipName, AnimationOrTween.Direction playDirection, AnimationOrTween.EnableCondition enableBeforePlay, AnimationOrTween.DisableCondition disableCondition) {
		anim.gameObject.active = true;
		ActiveAnimation a = anim.GetComponent<ActiveAnimation>() ?? anim.gameObject.AddComponent<ActiveAnimation>();
		a.eventReceiver = null;
		a.callWhenFinished = null;
		a.direction = playDirection;
		a.disableCondition = disableCondition;
		a.playedAt = Time.time;
		return a;
	}

	void Update () {
		if (playedAt < 0 || Time.time <= playedAt) return;
		playedAt = -1;
		if (direction == AnimationOrTween.Direction.Reverse && disableCondition == AnimationOrTween.DisableCondition.DisableAfterReverse) gameObject.active = false;
		if (eventReceiver != null) eventReceiver.SendMessage(callWhenFinished);
	}
}

public static class NGUITools {
	/// <summary>
	/// NGUI's AddChild also resets the child's local position, rotation and scale; this stub keeps
	/// the values copied from the prefab.
	/// </summary>
	public static GameObject AddChild (GameObject parent, GameObject prefab) {
		GameObject g = (GameObject)Object.Instantiate(prefab);
		g.transform.parent = parent.transform;
		return g;
	}
}
