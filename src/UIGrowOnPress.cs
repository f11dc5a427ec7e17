/*
 * On Awake, swaps itself for a UIButtonScale: it reuses one already on the object or adds one,
 * copies amount into its pressed scale and duration, and removes this component. This also runs in
 * edit mode.
 */
using UnityEngine;

/// <summary>
/// This script is now obsolete. Attach UIButtonScale instead.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Deprecated/Grow On Press")]
public class UIGrowOnPress : MonoBehaviour
{
	public float duration = 0.25f;
	public Vector3 amount = new Vector3(1.1f, 1.1f, 1.1f);

	void Awake ()
	{
		Debug.LogWarning(GetType() + " is obsolete. Replacing with UIButtonScale instead.");

		UIButtonScale bs = gameObject.GetComponent<UIButtonScale>();
		if (bs == null) bs = gameObject.AddComponent<UIButtonScale>();
		bs.pressed = amount;
		bs.duration = duration;
		DestroyImmediate(this);
	}
}
