/*
 * Lets a developer step the graphics quality down with Ctrl+Minus or up with Ctrl+Equals/Plus
 * while the game runs, and pushes any change to QualitySettings and the global shader LOD. Start
 * records whether play mode was on and the level at that moment, and OnDestroy reuses Update to
 * put that level back.
 */
using UnityEngine;

/// <summary>
/// Adjustint the QualitySettings in the editor while you use the game makes it possible to see the game running on different
/// hardware without actually performing a quality change on the underlying machine.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Examples/Editor Quality Settings")]
public class EditorQualitySettings : MonoBehaviour
{
	bool mRestore = false;
	QualityLevel mStartLevel = QualityLevel.Fantastic;

	public QualityLevel qualityLevel = QualityLevel.Fantastic;

	void Start ()
	{
		mRestore = Application.isPlaying;
		mStartLevel = qualityLevel;
	}

	void OnDestroy ()
	{
		if (mRestore)
		{
			qualityLevel = mStartLevel;
			Update();
		}
	}

	void Update ()
	{
		if (Application.isPlaying)
		{
			if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
			{
				if (Input.GetKeyDown(KeyCode.Minus))
				{
					// The level is clamped to 0..5, the six QualityLevel values, so at the lowest
					// level Ctrl+Minus changes nothing.
					qualityLevel = (QualityLevel)Mathf.Clamp((int)qualityLevel - 1, 0, 5);
				}
				else if (Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.Plus))
				{
					qualityLevel = (QualityLevel)Mathf.Clamp((int)qualityLevel + 1, 0, 5);
				}
			}
		}

		if (qualityLevel != QualitySettings.currentLevel)
		{
			QualitySettings.currentLevel = qualityLevel;
			// Each level adds 100 to the shader LOD cap: level 0 allows 100 and level 5 allows
			// 600.
			Shader.globalMaximumLOD = ((int)qualityLevel + 1) * 100;
		}
	}
}
