/*
 * Tests that drive the game as a whole through a Game object: each Step string begins with how
 * many frames to run, followed by the inputs held during them, and every printed line (menu rows,
 * scene loads as "== name", popups, music, events) goes to one StringWriter. Menu and Race build a
 * game, and the finders below read the live scene by object name, tag or component. InterSceneVars
 * is static and outlives a test, so each test sets the seat counts it needs before calling Menu or
 * Race. Assertions check the last printed line, the loaded scene name, and positions, velocities
 * and flags after a set number of frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each thing the game does, through the start's scenes and frames, then the rules those rest on.
public class GameTests
{
	/// <summary>
	/// xUnit makes a new GameTests instance for each test, so each test starts with an empty
	/// writer; every Game built here prints into it and LastLine reads it back.
	/// </summary>
	private StringWriter output = new StringWriter();

	private Game Menu()
	{
		return new Game(output);
	}

	/// <summary>
	/// The seats must be set before the Game is built; the Enter press then runs the first menu
	/// button, Start, which loads the "Default" race scene, and the frame after it has no input.
	/// </summary>
	private Game Race(int people, int computers)
	{
		InterSceneVars.NumberOfPlayers = people;
		InterSceneVars.NumberOfAI = computers;
		Game game = Menu();
		game.Step("1 Menu_EnterKey");
		game.Step("1");
		return game;
	}

	/// <summary>
	/// Returns null for a seat that the race removed, as for seat 4 in a three-racer race.
	/// </summary>
	private static GameObject Player(int number) { return GameObject.Find("player" + number); }
	private static PlayerController Racer(int number) { return Player(number).GetComponent<PlayerController>(); }
	private static void Place(int number, float x, float y) { Player(number).transform.position = new Vector3(x, y, 0); }
	private static string Face(int number) { return Player(number).GetComponentInChildren<Animator>().runtimeAnimatorController.name; }

	private static GameObject Spawn(string template, Vector3 position)
	{
		// Copies the template of the first spawner whose template has this name, so a test can put
		// a pickup or obstacle exactly where it wants; First throws if no spawner has it.
		GameObject prefab = UnityEngine.Object.FindObjectsOfType<ScatteredPropSpawner>().First(s => s.Template.name == template).Template;
		return (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
	}

	// One step of input, then a frame with none, as a player lets go of the key.
	private static void Press(Game game, string input)
	{
		game.Step("1 " + input);
		game.Step("1");
	}

	/// <summary>
	/// The second Trim drops a trailing '\r' left by Windows line endings after the split on '\n'.
	/// </summary>
	private string LastLine() { return output.ToString().Trim().Split('\n').Last().Trim(); }

	[Fact]
	public void MenuMovesTheRedSelectionAndRunsTheSelectedButton()
	{
		InterSceneVars.NumberOfPlayers = 1;
		Game game = Menu();
		// Starting on Start, Player1_Keys=-1 and then Player1_Vert=-1 each move the selection one
		// button right, to "1 Computer"; Menu_ArrowKeys=1 moves it back to "1 player", and fire
		// runs that button, raising it to 2.
		Press(game, "Player1_Keys=-1");
		Press(game, "Player1_Vert=-1");
		Assert.Equal("menu: Start | 1 player | [1 Computer] | Controls | Credits", LastLine());
		Press(game, "Menu_ArrowKeys=1");
		Press(game, "Player1_KeyFire");
		Assert.Equal("menu: Start | [2 player] | 1 Computer | Controls | Credits", LastLine());
	}

	[Fact]
	public void SeatButtonsCyclePlayersAndTheComputersTheSeatsAllow()
	{
		InterSceneVars.NumberOfPlayers = 4;
		Game game = Menu();
		// From a seat count of 4, Enter wraps the players button to 1, and it then counts 2, 3, 4
		// and wraps to 1 again.
		Press(game, "Player1_Keys=-1");
		foreach (string players in new[] { "1 player", "2 player", "3 player", "4 player", "1 player" })
		{
			Press(game, "Menu_EnterKey");
			Assert.Contains("[" + players + "]", LastLine());
		}
		Press(game, "Player1_Keys=-1");
		// With one person seated, the computers button runs 2, 3 and then wraps to 1.
		foreach (string computers in new[] { "2 Computer", "3 Computer", "1 Computer" })
		{
			Press(game, "Menu_EnterKey");
			Assert.Contains("[" + computers + "]", LastLine());
		}
	}

	[Fact]
	public void SeatLimitsKeepTwoToFourRacers()
	{
		InterSceneVars.NumberOfPlayers = 3;
		InterSceneVars.NumberOfAI = 1;
		// With 3 people, a second computer would make 5 racers, so the count wraps to 0.
		InterSceneVars.NumberOfAI++;
		Assert.Equal(0, InterSceneVars.NumberOfAI);
		// Going below 0 wraps to the most computers that still fit, 4 - 3 = 1.
		InterSceneVars.NumberOfAI--;
		Assert.Equal(1, InterSceneVars.NumberOfAI);
		// Adding a fourth person with one computer seated would make 5 racers, so the computer
		// count drops to 0.
		InterSceneVars.NumberOfPlayers = 4;
		Assert.Equal(0, InterSceneVars.NumberOfAI);
		// One person and no computers would be a single racer, so one computer is added.
		InterSceneVars.NumberOfPlayers = 1;
		Assert.Equal(1, InterSceneVars.NumberOfAI);
		// With one person, setting 0 computers wraps to the most that fit, 3.
		InterSceneVars.NumberOfAI = 0;
		Assert.Equal(3, InterSceneVars.NumberOfAI);
	}

	[Fact]
	public void ControlsAndCreditsOpenTheirSceneAndGoBack()
	{
		Game game = Menu();
		foreach (string scene in new[] { "Controls", "Credits" })
		{
			// The menu selects Start again after each return, so three moves reach Controls and
			// four reach Credits.
			Press(game, "Player1_Keys=-1");
			Press(game, "Player1_Keys=-1");
			Press(game, "Player1_Keys=-1");
			if (scene == "Credits") Press(game, "Player1_Keys=-1");
			Press(game, "Menu_EnterKey");
			Assert.Equal("menu: [Back]", LastLine());
			Assert.Equal(scene, Application.loadedLevelName);
			Press(game, "Menu_EnterKey");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}
		// After two scene changes and two returns there is still exactly one PersistanceScript, so
		// loading MainMenu again does not add a second one.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<PersistanceScript>());
	}

	[Fact]
	public void StartingARaceSeatsComputersAndHidesTheEmptySeats()
	{
		Race(1, 2);
		Assert.Equal("Default", Application.loadedLevelName);
		Assert.Equal(new[] { false, true, true }, new[] { 1, 2, 3 }.Select(n => Racer(n).IS_AI));
		Assert.Null(Player(4));
	}

	[Fact]
	public void ARaceNotReachedThroughTheMenuGoesBackToIt()
	{
		Game game = Menu();
		// Loading the race without the menu flag sends the game back to MainMenu within two
		// frames; the "\r" is removed so the expected text matches on any platform.
		InterSceneVars.WentThruMenu = false;
		Application.LoadLevel("Default");
		game.Step("2");
		Assert.EndsWith("== Default\n== MainMenu", output.ToString().Trim().Replace("\r", ""));
	}

	[Fact]
	public void PeopleSteerAndTheLaggingRacerIsPushedHarder()
	{
		Game game = Race(2, 0);
		// Positive Keys moves a racer up and negative Vert moves one down; after 20 frames racer 1
		// is above 1.2 and racer 2 below -0.8.
		game.Step("20 Player1_Keys=1 Player2_Vert=-1");
		Assert.True(Player(1).transform.position.y > 1.2f && Player(2).transform.position.y < -0.8f);
		// With both stopped and racer 2 placed 50 behind, one frame gives the lagging racer twice
		// the leader's forward velocity, to 3 decimal places.
		Place(2, Player(1).transform.position.x - 50, 0);
		Player(1).rigidbody2D.velocity = Player(2).rigidbody2D.velocity = Vector2.zero;
		game.Step("1");
		Assert.Equal(2 * Player(1).rigidbody2D.velocity.x, Player(2).rigidbody2D.velocity.x, 3);
	}

	[Fact]
	public void APickedUpRocketIsFiredSticksToTheRacerItHitsBoostsAndExplodes()
	{
		Game game = Race(2, 0);
		Place(2, 8, 1);
		// The pickup is placed on racer 1, so the next frame collects it: the weapon becomes
		// Missile, the "rocket" child is shown, and no PropRocket remains.
		Spawn("rocketPickup", Player(1).transform.position);
		game.Step("1");
		Assert.True(Racer(1).activeWeapon == PlayerController.AbilityType.Missile && Player(1).transform.FindChild("rocket").gameObject.activeInHierarchy);
		Assert.Empty(GameObject.FindGameObjectsWithTag("PropRocket"));
		Press(game, "Player1_KeyFire");
		Assert.True(Racer(1).activeWeapon == -1 && GameObject.FindGameObjectsWithTag("FlyingRocket").Length == 1);
		// Racer 2 sits 8 ahead and 1 up, in the rocket's path, so within 25 frames it carries the
		// rocket and shows the "panic" face while the shooter does not.
		game.Step("25");
		Assert.True(Racer(2).hasMissileUpBum && !Racer(1).hasMissileUpBum);
		Assert.Equal("panic", Face(2));
		float lead = Player(2).transform.position.x - Player(1).transform.position.x;
		// Over the next 120 frames the carried rocket pushes racer 2's lead up by more than 5,
		// then explodes: no FlyingRocket is left and the flag is cleared.
		game.Step("120");
		Assert.True(Player(2).transform.position.x - Player(1).transform.position.x > lead + 5);
		Assert.Empty(GameObject.FindGameObjectsWithTag("FlyingRocket"));
		Assert.False(Racer(2).hasMissileUpBum);
	}

	[Fact]
	public void ARocketThatHitsNobodyWrapsBehindTheLastAndMayThenHitItsShooter()
	{
		Game game = Race(2, 0);
		// Racer 2 is moved 20 below the track so the rocket misses it; the rocket must either jump
		// back behind the last racer, lowering its x, or have already hit the shooter, and by 60
		// frames it has hit the shooter.
		Place(2, -3, -20);
		Racer(1).PickupRocket();
		Press(game, "Player1_KeyFire");
		RocketController rocket = UnityEngine.Object.FindObjectOfType<RocketController>();
		game.Step("10");
		Assert.False(Racer(1).hasMissileUpBum);
		float before = rocket.transform.position.x;
		game.Step("20");
		Assert.True(rocket.transform.position.x < before || Racer(1).hasMissileUpBum);
		game.Step("30");
		Assert.True(Racer(1).hasMissileUpBum);
	}

	[Fact]
	public void ComputersRunATaskEachFrameAndNameIt()
	{
		Game game = Race(1, 3);
		game.Step("150");
		// The last assertion only requires at least one of these task names to be registered.
		string[] tasks = { "TaskWander", "TaskFindPropPropRocket", "TaskFindPropPropBarrel", "TaskFindPropPropRock", "TaskFindPropPlayerCollidable", "TaskUseMissile", "TaskAvoidMissile" };
		Assert.All(new[] { 2, 3, 4 }, n => Assert.StartsWith("AI_", Racer(n).TopText));
		Assert.Contains(tasks, Registries.AiTaskRegistry.IsRegistered);
	}

	/// <summary>
	/// Stands in for a real task: it returns fixed answers to the two checks and records whether
	/// Execute ran; it is built with no racer.
	/// </summary>
	private class Fake : AITask
	{
		public bool can, should, ran;
		public Fake(bool can, bool should) : base(null) { this.can = can; this.should = should; }
		public override bool CanExecute() { return can; }
		public override bool ShouldExecute() { return should; }
		public override void Execute() { ran = true; }
	}

	[Fact]
	public void TheTaskListRunsTheFirstTaskByPriorityThatCanAndShould()
	{
		AITaskList list = new AITaskList();
		Fake[] tasks = { new Fake(false, true), new Fake(true, false), new Fake(true, true), new Fake(true, true) };
		// Tasks are added with priorities 1 to 4. The first cannot run and the second should not,
		// so the third runs; the fourth also qualifies but stays unrun, because ExecuteNext runs
		// only one task.
		for (int i = 0; i < tasks.Length; i++) list.Add(i + 1, tasks[i]);
		list.ExecuteNext();
		Assert.Equal(new[] { false, false, true, false }, tasks.Select(t => t.ran));
	}

	[Fact]
	public void TasksAvoidOnlyNearRocketsBehindAimAndFireOnlyArmedAndNeverTargetThemselves()
	{
		Game game = Race(1, 3);
		Place(1, 10, 0);
		Place(2, 0, 0);
		Place(3, 0, 5);
		Place(4, 0, -5);
		PlayerController me = Racer(2);
		// Racer 2 sits at (0, 0) with racer 1 ahead at x 10. A rocket at (-2, 0.5) is close behind
		// and is avoided; moving it to y 3 takes it out of range, and moving it to x 2 puts it
		// ahead, and in both cases it is ignored.
		GameObject rocket = new GameObject("rocket") { tag = "FlyingRocket" };
		rocket.transform.position = new Vector3(-2, 0.5f, 0);
		Assert.True(new TaskAvoidMissile(me).ShouldExecute());
		rocket.transform.position = new Vector3(-2, 3, 0);
		Assert.False(new TaskAvoidMissile(me).ShouldExecute());
		rocket.transform.position = new Vector3(2, 0.5f, 0);
		Assert.False(new TaskAvoidMissile(me).ShouldExecute());

		// With no weapon neither missile task can run; after PickupRocket both can, and using it
		// is wanted at once.
		me.activeWeapon = -1;
		Assert.False(new TaskAimMissile(me).CanExecute() || new TaskUseMissile(me).CanExecute());
		me.PickupRocket();
		Assert.True(new TaskAimMissile(me).CanExecute() && new TaskUseMissile(me).CanExecute());
		Assert.True(new TaskUseMissile(me).ShouldExecute());

		// All the other racers are moved to x 10, with racer 1 nearly level with racer 2, so the
		// search must pick racer 1 as its target and never racer 2 itself.
		Place(1, 10, 0.05f);
		Place(3, 10, 5);
		Place(4, 10, -5);
		new TaskFindProp(me, "PlayerCollidable").Execute();
		Assert.True(Registries.AiTargetRegistry.IsRegistered(Player(1)));
		Assert.False(Registries.AiTargetRegistry.IsRegistered(Player(2)));

		// The rocket behind is dodged, not a nearer one ahead.
		rocket.transform.position = new Vector3(9, 0.5f, 0);
		// Racer 1 is at y 0.05 and the rocket behind it is at y 0.5, so it dodges downward and its
		// y velocity goes negative.
		new GameObject("rocket ahead") { tag = "FlyingRocket" }.transform.position = new Vector3(11, 0, 0);
		new TaskAvoidMissile(Racer(1)).Execute();
		game.Step("1");
		Assert.True(Racer(1).rigidbody2D.velocity.y < 0);
	}

	[Fact]
	public void BreakingAnObstaclePushesTheRacerBackAndHidesIt()
	{
		Game game = Race(2, 0);
		game.Step("10");
		float speed = Player(1).rigidbody2D.velocity.x;
		// The barrel is placed 1 unit ahead of a racer already moving, so within two frames the
		// racer loses more than 2 of x velocity and the barrel's renderer and collider are off.
		GameObject barrel = Spawn("barrel", Player(1).transform.position + new Vector3(1, 0, 0));
		game.Step("2");
		Assert.True(Player(1).rigidbody2D.velocity.x < speed - 2);
		Assert.False(barrel.GetComponent<Renderer>().enabled || barrel.collider2D.enabled);
		Assert.InRange(barrel.GetComponent<AudioSource>().pitch, 0.5f, 1.5f);
		// The particles start within the following five frames, and the break is printed.
		game.Step("5");
		Assert.True(barrel.GetComponentInChildren<ParticleSystem>().time > 0);
		Assert.Contains("a barrel breaks", output.ToString());
	}

	[Fact]
	public void TheTrackFollowsTheLeaderAndTheLast()
	{
		Game game = Race(2, 0);
		game.Step("200");
		// The racers are placed 20 apart at x 300 and 280, and after three frames the track has
		// been rebuilt around them.
		Place(1, 300, 0);
		Place(2, 280, 0);
		game.Step("3");
		PlayerWatcher watcher = UnityEngine.Object.FindObjectOfType<PlayerWatcher>();
		Assert.True(watcher.GetPlayerInFirst() == Player(1) && watcher.GetPlayerInLast() == Player(2));
		float[] ground = UnityEngine.Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.name == "ground").Select(b => b.transform.position.x).OrderBy(x => x).ToArray();
		// Ground pieces all lie ahead of 252 and sit exactly 8 apart; props lie ahead of 255.
		Assert.True(ground.Length > 3 && ground[0] > 280 - 20 - 8);
		Assert.All(ground.Zip(ground.Skip(1), (a, b) => b - a), gap => Assert.Equal(8, gap, 2));
		Assert.All(new[] { "PropRocket", "PropBarrel", "PropRock" }.SelectMany(GameObject.FindGameObjectsWithTag), p => Assert.True(p.transform.position.x > 280 - 25));
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<Rigidbody2D>(), b => b.name == "cloud" && b.velocity.x < 0);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<Rigidbody2D>(), b => b.name == "hill" && b.velocity.x < 0);
		// The top wall's width follows the spread: 20 between first and last, plus 40.
		Assert.Equal(20 + 40, GameObject.Find("TopWall").GetComponent<BoxCollider2D>().size.x, 0);
	}

	[Fact]
	public void TheCameraFollowsAndFitsTheRacersAndTheLayersScroll()
	{
		Game game = Race(2, 0);
		// With racers near x 40 and 10, the camera centres at about 25 and its orthographic size
		// is about half the 30 spread plus 0.5, that is 15.5.
		Place(1, 40, 0);
		Place(2, 10, 0);
		game.Step("2");
		Camera camera = Camera.main;
		float first = Player(1).transform.position.x, last = Player(2).transform.position.x;
		Assert.Equal((first + last) / 2, camera.transform.position.x, 0);
		Assert.Equal((first - last) / 2 + 0.5f, camera.orthographicSize, 0);
		// The sky's texture offset scrolls at 0.02 per second of game time.
		Assert.Equal(Time.time * 0.02f, GameObject.Find("Sky").GetComponent<Renderer>().material.mainTextureOffset.x, 3);
		Assert.True(GameObject.Find("Trees").GetComponent<Renderer>().material.mainTextureOffset.x > 10);
	}

	[Fact]
	public void FacesFollowThePlaceAndTheMarkerTheLeader()
	{
		Game game = Race(1, 3);
		// Controllers are disabled so the placed racers stay put; faces go by place: panic for the
		// leader, nervous for the middle two, relaxed for the last.
		foreach (PlayerController racer in UnityEngine.Object.FindObjectsOfType<PlayerController>()) racer.enabled = false;
		Place(1, 100, 0);
		Place(2, 90, 0);
		Place(3, 80, 0);
		Place(4, 70, 0);
		game.Step("1");
		Assert.Equal(new[] { "panic", "nervous", "nervous", "relaxed" }, new[] { 1, 2, 3, 4 }.Select(Face));
		// The marker maps the leader's x from 0 to 600 onto -4 to 4; at x 100 this is -4 + 800 /
		// 600, about -2.67.
		Assert.Equal(-4 + 8 * Player(1).transform.position.x / 600, Camera.main.transform.FindChild("Marker").localPosition.x, 2);
	}

	[Fact]
	public void AtTheFinishTheGoatGrabsTheFrontAndOnlyTheHindmostLives()
	{
		Game game = Race(2, 0);
		// The finish is shortened to 30 and racer 1 is put 10 behind, so RunOut reaches the end
		// with racer 2 in front.
		UnityEngine.Object.FindObjectOfType<EndGameScene>().finishDistance = 30;
		Place(1, -10, 0);
		game.RunOut();
		string[] events = { "music: sting", "the goat grabs player2", "popup: RED LIVES", "== MainMenu", "music: menu music" };
		string printed = output.ToString();
		Assert.All(events, e => Assert.Contains(e, printed));
		// Sorting by last occurrence must give back the listed order, so the sting, the grab, the
		// popup, the return to MainMenu and the menu music are printed in that order.
		Assert.Equal(events, events.OrderBy(e => printed.LastIndexOf(e)));
	}

	[Fact]
	public void TheMusicPlayerLivesOnAndFadesIntoTheNextClip()
	{
		Game game = Menu();
		AudioSource music = PersistanceScript.Instance.audio;
		// After Enter, within 10 frames the pitch drops below 1 before the clip changes; by 70
		// frames the race music plays at pitch 1 on the same AudioSource, which survived the scene
		// change.
		Press(game, "Menu_EnterKey");
		game.Step("10");
		Assert.True(music.pitch < 1 && music.clip != Scenes.RaceMusic);
		game.Step("60");
		Assert.True(music.pitch == 1 && music.clip == Scenes.RaceMusic && PersistanceScript.Instance.audio == music);

		GameObject goat = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Object.FindObjectOfType<EndGameScene>().goatPrefab, Vector3.zero, Quaternion.identity);
		float[] spectrum = new float[256];
		// The goat's Play message must produce sound, so at least one spectrum band is above 0.
		goat.SendMessage("Play");
		goat.GetComponent<AudioSource>().GetSpectrumData(spectrum, 0, FFTWindow.BlackmanHarris);
		Assert.Contains(spectrum, s => s > 0);
	}

	[Fact]
	public void APopupFadesInStaysAndFadesOutWithItsText()
	{
		Game game = Race(2, 0);
		// The one TextMesh parented to the camera is the start popup.
		TextMesh popup = UnityEngine.Object.FindObjectsOfType<TextMesh>().Single(t => t.transform.parent == Camera.main.transform);
		Assert.Equal("GO!", popup.text);
		// Alpha starts below 0.2, is above 0.9 after 40 frames and between 0.01 and 0.9 after 80,
		// and by 110 frames the popup has been destroyed, which Unity's == reports as equal to
		// null.
		Assert.True(popup.renderer.material.color.a < 0.2f);
		game.Step("40");
		Assert.True(popup.renderer.material.color.a > 0.9f);
		game.Step("40");
		Assert.InRange(popup.renderer.material.color.a, 0.01f, 0.9f);
		game.Step("30");
		Assert.True(popup == null);
		// Any popup text is also printed, as "popup: " followed by the text.
		UnityEngine.Object.FindObjectOfType<EndGameScene>().GetComponent<PopupMaker>().Popup("HELLO");
		game.Step("1");
		Assert.EndsWith("popup: HELLO", output.ToString().Trim());
	}

	[Fact]
	public void ObjectsShakeWithTheMusicZFollowsYAndLayersAreSorted()
	{
		Game game = Race(2, 0);
		Assert.False(Screen.showCursor);
		GameObject stand = new GameObject("stand");
		stand.transform.position = new Vector3(5, 5, 0);
		GameObject onStand = new GameObject("on stand");
		// The child sits 1 to the right of a stand at (5, 5), so it starts at x 6; while shaken to
		// the music it must stay within 2 of that.
		onStand.transform.parent = stand.transform;
		onStand.transform.localPosition = new Vector3(1, 0, 0);
		new GameObject("stand shaker").AddComponent<ShakeyShakeScript>().objects = new[] { onStand };
		game.Step("80");
		GameObject speaker = GameObject.Find("Speaker");
		float moved = 0;
		// The loop's increment runs one frame after each reading, so 25 frames are sampled and the
		// speaker must move more than 0.01 from y 3.
		for (int i = 0; i < 25; i++, game.Step("1")) moved = Math.Max(moved, Math.Abs(speaker.transform.position.y - 3));
		Assert.True(moved > 0.01f);
		Assert.True(Math.Abs(onStand.transform.position.x - 6) < 2);
		// Each racer's z is kept equal to its y, to one decimal place.
		Assert.Equal(Player(1).transform.position.y, Player(1).transform.position.z, 1);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<SpriteRenderer>(), r => r.sortingLayerName == "Ground" && r.sortingOrder == -1);
		Renderer dust = Player(1).transform.FindChild("dust").GetComponent<Renderer>();
		Assert.True(dust.sortingLayerName == "Players" && dust.sortingOrder == 2);
	}
}
