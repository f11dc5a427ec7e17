/*
 * On click, sends a configured integer through SendMessage to a named method on the target, or on
 * this object when target is unset. It can also send to every descendant. Receivers are optional,
 * so objects without the method are skipped; Start only logs a deprecation warning.
 */
using UnityEngine;

/// <summary>
/// This script is obsolete. UIButtonMessage can now be configured with an argument.
/// </summary>

public abstract class UISend : MonoBehaviour
{
	public GameObject target;
	public bool includeChildren = false;

	protected void Send (string funcName, int state)
	{
		GameObject go = (target != null) ? target : gameObject;

		if (includeChildren)
		{
			// GetComponentsInChildren includes go itself, so the root also receives the message,
			// along with each active descendant.
			Transform[] transforms = go.GetComponentsInChildren<Transform>();
			foreach (Transform t in transforms) t.gameObject.SendMessage(funcName, state, SendMessageOptions.DontRequireReceiver);
		}
		else go.SendMessage(funcName, state, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Shorthand that sends the state to a method named OnState.
	/// </summary>
	protected void Send (int state) { Send("OnState", state); }
}

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Deprecated/Send Int Message (On Click)")]
public class UISendIntMessageOnClick : UISend
{
	public int valueToSend;
	public string functionName = "OnSendMessage";
	void Start () { Debug.LogWarning(NGUITools.GetHierarchy(gameObject) + " uses a deprecated script: " + GetType() + "\nConsider using UIButtonMessage or UIButtonTween instead.", this); }
	void OnClick () { Send(functionName, valueToSend); }
}
