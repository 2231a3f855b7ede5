/*
 * Checks the roach's follow camera and a map viewport by building small scenes in Host.Build,
 * stepping simulated frames and reading Camera.main. The first test walks the roach through three
 * situations in order: plain following, a trigger box whose CameraShot gives the main camera
 * another camera's pose and field of view until the roach leaves it, and standing on a
 * ClimbableWall-tagged table, where the camera rises and looks down. The second test checks which
 * AudioListener the pause button holds and the rect and size a UIViewport gets from its two
 * markers.
 */
using UnityEngine;
using Xunit;

public class CameraTests : GameTest
{
	[Fact]
	public void CameraFollowsTakesAShotsPoseSnapsBackAndLooksDownOnAClimbableWall()
	{
		Assert.NotNull(Stats);
		Roach roach = null;
		Camera shot = null;
		Host.Build(() =>
		{
			Scenes.Box("Floor", new Vector3(0, -0.5f, 10), new Vector3(20, 1, 40), "Floor");
			Scenes.Box("Table", new Vector3(0, 0.5f, 12), new Vector3(6, 1, 6), "ClimbableWall");
			roach = Scenes.Roach(new Vector3(0, 0.3f, 0));
			roach.transform.eulerAngles = new Vector3(0, 30, 0);
			Scenes.RoachCam();
			shot = new GameObject("Shot Camera").AddComponent<Camera>();
			shot.fieldOfView = 40;
			shot.transform.position = new Vector3(5, 3, 2);
			shot.transform.eulerAngles = new Vector3(20, -90, 0);
			Scenes.Box("Shot", new Vector3(0, 0.5f, 4), new Vector3(6, 2, 2), "Untagged", true).AddComponent<CameraShot>().shotCamera = shot;
		});
		Transform cam = Camera.main.transform;
		Host.Seconds(2);
		// After two seconds the camera sits 0.55 above and 0.15 behind the roach in world axes,
		// and the next line shows it also takes the roach's 30° yaw.
		Assert.True(Vector3.Distance(roach.transform.position + new Vector3(0, 0.55f, -0.15f), cam.position) < 0.01f);
		Assert.Equal(30, cam.eulerAngles.y, 1);
		Assert.Equal(70, Camera.main.fieldOfView);

		// At zero yaw, UpArrow walks along +z into the shot box, which spans z 3 to 5.
		roach.transform.eulerAngles = Vector3.zero;
		Host.Hold(KeyCode.UpArrow);
		// Polls one frame at a time until the field of view leaves 70, capped at 120 frames so a
		// failing run still ends.
		for (int frame = 0; frame < 120 && Camera.main.fieldOfView == 70; frame++)
		{
			Host.Frames(1);
		}
		Assert.Equal(40, Camera.main.fieldOfView);
		// While inside the shot, position and rotation are the shot camera's exactly, not blended.
		Assert.Equal(shot.transform.position, cam.position);
		Assert.True(shot.transform.rotation == cam.rotation);
		// Waits for the roach to walk out of the box, at which point the follow field of view of
		// 70 comes back.
		for (int frame = 0; frame < 120 && Camera.main.fieldOfView == 40; frame++)
		{
			Host.Frames(1);
		}
		Assert.Equal(70, Camera.main.fieldOfView);
		// The tolerance is 0.2 here rather than 0.01 because the roach is still moving when the
		// camera returns.
		Assert.True(Vector3.Distance(roach.transform.position + new Vector3(0, 0.55f, -0.15f), cam.position) < 0.2f, "the camera did not snap back");

		// The table is centred at z 12 with depth 6, so its near face is at z 9. Walking until z
		// 11 puts the roach on top of it.
		for (int frame = 0; frame < 300 && roach.transform.position.z < 11; frame++)
		{
			Host.Frames(1);
		}
		Host.Release(KeyCode.UpArrow);
		Host.Seconds(2);
		Assert.Equal("ClimbableWall", roach.curretSurfaceTag);
		// Both checks together mean an overhead view: more than 4 above the roach, with forward
		// pointing almost straight down.
		Assert.True(cam.position.y > roach.transform.position.y + 4, "the camera is not above the roach");
		Assert.True(cam.forward.y < -0.9f, "the camera does not look down");
	}

	[Fact]
	public void CamAudioHandsItsListenerToThePauseButtonAndUIViewportFitsTheCameraBetweenItsMarkers()
	{
		Assert.NotNull(Stats);
		UIViewport viewport = null;
		Host.Build(() =>
		{
			Scenes.Roach(Vector3.zero);
			Scenes.RoachCam();
			viewport = new GameObject("Map Camera").AddComponent<UIViewport>();
			viewport.sourceCamera = new GameObject("Room Camera").AddComponent<Camera>();
			viewport.sourceCamera.fieldOfView = 90;
			viewport.topLeft = new GameObject("Top Left").transform;
			viewport.topLeft.position = new Vector3(-4f / 3, 1, 1);
			viewport.bottomRight = new GameObject("Bottom Right").transform;
			viewport.bottomRight.position = new Vector3(0, 0, 1);
			viewport.fullSize = 2;
		});
		Host.Frames(1);
		// The pause button's Audio component must hold the AudioListener on the camera built by
		// RoachCam. One frame was stepped before this check.
		Assert.True(GameObject.Find("Pause Button").GetComponent<Audio>().SceneAudioListener == Camera.main.GetComponent<AudioListener>());
		// At distance 1, a 90° field of view spans y from -1 to 1, so the markers' y range of 0 to
		// 1 is the top half. Their x range of -4/3 to 0 is the left half of a 4:3 view. The
		// expected rect (0, 0.5, 0.5, 0.5) and the orthographic size of 1, half of fullSize 2,
		// match these shares.
		Assert.Equal(new Rect(0, 0.5f, 0.5f, 0.5f), viewport.camera.rect);
		Assert.Equal(1, viewport.camera.orthographicSize);
	}
}
