/*
 * Builds each named scene by creating objects with Make and adding components one at a time;
 * because AddComponent sends Awake at once on an active object, a script sees only what was added
 * before it. MainMenu and the two submenus are a menu of TextMesh buttons, and MainMenu also gets
 * the music objects. The race is built around an inactive Prefabs object whose children are
 * templates, handed to spawners, the players' weapons and the end-game script. Body, Particles and
 * Clip supply a blank sprite and box, a particle child, or a placeholder sound.
 */
using System;
using System.Linq;
using UnityEngine;

// The scenes MainMenu, Controls, Credits and Default, built as the engine would load them: objects with the
// scripts of src/ on them. Art is missing: sprites are blank, sounds are silent but for the music's placeholder tone.
public static class Scenes
{
	public static AudioClip MenuMusic = Clip("menu music", 2190);
	public static AudioClip RaceMusic = Clip("race music", 2250);
	private static AudioClip Sting = Clip("sting", 2300);
	private static RuntimeAnimatorController[] Faces = new[] { "relaxed", "nervous", "panic" }.Select(n => new RuntimeAnimatorController { name = n }).ToArray();

	public static void Build(string scene)
	{
		// Any name other than these three, Credits included, gets a single Back button with
		// CreditButtonAction.
		if (scene == "MainMenu") MainMenu();
		else if (scene == "Default") Race();
		else if (scene == "Controls") Menu(Button<ControlsButtonAction>(0, "Back"));
		else Menu(Button<CreditButtonAction>(0, "Back"));
	}

	private static void MainMenu()
	{
		GameObject music = Make("Music", 0, 0);
		music.AddComponent<AudioSource>().loop = true;
		music.AddComponent<PersistanceScript>();
		Make("MenuMusic", 0, 0).AddComponent<MusicLoader>().music = MenuMusic;
		Make("Cursor", 0, 0).AddComponent<HideCursor>();
		Menu(Button<FourPlayerButtonAction>(0, "Start"), Button<PlayerSettingsButtonAction>(1, ""), Button<AISettingsButtonAction>(2, ""),
			Button<ControlsButtonAction>(3, "Controls"), Button<CreditButtonAction>(4, "Credits"));
	}

	private static void Menu(params TextMesh[] buttons)
	{
		Make("Menu", 0, 0).AddComponent<MenuButtonScript>().Buttons = buttons;
	}

	// A menu button: a TextMesh with its ButtonAction, and its text where the action writes none.
	private static TextMesh Button<T>(int place, string text) where T : ButtonAction, new()
	{
		// Buttons stack downwards one unit per place, so place 3 sits at y = -3.
		GameObject button = Make("Button" + place, 0, -place);
		TextMesh mesh = button.AddComponent<TextMesh>();
		mesh.text = text;
		// Red has green 0, which Game prints in brackets.
		mesh.color = Color.red;
		// T is added last, so its Awake, sent at once, already finds the TextMesh and its text.
		button.AddComponent<T>();
		return mesh;
	}

