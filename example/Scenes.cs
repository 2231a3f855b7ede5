/*
 * Registers the project's assets and five scenes with the host, each scene being an action that
 * builds its objects when a level load reaches it. Level lays out the two walkable rooms through
 * the helpers Box, Roach, RoachCam and Crumb, and Cocina and Sala each point their exit at the
 * other. Register has to follow Host.Reset, because the reset empties both the scene list and the
 * asset table.
 */
using UnityEngine;

/// <summary>
/// The host's part: the scenes of a first tour, built from the project's own classes, as the
/// editor's scene files would hold them (scenes are not written as files). The tests use them too.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Assets come first so the Resources paths exist before any scene that loads them is
		// built.
		ProjectAssets.Register();
		// Registration order sets the build index that Application.LoadLevel and loadedLevel use:
		// Start 0, Portada 1, Level Loader 2, Cocina 3, Sala 4. Program's loop therefore waits for
		// level 4, Sala.
		Host.RegisterScene("Start", () =>
		{
			StartScreen title = new GameObject("Start Screen").AddComponent<StartScreen>();
			title.portada = new Texture { name = "Portada" };
			title.guiSkin = ScriptableObject.CreateInstance<GUISkin>();
		});
		Host.RegisterScene("Portada", () => new GameObject("Portada").AddComponent<LoadNextScene>().portada = new Texture { name = "Portada" });
		Host.RegisterScene("Level Loader", () =>
		{
			// The tag lets Camera.main find a camera while only the loader scene is up.
			new GameObject("Loader Camera", typeof(Camera)).tag = "MainCamera";
			LevelLoader loader = new GameObject("Level Loader").AddComponent<LevelLoader>();
			loader.guiSkin = ScriptableObject.CreateInstance<GUISkin>();
			loader.background = new Texture { name = "Loading" };
		});
		Host.RegisterScene("Cocina", () => Level("Cocina", "Sala"));
		Host.RegisterScene("Sala", () => Level("Sala", "Cocina"));
	}

	/// <summary>
	/// A floor, the roach walking along z past three crumbs, its camera and the exit at z = 9.
	/// </summary>
	static void Level(string name, string nextLevelName)
	{
		// The floor is centred at y = -0.5 and is 1 high, so its top is at y = 0. Its depth of 30
		// around z = 5 covers z -10 to 20.
		Box("Floor", new Vector3(0, -0.5f, 5), new Vector3(20, 1, 30), "Floor");
		Roach(new Vector3(0, 0.3f, 0));
		RoachCam();

		CollectibleSpawner crumbs = new GameObject(name + " Crumbs").AddComponent<CollectibleSpawner>();
		crumbs.objectToClone = Crumb();
		// The crumbs sit at z = 2, 4 and 6, ahead of the roach starting at z = 0.
		for (int i = 1; i <= 3; i++)
		{
			crumbs.cloneData.Add(new CollectibleSpawner.CloneData { position = new Vector3(0, 0.3f, 2 * i) });
		}

		// The exit is a 1x1x1 trigger centred at z = 9, so it spans z 8.5 to 9.5, past the last
		// crumb.
		SceneManager exit = Box("Exit", new Vector3(0, 0.5f, 9), Vector3.one, "Untagged", true).AddComponent<SceneManager>();
		exit.levelName = name;
		exit.nextLevelName = nextLevelName;
		exit.returnPosition = new Vector3(0, 0.3f, 7);
		exit.returnRotation = new Vector3(0, 180, 0);
	}

	public static GameObject Box(string name, Vector3 position, Vector3 size, string tag = "Untagged", bool trigger = false)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	public static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	public static Roach Roach(Vector3 position)
	{
		// The "Player" tag is set on the roach's own box collider object.
		GameObject go = Box("Roach", position, new Vector3(0.3f, 0.3f, 0.3f), "Player");
		go.AddComponent<Rigidbody>();
		go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		Roach roach = go.AddComponent<Roach>();
		roach.joint2 = new GameObject("Joint2").transform;
		roach.joint2.parent = go.transform;
		roach.audioClips = new[] { Clip("Walk"), Clip("Bite"), Clip("Pick Up Item") };
		return roach;
	}

	public static RoachCam RoachCam()
	{
		// Camera, AudioListener, AudioSource and CamAudio are created with the object, before
		// RoachCam is added.
		GameObject go = new GameObject("RoachCam", typeof(Camera), typeof(AudioListener), typeof(AudioSource), typeof(CamAudio));
		go.tag = "MainCamera";
		RoachCam cam = go.AddComponent<RoachCam>();
		cam.wiperTexture = new Texture { name = "Wiper" };
		return cam;
	}

	public static Collectible Crumb()
	{
		GameObject sound = new GameObject("Pickup Sound", typeof(AudioSource));
		// MakePrefab takes the object out of the scene list, so it is never woken or updated and
		// only serves as a template.
		Host.MakePrefab(sound);
		Collectible crumb = Box("Migaja", Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), "Crumble", true).AddComponent<Collectible>();
		crumb.pickupSFX = sound;
		// The template crumb at the origin leaves the scene list the same way, after it has been
		// given its sound.
		Host.MakePrefab(crumb.gameObject);
		return crumb;
	}
}
