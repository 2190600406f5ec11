using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The components that scenes may carry, each on an object of its own in a scene.</summary>
public class ComponentTests : GameTest
{
	public ComponentTests() { Load("start"); }

	/// <summary>
	/// The object is named after the type and is a scene object, not a prefab, so the frames that
	/// follow run the script.
	/// </summary>
	static T Put<T>() where T : Component { return new GameObject(typeof(T).Name).AddComponent<T>(); }

	/// <summary>
	/// This matches any part of a recorded line. The exact counts in the MiniMap test assume that
	/// GUI.drawn holds only the current frame's lines.
	/// </summary>
	static bool Drawn(string text) { return GUI.drawn.Exists(line => line.Contains(text)); }

	[Fact]
	public void AlertTextShowsForItsTimeFadingOverTheLastSecond()
	{
		AlertText alert = Put<AlertText>();
		Frames(1);
		alert.showAlert("小心");
		Frames(60);
		Assert.True(Drawn("小心"));
		Assert.Equal(1, alert.showColor.a);
		// These counts fit 1/60 s frames and a 3 s showing. 150 frames is 2.5 s, halfway through
		// the last second, so alpha is near 0.5. 181 frames is past 3 s, so nothing is drawn.
		Frames(90);
		Assert.True(Drawn("小心"));
		Assert.InRange(alert.showColor.a, 0.4f, 0.6f);
		Frames(31);
		Assert.False(Drawn("小心"));
	}

	[Fact]
	public void MiniMapPlacesEachPlayerInsideItsLimitOnTheMap()
	{
		MiniMap map = Put<MiniMap>();
		map.background = new Texture2D(100, 200);
		map.onePlayerICO = map.twoPlayerICO = new Texture2D(10, 10);
		map.x = 5;
		map.y = 7;
		map.limit = new Rect(0, 0, 10, 20);
		map.onePlayer = new GameObject("one").transform;
		map.onePlayer.position = new Vector3(5, 0, 10);
		Frames(1);
		// The expected rects fit x = 5 + px/10·100 − 5 and y = 7 + (1 − pz/20)·200 − 5. For (5,
		// 10) that gives 5 + 50 − 5 = 50 and 7 + 100 − 5 = 102.
		Assert.True(Drawn("(x:50.00, y:102.00, width:10.00, height:10.00)"));
		// The two lines are the background and one icon. There is no icon while twoPlayer is
		// unset.
		Assert.Equal(2, GUI.drawn.Count);
		map.twoPlayer = new GameObject("two").transform;
		map.twoPlayer.position = new Vector3(1, 0, 0.01f);
		Frames(1);
		Assert.Equal(3, GUI.drawn.Count);
		// z 0.01 of 20 gives y = 7 + 199.9 − 5 = 201.9, and x 1 of 10 gives 5 + 10 − 5 = 10.
		Assert.True(Drawn("(x:10.00, y:201.90, width:10.00, height:10.00)"));
	}

	[Fact]
	public void LimitRectKeepsItsObjectInsideItsRect()
	{
		LimitRect limit = Put<LimitRect>();
		Frames(1);
		limit.transform.position = new Vector3(-5, 2, 120);
		Frames(1);
		// x and z are held to 0..100 while y is left as it is, so (-5, 2, 120) becomes (0, 2,
		// 100).
		Assert.Equal(new Vector3(0, 2, 100), limit.transform.position);
		limit.transform.position = new Vector3(150, 2, -1);
		Frames(1);
		Assert.Equal(new Vector3(100, 2, 0), limit.transform.position);
	}

	[Fact]
	public void AnimationSkillFollowsItsObjectAndGoesAfterItsLifeTime()
	{
		AnimationSkill skill = Put<AnimationSkill>();
		skill.lifeTimer = 0.5f;
		skill.followObject = new GameObject("followed").transform;
		skill.followObject.position = new Vector3(1, 2, 3);
		skill.followObject.eulerAngles = new Vector3(0, 90, 0);
		Frames(2);
		Assert.Equal(new Vector3(1, 2, 3), skill.transform.position);
		Assert.Equal(90, skill.transform.eulerAngles.y, 3);
		// 0.5 s of life is 30 frames at 1/60 s. The skill is still there after 30 frames in all
		// and gone within three more, which allows for a destroy that takes effect at the end of a
		// frame.
		Frames(28);
		Assert.True(skill);
		Frames(3);
		Assert.False(skill);
	}

