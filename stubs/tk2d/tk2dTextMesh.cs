// Stand-in for 2D Toolkit's text mesh: text and colour, shown once committed (or at the next frame, as the mesh is rebuilt).
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	string pending = "";
	public Color color = Color.white;

	public string text
	{
		get { return pending; }
		set { pending = value; dirty = true; }
	}

	bool dirty;
	// The text on screen.
	public string shownText { get; private set; } = "";

	public void Commit()
	{
		shownText = pending;
		dirty = false;
	}

	void Update() { if (dirty) Commit(); }
}
