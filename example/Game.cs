using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// The start: plays the engine's part on the stand-in of stubs/UnityEngine. It builds each scene that
// Application.LoadLevel names (Scenes), runs the frames, feeds the input read from standard input, one step a line
// ("<frames> [<axis>=<value> | <button>] ..."), plays the animation events, and prints what a player would see.
public class Game
{
	public const int FRAME_LIMIT = 20000;
	private const int GOAT_ARRIVAL_FRAMES = 50;
	private TextWriter output;
	private int sceneFrame;
	private bool raced;
	private AudioClip music;
	private GameObject goat;
	private int goatFrame;
	private HashSet<GameObject> popups = new HashSet<GameObject>();
	private HashSet<GameObject> broken = new HashSet<GameObject>();

	public Game(TextWriter output)
	{
		this.output = output;
		// This is set before LoadLevel because the engine calls it when the pending level loads at
		// the end of a frame.
		Engine.SceneBuilder = Load;
		Application.LoadLevel("MainMenu");
		// LoadLevel only queues the level, so this frame ends by building MainMenu, and sceneFrame
		// is left at 0.
		Frame();
	}

	public static void Main()
	{
		Game game = new Game(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null) game.Step(line);
		game.RunOut();
	}

	// One step of input: for that many frames each named axis holds its value; each named button is pressed on the first.
	public void Step(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// Words after the count with exactly one '=' are axes, and words without '=' are buttons,
		// so a=b=c is neither. For "30 a=0.5 b", a holds 0.5 for 30 frames, b is down on the first
		// frame only, and then a goes back to 0.
		string[][] axes = words.Skip(1).Select(w => w.Split('=')).Where(a => a.Length == 2).ToArray();
		foreach (string[] axis in axes) Input.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
		foreach (string button in words.Skip(1).Where(w => !w.Contains('='))) Input.PressButton(button);
		// A count of zero or less runs no frames. Buttons pressed then stay down into the next
		// step's first frame, because Input clears them only at the end of a frame.
		for (int i = int.Parse(words[0]); i > 0; i--) Frame();
		foreach (string[] axis in axes) Input.SetAxis(axis[0], 0);

		MenuButtonScript menu = UnityEngine.Object.FindObjectOfType<MenuButtonScript>();
		// The menu is printed only once a frame has run in the current scene. A button whose green
		// is 0, such as the red that Scenes gives every button, is shown in brackets.
		if (menu != null && sceneFrame > 0) output.WriteLine("menu: " + string.Join(" | ", menu.Buttons.Select(b => b.color.g == 0 ? "[" + b.text + "]" : b.text)));
	}

	// With no more input: on until the race has ended and MainMenu has loaded again, or the frame limit.
	public void RunOut()
	{
		// This stops once the race has loaded and MainMenu is back; Step("50") then runs one more
		// second and prints the menu.
		for (int i = 0; i < FRAME_LIMIT && !(raced && Application.loadedLevelName == "MainMenu"); i++) Frame();
		Step("50");
	}

	private void Load(string scene)
	{
		output.WriteLine("== " + scene);
		raced |= scene == "Default";
		sceneFrame = 0;
		Scenes.Build(scene);
	}

	private void Frame()
	{
		sceneFrame++;
		Engine.Frame();
		AudioSource source = PersistanceScript.Instance == null ? null : PersistanceScript.Instance.GetComponent<AudioSource>();
		if (source != null && source.clip != music)
		{
			music = source.clip;
			output.WriteLine("music: " + music.name);
		}
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
			if (Camera.main != null && text.transform.parent == Camera.main.transform && popups.Add(text.gameObject)) output.WriteLine("popup: " + text.text);
		foreach (ObstacleBreaker obstacle in UnityEngine.Object.FindObjectsOfType<ObstacleBreaker>())
			if (!obstacle.renderer.enabled && broken.Add(obstacle.gameObject)) output.WriteLine("a " + obstacle.name + " breaks");
		PlayAnimationEvents();
		if (Application.loadedLevelName == "Default" && sceneFrame > 0 && sceneFrame % 50 == 0) PrintRace();
	}

	// The goat's animation: it comes, bleats and grabs the racers.
	private void PlayAnimationEvents()
	{
		GoatGrabPlayers arrived = UnityEngine.Object.FindObjectOfType<GoatGrabPlayers>();
		// goatFrame counts frames since the present goat object was first found and restarts when
		// that object vanishes or is replaced. It keeps counting past 50, so Play and GrabPlayers
		// are sent once per goat.
		if (arrived == null || arrived.gameObject != goat) goatFrame = 0;
		goat = arrived == null ? null : arrived.gameObject;
		if (goat == null || ++goatFrame != GOAT_ARRIVAL_FRAMES) return;
		goat.SendMessage("Play");
		goat.SendMessage("GrabPlayers");
		// The grabbed racers are the PlayerCollidable objects that have a parent after
		// GrabPlayers.
		output.WriteLine("the goat grabs " + string.Join(", ", GameObject.FindGameObjectsWithTag("PlayerCollidable").Where(p => p.transform.parent != null).Select(p => p.name)));
	}

	private void PrintRace()
	{
		Camera camera = Camera.main;
		Func<string, string> props = tag => GameObject.FindGameObjectsWithTag(tag).Count(p => p.GetComponent<Renderer>().enabled) + " " + tag;
		output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}s camera x={1:0.0} size={2:0.0} marker={3:0.00} sky={4:0.00} speaker y={5:0.00}; {6}, {7}, {8}, {9} rockets flying, {10} ground, {11} background",
			sceneFrame / 50, camera.transform.position.x, camera.orthographicSize, camera.transform.FindChild("Marker").localPosition.x,
			GameObject.Find("Sky").GetComponent<Renderer>().material.mainTextureOffset.x, GameObject.Find("Speaker").transform.position.y,
			props("PropRocket"), props("PropBarrel"), props("PropRock"), GameObject.FindGameObjectsWithTag("FlyingRocket").Length,
			UnityEngine.Object.FindObjectsOfType<Rigidbody2D>().Count(b => b.name == "ground"),
			UnityEngine.Object.FindObjectsOfType<Rigidbody2D>().Count(b => b.name == "cloud" || b.name == "hill")));
		foreach (PlayerController racer in UnityEngine.Object.FindObjectsOfType<PlayerController>())
		{
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  P{0} x={1:0.0} y={2:0.0} {3}{4}{5} face={6} \"{7}\"", racer.PLAYER_NUM,
				racer.transform.position.x, racer.transform.position.y, racer.IS_AI ? "computer" : "person",
				racer.activeWeapon == PlayerController.AbilityType.Missile ? " armed" : "", racer.hasMissileUpBum ? " rocket-attached" : "",
				racer.GetComponentInChildren<Animator>().runtimeAnimatorController?.name, racer.TopText));
		}
	}
}
