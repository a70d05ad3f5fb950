using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the scripts share static state, as in Unity: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every one: Host.Load empties
	/// the scene and coroutines, and the statics tests change go back to known values.
	/// </summary>
	public ScriptTests() {
		Host.Load("pista");
		Application.levels = new[] { "menu", "loading", "pista" };
		PlayerCar.puntos = null;
		Application.platform = RuntimePlatform.LinuxPlayer;
	}

	// the World object with its level image all of one colour, as the scene holds it
	static createlevel World(float red, float green, string piezas, params GameObject[] prefabs) {
		Texture2D image = new Texture2D(2048, 1);
		for (int x = 0; x < 2048; x++) image.SetPixel(x, 0, new Color(red, green, 0));
		createlevel level = new GameObject("World").AddComponent<createlevel>();
		level.levelImagen = image;
		level.piezasDelNivel = piezas;
		level.piezas = prefabs;
		// Halfway between white and these two gives (1, 0.5, 1) and (0.5, 1, 1), the colours
		// asserted below.
		level.shadowColor = new Color(1, 0, 1);
		level.shadowColorTransparencia = new Color(0, 1, 1);
		GameObject sun = new GameObject("sun");
		// 90 degrees about x turns forward, (0, 0, 1), to (0, -1, 0), so the sun points straight
		// down.
		sun.transform.localRotation = Quaternion.Euler(90, 0, 0);
		new GameObject("GameManager").AddComponent<GameManager>().sun = sun.transform;
		return level;
	}

	// a flat strip along x, lying in the ground as an imported model does
	static GameObject Strip(string name, Transform parent, float length) {
		GameObject strip = new GameObject(name);
		strip.transform.parent = parent;
		strip.transform.localRotation = Quaternion.Euler(-90, 0, 0);
		// One quad, length long and 4 wide (y from -2 to 2), lying flat after the -90 degree turn.
		strip.AddComponent<MeshFilter>().sharedMesh = new Mesh {
			vertices = new[] { new Vector3(0, -2, 0), new Vector3(length, -2, 0), new Vector3(length, 2, 0), new Vector3(0, 2, 0) },
			normals = Enumerable.Repeat(Vector3.forward, 4).ToArray(), triangles = new[] { 0, 1, 2, 0, 2, 3 } };
		strip.AddComponent<MeshRenderer>();
		return strip;
	}

	static string Output(Action action) {
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		action();
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		return output.ToString();
	}

	static void AssertNear(Vector3 expected, Vector3 actual) {
		Assert.True((expected - actual).magnitude < 0.001f, actual.ToString());
	}

	static funcionesUI Menu() {
		funcionesUI menu = new GameObject("menu").AddComponent<funcionesUI>();
		(menu.MainMenuM, menu.LevelSelectM) = (new GameObject("main"), new GameObject("levels"));
		(menu.moregamesAndroid, menu.moregamesWEB) = ("http://android", "http://web");
		GameObject bar = new GameObject("loadingbarback");
		bar.AddComponent<Image>().color = new Color(1, 1, 1, 0);
		new GameObject("loadingbar").transform.parent = bar.transform;
		// One frame so the menu's Start runs before the test presses anything.
		Host.Frame(0.1f);
		return menu;
	}

	[Fact]
	public void LevelBuildLaysPiecesReadsCurvesAndTrack() {
		createlevel level = World(0.75f, 0.5f, "1\n0\n1", new GameObject("piece"));
		level.Tamano = 2;
		Host.Frame(0.1f);
		// Three lines of piezas, one of them 0, are expected to give two pieces, 480 apart with
		// Tamano 2.
		Assert.Equal(2, level.transform.childCount);
		Assert.Equal(0, level.transform.GetChild(0).localPosition.x);
		Assert.Equal(480, level.transform.GetChild(1).localPosition.x);
		// Every pixel is (0.75, 0.5, 0); tablar is expected to start at that red and end near 512.
		Assert.Equal(0.75f, createlevel.tablar[2], 4);
		Assert.Equal(512, createlevel.tablar[2047], 2);
		Assert.Equal(new Vector3(14950, 0, 0), PlayerCar.puntos[299]);
	}

	[Fact]
	public void LevelBuildReadsTheWorldsResources() {
		createlevel level = World(0.5f, 0.5f, string.Empty, new GameObject("piece"));
		// The expectations rest on the "ring" files under Resources beside the program, which
		// Resources.Load reads here.
		level.worldname = "ring";
		Host.Frame(0.1f);
		Assert.Equal(120, level.transform.GetChild(0).localPosition.x);
		Assert.Equal(new[] { new Vector3(), new Vector3(10, 0, 5), new Vector3(20, 1, 5), new Vector3() }, PlayerCar.puntos);
	}

	[Fact]
	public void TrackBendingBendsPiecesUnderWorldOnly() {
		// Kept under "prefabs" rather than World; the last three asserts check the prefab itself
		// gets only the scale.
		GameObject prefab = Strip("road", new GameObject("prefabs").transform, 10);
		prefab.AddComponent<distort>().worldSize = 2;
		Strip("side", prefab.transform, 10).transform.localPosition = new Vector3(5, 3, 4);
		createlevel level = World(0.6f, 0.7f, "1", prefab);
		level.IntensidadDeCurvas = 2;
		Host.Frame(0.1f);
		Transform piece = level.transform.GetChild(0), side = piece.GetChild(0);
		// Reading mesh gives each filter its own copy, so these are the laid piece's vertices, not
		// the prefab's.
		AssertNear(new Vector3(7.033f, -4.34f, 0.5f), piece.GetComponent<MeshFilter>().mesh.vertices[0]);
		AssertNear(new Vector3(-7.162f, 9.26f, 12.5f), side.GetComponent<MeshFilter>().mesh.vertices[0]);
		Assert.Equal(new Vector3(5, 0, 0), side.localPosition);
		Assert.NotNull(side.GetComponent<MeshCollider>());
		Assert.Equal(new Vector3(2, 2, 2), prefab.transform.localScale);
		// The prefab's own vertex 0 is expected as Strip made it, (0, -2, 0).
		Assert.Equal(new Vector3(0, -2, 0), prefab.GetComponent<MeshFilter>().mesh.vertices[0]);
		Assert.Null(prefab.GetComponent<MeshCollider>());
	}

	[Fact]
	public void VertexShadowsDarkenWhatLiesUnderACollider() {
		Color[] Shade(bool sombras) {
			// Each run reloads the scene so the two builds share no objects; the roof spans x -1
			// to 4 at height 5, over the road's start.
			Host.Load("pista");
			GameObject prefab = Strip("road", new GameObject("prefabs").transform, 10);
			prefab.AddComponent<distort>();
			createlevel level = World(0.5f, 0.5f, "1", prefab);
			level.sombras = sombras;
			GameObject roof = Strip("roof", null, 5);
			roof.transform.localPosition = new Vector3(-1, 5, 0);
			roof.AddComponent<MeshCollider>();
			for (int f = 0; f < 15; f++) Host.Frame(0.1f);
			return level.transform.GetChild(0).GetComponent<MeshFilter>().mesh.colors;
		}
		Color[] colors = Shade(true);
		Assert.Equal(Color.white, colors[0]);
		Assert.Equal(new Color(0.25f, 0.25f, 1), colors[3]);
		Assert.Empty(Shade(false));
	}

	[Fact]
	public void LevelBuilderBendingMakesTriggersAndShadesByRenderQueue() {
		World(0.5f, 0.5f, "0");
		GameObject cube = new GameObject("Cube"), rock = new GameObject("Rock");
		rock.transform.localPosition = new Vector3(50, 0, 0);
		foreach (GameObject block in new[] { cube, rock }) {
			// two points on the ground, each under a roof of its own material
			Mesh mesh = new Mesh {
				vertices = new[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(-3, 5, -5), new Vector3(3, 5, -5), new Vector3(0, 5, 5), new Vector3(7, 5, -5), new Vector3(13, 5, -5), new Vector3(10, 5, 5) },
				normals = Enumerable.Repeat(Vector3.up, 8).ToArray() };
			// Two roofs 5 up: at z 0 the first spans x -1.5 to 1.5, over ground vertex 0, the
			// second x 8.5 to 11.5, over vertex 1 at x 10.
			mesh.SetTriangles(new[] { 2, 3, 4 }, 0);
			mesh.SetTriangles(new[] { 5, 6, 7 }, 1);
			block.AddComponent<MeshFilter>().sharedMesh = mesh;
			block.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { renderQueue = 2000 }, new Material { renderQueue = 3000 } };
			block.AddComponent<distort2>();
		}
		// a child with a roof of its own, shaded where it stands and not where its parent stands
		GameObject top = new GameObject("top");
		(top.transform.parent, top.transform.localPosition) = (rock.transform, new Vector3(20, 0, 0));
		// Rock at x 50 plus top at local x 20 puts top's vertex 0 at world x 80, under the middle
		// of its own roof.
		top.AddComponent<MeshFilter>().sharedMesh = new Mesh {
			vertices = new[] { new Vector3(10, 0, 0), new Vector3(7, 5, -5), new Vector3(13, 5, -5), new Vector3(10, 5, 5) },
			normals = Enumerable.Repeat(Vector3.up, 4).ToArray(), triangles = new[] { 1, 2, 3 } };
		top.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { renderQueue = 2000 } };
		Host.Frame(0.1f);
		Assert.True(cube.GetComponent<MeshCollider>().convex && cube.GetComponent<MeshCollider>().isTrigger);
		Assert.False(rock.GetComponent<MeshCollider>().convex || rock.GetComponent<MeshCollider>().isTrigger);
		Color[] colors = cube.GetComponent<MeshFilter>().mesh.colors;
		// Vertex 0, under the queue-2000 roof, is halfway to shadowColor; vertex 1, under the
		// queue-3000 roof, halfway to shadowColorTransparencia; roof vertex 2 stays white.
		Assert.Equal(new Color(1, 0.5f, 1), colors[0]);
		Assert.Equal(new Color(0.5f, 1, 1), colors[1]);
		Assert.Equal(Color.white, colors[2]);
		Assert.Equal(new Color(1, 0.5f, 1), top.GetComponent<MeshFilter>().mesh.colors[0]);
	}

	[Fact]
	public void CarResetPutsOnlyACarBackOnTheTrack() {
		GameObject prefab = Strip("road", new GameObject("prefabs").transform, 10);
		prefab.AddComponent<distort>();
		createlevel level = World(0.5f, 0.5f, "1", prefab);
		level.sombras = false;
		Strip("Cube", null, 10).AddComponent<distort2>();
		GameObject car = new GameObject("car");
		car.AddComponent<PlayerCar>();
		// wall is a plain Collider, so its contact is not the car's; body is the car's own
		// controller.
		Collider wall = new GameObject("wall").AddComponent<Collider>(), body = car.AddComponent<CharacterController>();
		Host.Frame(0.1f);
		foreach (GameObject trigger in new[] { level.transform.GetChild(0).gameObject, GameObject.Find("Cube") }) {
			car.transform.position = new Vector3(123, 5, 7);
			trigger.SendMessage("OnTriggerEnter", wall);
			Assert.Equal(new Vector3(123, 5, 7), car.transform.position);
			trigger.SendMessage("OnTriggerEnter", body);
			// (100, 0, 0) is the track point expected nearest to (123, 5, 7), where resetCar's
			// search would land.
			Assert.Equal(new Vector3(100, 0, 0), car.transform.position);
		}
	}

	[Fact]
	public void CountdownShowsEachSecondThenHides() {
		Sprite[] sprites = { new Sprite("3"), new Sprite("2"), new Sprite("1"), new Sprite("GO") };
		// Made before the countdown object, so in each frame its Update lowers count before
		// cuenta's: Host calls Updates in scene order.
		new GameObject("GameManager").AddComponent<GameManager>();
		GameObject counter = new GameObject("cuenta");
		Image image = counter.AddComponent<Image>();
		image.sprite = sprites[0];
		cuenta c = counter.AddComponent<cuenta>();
		(c.n_3, c.n_2, c.n_1, c.go) = (sprites[0], sprites[1], sprites[2], sprites[3]);
		string shown = string.Empty;
		// With half-second frames, count after each is 3.5, 3, 2.5, 2, 1.5, 1, 0.5, 0 and -0.5,
		// beside the expected 3 3 2 2 1 1 GO GO and, once hidden, 3.
		for (int f = 0; f < 9; f++) {
			Host.Frame(0.5f);
			shown += image.sprite.name + " ";
		}
		Assert.Equal("3 3 2 2 1 1 GO GO 3 ", shown);
		Assert.Equal(0, image.color.a);
	}

	[Fact]
	public void MenuOpensThePlatformsMoreGamesUrl() {
		// moregamesUrl is static, so it is read straight after the Android menu's first frame.
		Application.platform = RuntimePlatform.Android;
		Menu();
		Assert.Equal("http://android", funcionesUI.moregamesUrl);
		Host.Load("menu");
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.Contains("OpenURL http://web", Output(() => Menu().moreGames(string.Empty)));
	}

	[Fact]
	public void MenuOpensOnLevelSelectAfterARace() {
		// showmenu is static and outlives the scene; the asserts read the panels as the new menu's
		// first frame left them.
		Menu().setshowmenu(false);
		Host.Load("menu");
		funcionesUI menu = Menu();
		// Setting it back affects no panel already set, as the asserts after it show.
		funcionesUI.showmenu = true;
		Assert.True(menu.LevelSelectM.activeSelf);
		Assert.False(menu.MainMenuM.activeSelf);
	}

	[Fact]
	public void MenuSetsTheGameMode() {
		funcionesUI menu = Menu();
		Assert.Contains("Analytics event", Output(menu.Career));
		Assert.Equal(GameManager.gameMode.career, GameManager.Mode);
		menu.TimeTrial();
		Assert.Equal(GameManager.gameMode.timetrial, GameManager.Mode);
		menu.singleRace();
		Assert.Equal(GameManager.gameMode.singlerace, GameManager.Mode);
	}

	[Fact]
	public void MenuLoadsLevels() {
		// Each requested level loads at the end of the next frame, clearing the scene, so every
		// step builds a new menu.
		Menu().LevelLoadNumberLoading(2);
		Host.Frame(0.1f);
		Assert.Equal(2, GameManager.levelnum);
		Assert.Equal("loading", Application.loadedLevelName);
		Menu().LevelLoadNumber(2);
		Host.Frame(0.1f);
		Assert.Equal("pista", Application.loadedLevelName);
		Menu().LevelLoadName("menu");
		Host.Frame(0.1f);
		Assert.Equal("menu", Application.loadedLevelName);
		// a level outside the build never streams: the bar shows and stays at 0
		Menu().LevelLoadNumber(7);
		Host.Frame(0.1f);
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Equal(1, GameObject.Find("loadingbarback").GetComponent<Image>().color.a);
		Assert.Equal(0, GameObject.Find("loadingbar").transform.localScale.x);
	}

	[Fact]
	public void LoadingWaitsForTheAdThenLoadsTheLevel() {
		GameManager.levelnum = 2;
		Host.Load("loading");
		new GameObject("loading").AddComponent<loading>().barraloading = new GameObject("bar");
		// Seven one-second frames keep the loading level with the banner shown; the eighth hides
		// it and loads pista.
		for (int f = 0; f < 7; f++) Host.Frame(1);
		Assert.Equal("loading", Application.loadedLevelName);
		Assert.False(Admob.banner.hidden);
		Host.Frame(1);
		Assert.True(Admob.banner.hidden);
		Assert.Equal("pista", Application.loadedLevelName);
		// The banner and interstitial are static and shared by all tests, so they are put back;
		// with interstitial null, loading goes to pista after one frame.
		Admob.banner.hidden = false;
		Admob.Ad ad = Admob.interstitial;
		Admob.interstitial = null;
		Host.Load("loading");
		new GameObject("loading").AddComponent<loading>();
		Host.Frame(1);
		Admob.interstitial = ad;
		Assert.Equal("pista", Application.loadedLevelName);
	}

	[Fact]
	public void MinimapFollowsTheCar() {
		GameObject car = new GameObject("car"), marker = new GameObject("marker");
		car.transform.localPosition = new Vector3(30, 0, 40);
		car.transform.localRotation = Quaternion.Euler(0, 90, 0);
		minimapCamera map = new GameObject("camera").AddComponent<minimapCamera>();
		(map.target, map.playercar) = (marker.transform, car.transform);
		Host.Frame(0.1f);
		// The car's x and z become the marker's x and y, with z -0.5; the camera takes a tenth of
		// them, (3, 4, 0); both turn 270 degrees about z for the car's 90 about y.
		Assert.Equal(new Vector3(30, 40, -0.5f), marker.transform.localPosition);
		Assert.Equal(270, marker.transform.rotation.eulerAngles.z, 3);
		Assert.Equal(new Vector3(3, 4, 0), map.transform.localPosition);
		Assert.Equal(270, map.transform.rotation.eulerAngles.z, 3);
	}

	[Fact]
	public void PlatformOnlyObjectsShowOnTheirPlatform() {
		foreach (RuntimePlatform platform in new[] { RuntimePlatform.Android, RuntimePlatform.LinuxPlayer }) {
			Host.Load("menu");
			Application.platform = platform;
			GameObject mobile = new GameObject("mobile"), desktop = new GameObject("desktop");
			mobile.AddComponent<mobileonly>();
			desktop.AddComponent<mobileonly>().mobile = false;
			Host.Frame(0.1f);
			Assert.Equal(platform == RuntimePlatform.Android, mobile.activeSelf);
			Assert.Equal(platform != RuntimePlatform.Android, desktop.activeSelf);
		}
	}

	[Fact]
	public void CoinIsTakenByAnyContact() {
		GameObject coin = new GameObject("coin");
		coin.AddComponent<moneda>();
		Host.Frame(0.1f);
		// A plain wall collider, not the car, is enough to remove the coin; Find returns null once
		// it is out of the scene.
		coin.SendMessage("OnTriggerEnter", new GameObject("wall").AddComponent<Collider>());
		Assert.Null(GameObject.Find("coin"));
	}

	[Fact]
	public void MovementSteersSpeedsUpToEightAndSlowsWithoutInput() {
		GameObject car = new GameObject("car");
		car.AddComponent<CharacterController>();
		car.AddComponent<movimiento>();
		// One 0.1 s frame at half steering is expected to turn the car 1 degree about y.
		Input.axes["Horizontal"] = 0.5f;
		Input.axes["Vertical"] = 1;
		Host.Frame(0.1f);
		Assert.Equal(1, car.transform.rotation.eulerAngles.y, 3);
		Input.axes["Horizontal"] = 0;
		for (int f = 0; f < 400; f++) Host.Frame(0.1f);
		Input.axes["Vertical"] = 0;
		float[] steps = new float[3];
		for (int f = 0; f < 3; f++) {
			Vector3 before = car.transform.position;
			Host.Frame(0.1f);
			steps[f] = (car.transform.position - before).magnitude;
		}
		// At 8 units a second a 0.1 s frame moves 0.8; each frame without input is expected to
		// move 0.99 of the last, 0.8 * 0.99 = 0.792.
		Assert.Equal(0.8f, steps[0], 4);
		Assert.Equal(0.792f, steps[1], 4);
		Assert.Equal(0.99f, steps[2] / steps[1], 4);
	}
}
