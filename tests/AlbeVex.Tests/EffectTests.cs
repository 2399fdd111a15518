/*
 * Checks small effect components frame by frame. Each test adds one component to a new object,
 * sets its fields, advances the host's clock with Host.Run or Host.Frame, then reads back
 * position, angle, time scale, music or material colour. Ranges in the asserts allow for the
 * 0.05-second frame steps.
 */
using UnityEngine;
using Xunit;

namespace AlbeVex.Tests
{
	// Small scene effects, each driven through its own component by the host's frames.
	public class EffectTests : GameTest
	{

		[Fact]
		public void MoveXyzSlidesAndRepeats()
		{
			MoveXyz m = new GameObject("mover").AddComponent<MoveXyz>();
			m.moveDir = new Vector3(0, 0, 10);
			m.moveTime = 1f;
			Host.Run(0.5f, 0.05f);
			Assert.InRange(m.transform.localPosition.z, 4.4f, 5.6f);
			Host.Run(0.6f, 0.05f);
			// At 1.1 seconds the slide has started over: 0.1 s into the second pass gives 10 × 0.1
			// = 1 along z.
			Assert.InRange(m.transform.localPosition.z, 0.4f, 1.6f);
		}

		[Fact]
		public void RotateXyzSpinsByDegreesPerSecond()
		{
			RotateXYZ r = new GameObject("spinner").AddComponent<RotateXYZ>();
			r.YSpeed = 90;
			Host.Run(1f, 0.05f);
			Assert.InRange(r.transform.eulerAngles.y, 85f, 95f);
		}

		[Fact]
		public void TimeScaleOverridesTheGlobalScale()
		{
			TimeScale t = new GameObject("slow").AddComponent<TimeScale>();
			t.timescale = 0.25f;
			Time.timeScale = 1f;
			Host.Frame();
			Assert.Equal(0.25f, Time.timeScale);
			MoveXyz m = new GameObject("mover").AddComponent<MoveXyz>();
			m.moveDir = new Vector3(4, 0, 0);
			m.moveTime = 10f;
			Host.Run(2f, 0.05f);
			// Scaled time runs at a quarter, so 2 s gives 0.5 s of movement: 4 / 10 × 0.5 = 0.2
			// along x.
			Assert.InRange(m.transform.localPosition.x, 0.15f, 0.25f);
		}

		[Fact]
		public void MusicPlayedDuringAFadeOutPlaysOnAtFullPitch()
		{
			GameSound gs = GameSound.GetIns();
			gs.PlayMusic(gs.groupbgm[0]);
			gs.StopMusic(0.5f);
			Host.Run(0.2f, 0.05f);
			// The new track starts 0.2 s into the 0.5 s fade; it must still play, at pitch 1,
			// after that fade's end has passed.
			gs.PlayMusic(gs.bossbgm);
			Host.Run(0.6f, 0.05f);
			Assert.True(gs.m_gameBgm.isPlaying);
			Assert.Equal(gs.bossbgm, gs.m_gameBgm.clip);
			Assert.Equal(1f, gs.m_gameBgm.pitch);
		}

		[Fact]
		public void MeshFadeStepsThroughItsColours()
		{
			GameObject go = new GameObject("fade");
			// Fields are set while the object is inactive, so the component already has them when
			// SetActive(true) wakes it.
			go.SetActive(false);
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
			MeshFade f = go.AddComponent<MeshFade>();
			f.colorprop = "_TintColor";
			f.startColor = Color.black;
			f.toColorList = new Color[] { Color.red, Color.white };
			f.todelay = new float[] { 1f, 1f };
			go.SetActive(true);
			Host.Frame(0.001f);
			Material mat = go.GetComponent<MeshRenderer>().material;
			Assert.True(mat.GetColor("_TintColor").r < 0.05f);
			Host.Run(0.5f, 0.05f);
			Color half = mat.GetColor("_TintColor");
			// Halfway through the first 1-second step from black to red, red is partway up and
			// green is still zero.
			Assert.True(half.r > 0.3f && half.r < 1f && half.g == 0f);
			Host.Run(1.6f, 0.05f);
			Assert.Equal(Color.white, mat.GetColor("_TintColor"));
		}
	}
}
