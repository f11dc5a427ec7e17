/*
 * Runs small scripts that need only the engine through the simulated host. Each test builds a
 * scene with Build or Engine.Build, sets input through the Input setters, moves time with
 * Engine.Step, Run or RunUntil, and then checks component state. DemoScene and ClickMouse are
 * shared by the three state-machine tests; the other tests build their own objects. Each press is
 * set, stepped and released, so it counts as a single click.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The scripts that lean on the engine alone: the state-machine demo, the animation helpers, quality keys, random scene helpers.
public class EngineJobsTests : HostTest
{
	/// <summary>
	/// The two palette colours handed to the demo. The first-paint check accepts either one, so
	/// which of them is picked is not pinned.
	/// </summary>
	static readonly Color red = new Color(1, 0, 0, 1), green = new Color(0, 1, 0, 1);

	/// <summary>
	/// A camera at y 300, turned to look straight down, sits over a 40-unit box collider at the
	/// origin. The screen centre is used as a point over the box and the corner (0,0) as a miss.
	/// </summary>
	GlobalsDemo DemoScene()
	{
		return Build(() =>
		{
			// Euler(90, 0, 0) turns the camera's forward toward negative y, onto the box.
			Add<Camera>(Obj("Camera", "MainCamera"), c => c.transform.rotation = Quaternion.Euler(90, 0, 0)).transform.position = new Vector3(0, 300, 0);
			GameObject box = Obj("Box");
			Add<BoxCollider>(box, b => b.size = new Vector3(40, 40, 40));
			Add<Renderer>(box);
			return Add<GlobalsDemo>(box, d => d.localColor = new List<Color> { red, green });
		});
	}

	/// <summary>
	/// Holds the button for exactly one Step, then releases it, so the next Step sees it up again.
	/// </summary>
	void ClickMouse(int button)
	{
		Input.SetMouseButton(button, true);
		Engine.Step();
		Input.SetMouseButton(button, false);
	}

	[Fact]
	public void DemoLeftClickRepaintsWithAnotherColourFromThePalette()
	{
		GlobalsDemo demo = DemoScene();
		// With the pointer over the box, the first Step gives the demo its starting colour from
		// the palette.
		Input.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		Engine.Step();
		Color first = demo.renderer.material.color;
		Assert.True(first == red || first == green);

		// Every one of four clicks in a row must change the colour, and after each one the state
		// machine must be back in Idle.
		for (int i = 0; i < 4; i++)
		{
			Color before = demo.renderer.material.color;
			ClickMouse(0);
			Assert.True(demo.renderer.material.color != before);
			Assert.IsType<GlobalsDemo.Idle>(demo.CurrentState);
		}
	}

	[Fact]
	public void DemoClickAwayFromTheObjectDoesNothing()
	{
		GlobalsDemo demo = DemoScene();
		// The corner of the screen is away from the box, so the click must leave the colour as it
		// was.
		Input.SetMousePosition(new Vector3(0, 0, 0));
		Engine.Step();
		Color first = demo.renderer.material.color;
		ClickMouse(0);
		Assert.True(demo.renderer.material.color == first);
	}

	[Fact]
	public void DemoRightClickPaintsYellowThenClearsThePendingColour()
	{
		GlobalsDemo demo = DemoScene();
		Input.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		Engine.Step();
		ClickMouse(1);
		Assert.True(demo.renderer.material.color == Color.yellow);
		// GetState returns the Idle state object held for this demo. Its globalColour is yellow in
		// the frame of the right click, and one more Step resets it to black while the material
		// stays yellow.
		GlobalsDemo.Idle idle = (GlobalsDemo.Idle)TFSM.Instance.GetState(demo, typeof(GlobalsDemo.Idle));
		Assert.True(idle.globalColour == Color.yellow);
		Engine.Step();
		Assert.True(idle.globalColour == Color.black);
		Assert.True(demo.renderer.material.color == Color.yellow);
	}

	[Fact]
	public void AnimationHelpersMoveOnGameTimeAndStopWhenTimeStops()
	{
		AnimateAlpha alpha = null;
		AnimatePosition move = null;
		AnimateScale scale = null;
		Engine.Build(() =>
		{
			GameObject sprite = Obj("Sprite");
			Add<tk2dSprite>(sprite);
			alpha = Add<AnimateAlpha>(sprite, a => { a.isAnimating = true; a.duration = 5; a.alphaFrom = 0; a.alphaTo = 1; });
			move = Add<AnimatePosition>(Obj("Mover"), a => { a.isAnimating = true; a.speed = 5; a.targetVector = new Vector3(10, 0, 0); });
			scale = Add<AnimateScale>(Obj("Scaler"), a => { a.isAnimating = true; a.duration = 5; a.scaleFrom = 1; a.scaleTo = 2; });
		});
		// This Step runs before the time scale is set to zero, which is why the checks below allow
		// a little progress rather than none.
		Engine.Step();
		Time.timeScale = 0;
		// One second at time scale 0 must leave alpha under 0.2, x under 2 and scale under 1.2,
		// showing that the helpers advance on scaled time.
		Engine.Run(1);
		Assert.True(alpha.GetComponent<tk2dSprite>().color.a < 0.2f);
		Assert.True(move.transform.localPosition.x < 2);
		Assert.True(scale.transform.localScale.x < 1.2f);

		Time.timeScale = 1;
		Engine.Run(1.5f);
		Assert.True(alpha.GetComponent<tk2dSprite>().color.a > 0.99f);
		// Only alpha is animated; the sprite's red channel must stay at 1.
		Assert.True(alpha.GetComponent<tk2dSprite>().color.r == 1f);
		Assert.InRange(move.transform.localPosition.x, 9.9f, 10f);
		Assert.InRange(scale.transform.localScale.x, 1.99f, 2f);
	}

	[Fact]
	public void QualityKeysStepTheLevelWithinItsRangeAndDestroyRestoresIt()
	{
		EditorQualitySettings q = Build(() => Add<EditorQualitySettings>(Obj("Quality")));
		Engine.Step();
		// Minus without Control leaves the level at Fantastic.
		Input.SetKey(KeyCode.Minus, true);
		Engine.Step();
		Input.SetKey(KeyCode.Minus, false);
		Assert.Equal(QualityLevel.Fantastic, QualitySettings.currentLevel);

		Input.SetKey(KeyCode.LeftControl, true);
		// Seven Control+Minus presses, each followed by a released step, against five levels below
		// Fantastic: the level stops at Fastest with max LOD 100 instead of going further.
		for (int i = 0; i < 7; i++)
		{
			Input.SetKey(KeyCode.Minus, true);
			Engine.Step();
			Input.SetKey(KeyCode.Minus, false);
			Engine.Step();
		}
		Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
		Assert.Equal(100, Shader.globalMaximumLOD);

		// Equals and then Plus each raise the level by one, Fastest to Fast to Simple, where max
		// LOD is 300.
		Input.SetKey(KeyCode.Equals, true);
		Engine.Step();
		Input.SetKey(KeyCode.Equals, false);
		Input.SetKey(KeyCode.Plus, true);
		Engine.Step();
		Assert.Equal(QualityLevel.Simple, QualitySettings.currentLevel);
		Assert.Equal(300, Shader.globalMaximumLOD);

		// Destroying the object puts Fantastic and LOD 600 back.
		Object.Destroy(q.gameObject);
		Engine.Step();
		Assert.Equal(QualityLevel.Fantastic, QualitySettings.currentLevel);
		Assert.Equal(600, Shader.globalMaximumLOD);
	}

	[Fact]
	public void RandomSceneHelpersPickFromWhatTheyHold()
	{
		// Twelve seeds, with an engine reset before each. The sprite list has nulls at 1 and 3,
		// and XOR requires exactly one real sprite to be active. A threshold of 0.25 on a scale of
		// 2 must land in 1.5 to 2.5, with x equal to z. The clip must be a or b, never the null
		// slot.
		for (int seed = 0; seed < 12; seed++)
		{
			Engine.Reset();
			UnityEngine.Random.seed = seed;
			GameObject[] sprites = null;
			RandomSizeGenerator size = null;
			AudioSource source = null;
			AudioClip a = new AudioClip("a"), b = new AudioClip("b");
			Engine.Build(() =>
			{
				sprites = new[] { Obj("s0"), null, Obj("s2"), null };
				Add<RandomSpriteGenerator>(Obj("Sprites"), g => g.sprites = sprites);
				size = Add<RandomSizeGenerator>(Obj("Sized"), g => g.threshold = 0.25f);
				size.transform.localScale = new Vector3(2, 2, 2);
				GameObject audio = Obj("Audio");
				source = Add<AudioSource>(audio);
				Add<RandomAudioGenerator>(audio, g => g.sounds = new[] { a, null, b });
			});
			Engine.Step();
			Assert.True(sprites[0].active ^ sprites[2].active);
			Assert.InRange(size.transform.localScale.x, 1.5f, 2.5f);
			Assert.Equal(size.transform.localScale.x, size.transform.localScale.z);
			Assert.True(source.clip == a || source.clip == b);
			Assert.True(source.isPlaying);
		}
	}

	[Fact]
	public void SpriteSizeChangerMovesTheScaleTowardItsTargetAtItsSpeed()
	{
		// Starting from scale 1 toward 3, x is about 2 after one second and exactly 3 after three,
		// so it never overshoots the target.
		SpriteSizeChanger s = Build(() => Add<SpriteSizeChanger>(Obj("Grow"), c => { c.targetSizeX = 3; c.targetSizeY = 1; c.targetSizeZ = 1; c.speed = 10; }));
		Engine.Run(1);
		Assert.InRange(s.transform.localScale.x, 1.9f, 2.05f);
		Engine.Run(2);
		Assert.Equal(3f, s.transform.localScale.x);
	}
}
