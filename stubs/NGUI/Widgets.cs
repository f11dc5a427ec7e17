// Stand-in for NGUI's widgets and helpers (UIButtonScale, UICheckbox, NGUITools) as the scripts use them.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;
	Vector3 normal;
	bool hovered;

	void Start() { normal = transform.localScale; }

	void OnHover(bool isOver) { hovered = isOver; ScaleTo(isOver ? hover : Vector3.one); }
	void OnPress(bool isPressed) { ScaleTo(isPressed ? pressed : hovered ? hover : Vector3.one); }

	void ScaleTo(Vector3 factor)
	{
		TweenScale tween = gameObject.GetComponent<TweenScale>();
		if (tween == null) tween = gameObject.AddComponent<TweenScale>();
		tween.from = transform.localScale;
		tween.to = Vector3.Scale(normal, factor);
		Tweener.Begin<TweenScale>(gameObject, duration);
	}
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
	// The receiver of the state change (this object when unset) and its message.
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	public void Set(bool state)
	{
		isChecked = state;
		GameObject target = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName)) target.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
	}

	void OnClick() { Set(!isChecked); }
}

public static class NGUITools
{
	// The object's path from its root, for log lines.
	public static string GetHierarchy(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
		return path;
	}
}
