/*
 * Checks how the roach moves on a floor built by OnFloor. Arrow keys run, stop and turn it, and
 * walls tagged ClimbableWall are climbed, while other boxes make it slide along them. On Android,
 * touch buttons and a touch stick drive it, and the optional timer counts down and ends in a lost
 * life. Tests read the transform, the animation, the sounds and the Stats fields, and each new
 * scene starts from a reset host with the scenes registered again.
 */
using UnityEngine;
using Xunit;

public class RoachTests : GameTest
{
	/// <summary>
	/// The floor's top face lies at y 0 and the roach starts at y 0.3. The optional wall spans z
	/// 2.5 to 3.5 and y 0 to 2 and carries the given tag. setUp runs before the camera is added,
	/// and one frame runs before the roach is returned.
	/// </summary>
	static Roach OnFloor(float yaw = 0, string wall = null, System.Action<Roach> setUp = null)
	{
		Assert.NotNull(Stats);
		Roach roach = null;
		Host.Build(() =>
		{
			Scenes.Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40), "Floor");
			if (wall != null)
			{
				Scenes.Box("Wall", new Vector3(0, 1, 3), new Vector3(40, 2, 1), wall);
			}
			roach = Scenes.Roach(new Vector3(0, 0.3f, 0));
			roach.transform.eulerAngles = new Vector3(0, yaw, 0);
			setUp?.Invoke(roach);
			Scenes.RoachCam();
		});
		Host.Frames(1);
		return roach;
	}

	[Fact]
	public void UpRunsTheRoachForwardReleaseSlowsItToIdleAndArrowsTurnIt()
	{
		Roach roach = OnFloor();
		Animation animation = roach.GetComponent<Animation>();
		Host.Hold(KeyCode.UpArrow);
		Host.Seconds(1);
		Assert.True(roach.transform.position.z > 2, "the roach did not walk forward");
		Assert.True(animation.IsPlaying("Run1"));
		Assert.Contains("Walk", Host.Sounds);

		Host.Release(KeyCode.UpArrow);
		Host.Seconds(1);
		float z = roach.transform.position.z;
		// A z that holds to one decimal over a further second shows the roach has come to rest.
		Host.Seconds(1);
		Assert.Equal(z, roach.transform.position.z, 1);
		Assert.True(animation.IsPlaying("Idle"));

		Host.Hold(KeyCode.RightArrow);
		Host.Seconds(0.5f);
		Host.Release(KeyCode.RightArrow);
		Host.Seconds(1);
		Assert.InRange(roach.transform.eulerAngles.y, 10, 180);
		Host.Hold(KeyCode.LeftArrow);
		Host.Seconds(0.5f);
		Host.Release(KeyCode.LeftArrow);
		Host.Seconds(1);
		// DeltaAngle maps a yaw such as 359 to -1, so a turn back past zero still lands in the
		// range.
		Assert.InRange(Mathf.DeltaAngle(0, roach.transform.eulerAngles.y), -20, 20);
		Assert.Equal(0.3f, roach.transform.position.y, 2);
	}

	[Fact]
	public void ClimbableWallsAreClimbedOverAndOtherBoxesDeflectTheRoachAlongThem()
	{
		Roach climber = OnFloor(0, "ClimbableWall");
		Host.Hold(KeyCode.UpArrow);
		float top = 0;
		for (int frame = 0; frame < 180; frame++)
		{
			Host.Frames(1);
			top = Mathf.Max(top, climber.transform.position.y);
		}
		// Above 2 the roach has passed the wall's top face, and beyond z 4 its far face at 3.5;
		// back at y 0.3 it is on the floor again.
		Assert.True(top > 2, "the roach did not climb the wall");
		Assert.True(climber.transform.position.z > 4, "the roach did not get over the wall");
		Assert.Equal(0.3f, climber.transform.position.y, 1);

		Host.Reset();
		Scenes.Register();
		Roach deflected = OnFloor(30, "Untagged");
		Host.Hold(KeyCode.UpArrow);
		for (int frame = 0; frame < 120; frame++)
		{
			Host.Frames(1);
			// At a yaw of 30 the run has a sideways part, and z may never pass the wall's near
			// face at 2.5, so the roach can only go on along x.
			Assert.InRange(deflected.transform.position.z, 0, 2.5f);
			Assert.Equal(0.3f, deflected.transform.position.y, 2);
		}
		Assert.True(deflected.transform.position.x > 2, "the roach was not deflected along the wall");

		// Backing up into the wall climbs it backward, never inside it.
		Host.Reset();
		Scenes.Register();
		Roach backer = OnFloor(180, "ClimbableWall");
		Host.Hold(KeyCode.DownArrow);
		for (int frame = 0; frame < 120; frame++)
		{
			Host.Frames(1);
			// A band of 0.5 around z 3 with y below 2 is the wall's own volume.
			Assert.False(Mathf.Abs(backer.transform.position.z - 3) < 0.5f && backer.transform.position.y < 2, "the roach is inside the wall");
		}
		Assert.True(backer.transform.position.z > 4, "the roach did not back over the wall");
	}

	static void Touch(int finger, float x, float y, TouchPhase phase, float seconds)
	{
		Host.Touches(new Touch { fingerId = finger, position = new Vector2(x, y), phase = phase });
		Host.Seconds(seconds);
	}

	[Fact]
	public void RightHandButtonsSpeedUpAndSlowDownAndTheTouchStickTurns()
	{
		Host.Platform(RuntimePlatform.Android);
		Roach roach = OnFloor();
		Host.Frames(1);
		// The upper button, 180 px above the bottom right, speeds up; the lower one, 80 px up,
		// slows down. The first finger pressing a button moves a little and must not steer.
		Touch(0, 864, 180, TouchPhase.Began, 1 / 60f);
		Touch(0, 868, 182, TouchPhase.Moved, 1);
		Assert.True(Roach.currentSpeed > 0.1f);
		Vector3 ahead = roach.transform.position;
		Assert.True(ahead.z > 2, "the roach did not speed up");
		Assert.InRange(Mathf.DeltaAngle(0, roach.transform.eulerAngles.y), -1, 1);
		Touch(0, 868, 182, TouchPhase.Ended, 1 / 60f);
		Touch(1, 864, 80, TouchPhase.Began, 1 / 60f);
		Touch(1, 864, 80, TouchPhase.Stationary, 1);
		Assert.True(Roach.currentSpeed < -0.1f);
		Assert.True(roach.transform.position.z < ahead.z, "the roach did not slow down and back up");
		Touch(1, 864, 80, TouchPhase.Ended, 1 / 60f);

		// A third finger dragged 100 px to the right for half a second acts as the stick and turns
		// the roach right.
		Touch(2, 200, 200, TouchPhase.Began, 1 / 60f);
		Touch(2, 300, 200, TouchPhase.Moved, 0.5f);
		Assert.InRange(roach.transform.eulerAngles.y, 10, 90);
	}

	[Fact]
	public void TimerCountsDownFromFiveMinutesThenOpensTheTimeUpWindowAndKillsTheRoach()
	{
		Roach roach = OnFloor(setUp: timed =>
		{
			timed.useTimer = true;
			GUIWindow timeUp = timed.gameObject.AddComponent<GUIWindow>();
			timeUp.guiWindowContent = ScriptableObject.CreateInstance<GUIWindowContent>();
			timeUp.guiWindowContent.items.Add(Item(ContentItem.Types.Label, "Se acabó el tiempo"));
		});
		Assert.Equal("05:00", Stats.timerText.text);
		Host.Seconds(75.4f);
		// Taking 75.4 s off 300 leaves 224.6 s, shown as 03:44, so the fraction of a second is
		// dropped; the window then opens between 299.8 and 300.1 s.
		Assert.Equal("03:44", Stats.timerText.text);
		Host.Seconds(224.4f);
		Assert.False(Host.Shows("Se acabó el tiempo"));
		Host.Seconds(0.3f);
		Assert.True(Host.Shows("Se acabó el tiempo"));
		// An enemy touching the roach while its death is due takes no life of its own.
		Host.Build(() => Scenes.Box("Rata", roach.transform.position, Vector3.one, "Enemy", true));
		Host.Seconds(2.8f);
		// The life goes between 302.9 and 303.1 s, about three seconds after time runs out, and
		// only one of the four is lost.
		Assert.Equal(4, Lives);
		Host.Seconds(0.2f);
		Assert.Equal(3, Lives);
		Assert.True(roach.dead);
	}
}