	private static void Race()
	{
		Transform prefabs = Make("Prefabs", 0, 0).transform;
		// Because Prefabs is inactive, nothing under it runs, collides or is found by tag, and
		// templates added here get no Awake. Copies made by Instantiate have no parent, so they
		// are active and do get Awake.
		prefabs.gameObject.SetActive(false);
		Make("PlayerWatcher", 0, 0).AddComponent<PlayerWatcher>();
		Make("PlayerLoader", 0, 0).AddComponent<PlayerLoader>();

		// The rocket template is 1 by 0.4 with mass 1. While it stays under Prefabs, Game does not
		// count it among the flying rockets.
		GameObject rocket = Body(Make("rocket", 0, 0, prefabs, "FlyingRocket"), 1, 0.4f, 1);
		RocketController controller = rocket.AddComponent<RocketController>();
		controller.BUFFER_DISTANCE = 15;
		controller.PROPELLANT_STRENGTH = 400;
		controller.EXPLOSION_STRENGTH = 3000;
		controller.boostUpdates = 50;
		controller.TETHER_OFFSET = new Vector3(-0.8f, 0, 0);
		controller.missileLaunch = Clip("launch", 0);
		controller.missileFly = Clip("fly", 0);
		controller.missileDetonate = Clip("detonate", 0);
		rocket.AddComponent<AudioSource>();
		rocket.AddComponent<AudioSource>().priority = 64;
		Particles(rocket, "smoke").Play();
		Particles(rocket, "explosion");

		for (int i = 1; i <= 4; i++)
		{
			// Racers 1 to 4 start at y = 1, -0.5, -2 and -3.5; each is 1 by 2.4 with mass 10.
			GameObject player = Body(Make("player" + i, 0, 2.5f - 1.5f * i, null, "PlayerCollidable"), 1, 2.4f, 10);
			player.rigidbody2D.drag = 2;
			PlayerController racer = player.AddComponent<PlayerController>();
			racer.PLAYER_NUM = i;
			racer.VERTICAL_SPEED = 50;
			racer.weapons = new[] { rocket };
			player.AddComponent<ZPositionAdjuster>();
			Make("rocket", -0.5f, 0.5f, player.transform).AddComponent<SpriteRenderer>();
			// This TextMesh sits under the player, not the camera, so Game never reports it as a
			// popup.
			Make("text", 0, 1.5f, player.transform).AddComponent<TextMesh>();
			GameObject face = Make("face", 0.2f, 0.3f, player.transform);
			face.AddComponent<Animator>();
			FaceChanger changer = face.AddComponent<FaceChanger>();
			changer.relaxedAnimation = Faces[0];
			changer.nervousAnimation = Faces[1];
			changer.panicAnimation = Faces[2];
			ParticleSystem dust = Particles(player, "dust");
			dust.Play();
			dust.gameObject.AddComponent<ParticleSorter>().SORTING_LAYER = "Players";
		}

		// The MainCamera tag is what makes this object Camera.main.
		Transform camera = Make("Main Camera", 0, 0, null, "MainCamera").transform;
		camera.position = new Vector3(0, 0, -10);
		camera.gameObject.AddComponent<Camera>();
		camera.gameObject.AddComponent<Animator>();
		camera.gameObject.AddComponent<FollowPlayers>();
		camera.gameObject.AddComponent<CameraZoom>().bias = 0.5f;
		GameObject bar = Make("ProgressBar", 0, 4, camera);
		bar.AddComponent<SpriteRenderer>().bounds.size = new Vector3(8, 0.3f, 0);
		// The bar is 8 wide and centred under the camera, so the Marker at local x = -4 starts at
		// its left end; Game prints that x.
		bar.AddComponent<ProgressController>().marker = Make("Marker", -4, 4, camera);

		// Spawn delays are 2.5, 3 and 4 s. Barrels and rocks differ only in name, tag, delay and
		// break force.
		Spawner<RocketPickup>(prefabs, "rocketPickup", "PropRocket", 2500);
		Spawner<ObstacleBreaker>(prefabs, "barrel", "PropBarrel", 3000).FORCE_ON_BREAK = 2000;
		Spawner<ObstacleBreaker>(prefabs, "rock", "PropRock", 4000).FORCE_ON_BREAK = 3000;

		// Width 0 leaves the ground tile without a collider; its sprite is then resized to 8 by 2.
		Rigidbody2D ground = Body(Make("ground", 0, 0, prefabs), 0, 0, 1).rigidbody2D;
		ground.renderer.bounds.size = new Vector3(8, 2, 0);
		ground.gameObject.AddComponent<SetSortingLayer>().sortingLayerName = "Ground";
		ground.gameObject.AddComponent<RendererLayer>();
		ContinuousPropSpawner tiles = Make("Ground", 0, -4.5f).AddComponent<ContinuousPropSpawner>();
		tiles.Prop = ground;
		tiles.BUFFER_DISTANCE = 20;

		BackgroundPropSpawner clouds = Make("Clouds", 30, 15).AddComponent<BackgroundPropSpawner>();
		clouds.Prop = new[] { Body(Make("cloud", 0, 0, prefabs), 0, 0, 1).rigidbody2D };
		clouds.YVar = 2;
		clouds.VelocityXMin = -4;
		clouds.VelocityXMax = -2;
		clouds.SpawnDelayMillis = 3000;
		clouds.KillX = -30;
		clouds.KillY = -100;
		BackgroundPropSpawnerPosBased hills = Make("Hills", 0, 10).AddComponent<BackgroundPropSpawnerPosBased>();
		hills.Prop = Body(Make("hill", 0, 0, prefabs), 0, 0, 1).rigidbody2D;
		hills.Prop.renderer.bounds.size = new Vector3(20, 4, 0);
		hills.VelocityX = -1;
		hills.KillX = -40;
		hills.KillY = -100;

		GameObject walls = Make("Walls", 0, 0);
		walls.AddComponent<HitBoxUpdater>().BUFFER_DISTANCE = 20;
		Make("TopWall", 0, 4.5f, walls.transform).AddComponent<BoxCollider2D>();
		Make("BottomWall", 0, -4.5f, walls.transform).AddComponent<BoxCollider2D>();
		GameObject sky = Make("Sky", 0, 0);
		// A plain Renderer gives Sky the material whose texture offset Game prints.
		sky.AddComponent<Renderer>();
		sky.AddComponent<ParallaxController>().SCROLL_SPEED = 0.02f;
		GameObject trees = Make("Trees", 0, -2);
		trees.AddComponent<Renderer>();
		trees.AddComponent<MovingParallaxController>();

		GameObject popup = Make("popup", 0, 0, prefabs);
		// One "GO!" template serves both the start popup and the end popup.
		popup.AddComponent<TextMesh>().text = "GO!";
		popup.AddComponent<Renderer>();
		Make("StartPopup", 0, 0).AddComponent<PopupMaker>().popupPrefab = popup;

		GameObject goat = Make("goat", 0, 0, prefabs);
		goat.AddComponent<GoatGrabPlayers>();
		goat.AddComponent<AudioSource>().clip = Clip("bleat", 600);
		goat.AddComponent<PlayAudio>();
		// The head sits at (0, 1) under the neck at (-1, 1), which puts it at (-1, 2) from the
		// goat.
		Make("GoatHead", 0, 1, Make("GoatNeck", -1, 1, goat.transform).transform);
		GameObject end = Make("EndGame", 0, 0);
		EndGameScene ending = end.AddComponent<EndGameScene>();
		ending.finishDistance = 600;
		ending.sting = Sting;
		ending.mainMenuMusic = MenuMusic;
		ending.goatPrefab = goat;
		PopupMaker endPopup = end.AddComponent<PopupMaker>();
		endPopup.popupPrefab = popup;
		endPopup.playOnAwake = false;
		endPopup.stayTime = 5;
		Make("RaceMusic", 0, 0).AddComponent<MusicLoader>().music = RaceMusic;

		Make("Speaker", -6, 3, null, "Shakey");
		// Game reads the y of the first Speaker that GameObject.Find meets, which is the one made
		// first, at x = -6.
		Make("Speaker", 6, 3, null, "Shakey");
		ShakeyShakeScript shaker = Make("Shaker", 0, 0).AddComponent<ShakeyShakeScript>();
		shaker.SHAKE_BY_TAG = true;
		// Component.tag has no setter, so this writes the script's own tag member, not the
		// GameObject's tag.
		shaker.tag = "Shakey";
	}

