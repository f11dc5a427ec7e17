/*
 * Scrolling background that, when enabled, picks one of two materials at random, each with its own
 * vertical scroll direction. It destroys itself when disabled.
 */
using UnityEngine;

public class TiledBG : MonoBehaviour
{
	public Material mat;
	public float direction;

	void OnEnable ()
	{
		if (Application.loadedLevelName == "RBRCutscene")
		{
			gameObject.transform.localScale = new Vector3(100, 100, 100);
			gameObject.transform.position = new Vector3(0, -100, 0.1f);
		}

		if (Random.value < 0.5f)
		{
			mat = Resources.Load("material_bg_1", typeof(Material)) as Material;

			direction = 25;
		}
		else
		{
			mat = Resources.Load("material_bg_2", typeof(Material)) as Material;

			direction = -25;
		}

		gameObject.renderer.material = mat;
	}

	void OnDisable ()
	{
		Destroy(gameObject);
	}

	void FixedUpdate ()
	{
		// The offset grows with time, so at 50 seconds it is (2, 2) or (2, -2) depending on the
		// material picked.
		gameObject.renderer.material.SetTextureOffset("_MainTex", new Vector2(Time.time/25, Time.time/direction));
	}
}