	[Fact]
	public void GUIAnimationPlaysItsFramesAtItsRateAndLoops()
	{
		Texture[] frames = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		frames[1].name = "second";
		// 100 fps is held to 60, one frame a 1/60 s step.
		var animation = new GUIAnimation(new Rect(0, 0, 8, 8), frames, 100);
		animation.run();
		// The first run moves to frame 1 and draws the texture named "second". Two more runs step
		// to 2 and then wrap to 0.
		Assert.Equal(1, animation.currentFrame);
		Assert.EndsWith("second", GUI.drawn[GUI.drawn.Count - 1]);
		animation.run();
		animation.run();
		Assert.Equal(0, animation.currentFrame);
		animation.isPlaying = false;
		animation.run();
		Assert.Equal(0, animation.currentFrame);
		animation.isPlaying = true;
		animation.fps = 12;
		// At 12 fps one frame lasts 5 runs of 1/60 s. Four runs leave frame 0, and six have passed
		// the switch to frame 1.
		for (int i = 0; i < 4; i++) animation.run();
		Assert.Equal(0, animation.currentFrame);
		for (int i = 0; i < 2; i++) animation.run();
		Assert.Equal(1, animation.currentFrame);
	}

	[Fact]
	public void MyAlertSlidesDownAtEachNew500MetresWaitsAndSlidesBack()
	{
		PlayerManager.readData();
		Load("mission");
		GameManager.Instance.isStop = true;
		var alert = new MyAlert(new Texture2D(100, 120));
		alert.run();
		Assert.Equal(3, alert.state);
		// State 3 is idle. Crossing into a new 500 m mark (z 500.2) starts the slide down in state
		// 0.
		Player.Instance.transform.position = new Vector3(0, 0, 500.2f);
		alert.run();
		Assert.Equal(0, alert.state);
		Assert.InRange(Runs(alert, 1), 24, 26);
		Assert.True(Drawn("(x:190.00, y:62.00, width:100.00, height:32.00) 500米"));
		// The alert waits about 121 runs in state 1, with a slide of about 25 runs on each side.
		Assert.InRange(Runs(alert, 2), 120, 122);
		Assert.InRange(Runs(alert, 3), 24, 26);
		alert.run();
		Assert.Equal(3, alert.state);
		// The next 500 m mark, at 1000, starts the alert again.
		Player.Instance.transform.position = new Vector3(0, 0, 1000);
		alert.run();
		Assert.Equal(0, alert.state);
	}

	/// <summary>How many runs, as from OnGUI once a frame, until the alert is in that state.</summary>
	static int Runs(MyAlert alert, int state)
	{
		int runs = 0;
		// The cap of 1000 runs ends a stuck loop, so the InRange check fails instead of the test
		// hanging.
		while (alert.state != state && runs < 1000) { alert.run(); runs++; }
		return runs;
	}

	static Material MaterialOf(ImageEffectBase effect)
	{
		// GetField on ImageEffectBase with NonPublic | Instance finds the private field declared
		// there. GetValue gives null while the effect holds no material.
		return (Material)typeof(ImageEffectBase).GetField("m_Material", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(effect);
	}

	[Fact]
	public void ImageEffectsPassTheirValuesToTheMaterialAndFreeItWhenDisabled()
	{
		var effects = new ImageEffectBase[] { Put<EdgeDetectEffect>(), Put<GrayscaleEffect>(), Put<SepiaToneEffect>(), Put<TwirlEffect>(), Put<VortexEffect>() };
		foreach (ImageEffectBase effect in effects) effect.shader = new Shader();
		GrayscaleEffect grayscale = (GrayscaleEffect)effects[1];
		grayscale.textureRamp = new Texture2D(256, 1);
		grayscale.rampOffset = -0.1f;
		// This TwirlEffect differs from effects[3] only in having no shader. Because
		// Shader.isSupported is always true in the stub, the missing shader is what leaves it
		// disabled with no material.
		ImageEffectBase unsupported = Put<TwirlEffect>();
		Frames(1);
		Assert.False(unsupported.enabled);
		Assert.Null(MaterialOf(unsupported));
		Assert.Equal(0.04f, MaterialOf(effects[0]).GetFloat("_Treshold"), 5);
		Assert.Same(grayscale.textureRamp, MaterialOf(grayscale).GetTexture("_RampTex"));
		Assert.Equal(-0.1f, MaterialOf(grayscale).GetFloat("_RampOffset"));
		Assert.NotNull(MaterialOf(effects[2]));
		Assert.Equal(50, MaterialOf(effects[3]).GetFloat("_Angle"));
		Vector4 centerRadius = MaterialOf(effects[4]).GetVector("_CenterRadius");
		Assert.Equal(new[] { 0.5f, 0.5f, 0.4f, 0.4f }, new[] { centerRadius.x, centerRadius.y, centerRadius.z, centerRadius.w });
		foreach (ImageEffectBase effect in effects)
		{
			Material used = MaterialOf(effect);
			Assert.Equal(HideFlags.HideAndDontSave, used.hideFlags);
			effect.enabled = false;
			// Assert.Null would see the reference that is still held. Only Object's == treats a
			// destroyed material as null, so this check shows that disabling destroyed it.
			Assert.True(used == null);
		}
	}
}