	// A prop spawned ahead of the leader: a body with a box collider, a blank sprite and T; obstacles have a sound and debris.
	private static T Spawner<T>(Transform prefabs, string name, string tag, float delayMillis) where T : MonoBehaviour, new()
	{
		GameObject prop = Body(Make(name, 0, 0, prefabs, tag), 1, 1, 1);
		// Obstacles get their sound and debris before T, so T's Awake finds them.
		if (typeof(T) == typeof(ObstacleBreaker))
		{
			prop.AddComponent<AudioSource>();
			Particles(prop, "debris");
		}
		T script = prop.AddComponent<T>();
		ScatteredPropSpawner spawner = Make(name + "Spawner", 0, 0).AddComponent<ScatteredPropSpawner>();
		spawner.Template = prop;
		spawner.BUFFER_DISTANCE = 25;
		spawner.XVar = 5;
		spawner.YVar = 2.5f;
		spawner.SpawnDelayMillis = delayMillis;
		spawner.SpawnDelayFuzzMillis = 1000;
		return script;
	}

	private static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged")
	{
		GameObject made = new GameObject(name) { tag = tag };
		// The parent is set first, so x and y are local to it; a null parent makes them world
		// coordinates.
		made.transform.parent = parent;
		made.transform.localPosition = new Vector3(x, y, 0);
		return made;
	}

	// A body of that mass and a blank sprite; a box collider of that size unless it is 0 wide.
	private static GameObject Body(GameObject made, float width, float height, float mass)
	{
		made.AddComponent<Rigidbody2D>().mass = mass;
		made.AddComponent<SpriteRenderer>().bounds.size = new Vector3(width, height, 0);
		if (width > 0) made.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return made;
	}

	private static ParticleSystem Particles(GameObject parent, string name)
	{
		GameObject made = Make(name, 0, 0, parent.transform);
		made.AddComponent<Renderer>();
		return made.AddComponent<ParticleSystem>();
	}

	// A placeholder sound: a tone of that frequency, beating twice a second, or silence at 0.
	private static AudioClip Clip(string name, float frequency)
	{
		// Two seconds at 8000 samples a second gives 16000 samples, peaking at 0.02. The envelope
		// |sin(2πn/8000)| first peaks at n = 2000 and 6000.
		return new AudioClip { name = name, samples = Enumerable.Range(0, AudioSource.SAMPLE_RATE * 2).Select(n =>
			(float)(0.02 * Math.Sin(2 * Math.PI * frequency * n / AudioSource.SAMPLE_RATE) * Math.Abs(Math.Sin(2 * Math.PI * n / AudioSource.SAMPLE_RATE)))).ToArray() };
	}
}
