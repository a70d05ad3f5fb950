// The start: it does Unity's part for the game's scripts. Each scene is built in code when its
// level loads, frames are run, a player's presses are made, and what the scripts did is printed.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// LoadLevel by index reads this list, so index 2 below is "pista".
Application.levels = new[] { "menu", "loading", "pista" };
// Level whose scene Build made last; Frame rebuilds whenever the loaded level differs.
string built = null;
funcionesUI ui = null;
GameObject car = null, coin = null, cube = null, world = null, marker = null, camera = null;
Image countdown = null;

Host.Load("menu");
Frame();
Console.WriteLine($"menu: main menu shown {ui.MainMenuM.activeSelf}, level select shown {ui.LevelSelectM.activeSelf}");
Console.WriteLine($"menu: mobile-only shown {GameObject.Find("mobile only") != null}, desktop-only shown {GameObject.Find("desktop only") != null}");
ui.singleRace();
Console.WriteLine("single race pressed: mode " + GameManager.Mode);
Console.WriteLine("more games pressed, its URL for this platform:");
ui.moreGames(string.Empty);
ui.Career();
Console.WriteLine("career pressed: mode " + GameManager.Mode);
ui.LevelLoadNumberLoading(2);
int waited = 0;
// waited grows only for frames run on the built loading scene; at 0.1 s a frame, waited / 10 is
// seconds.
while (Application.loadedLevelName != "pista") {
	Frame();
	if (built == "loading") waited++;
}
// The loop stops right after the frame that loads pista, which the race loop's first Frame then
// builds.
Console.WriteLine($"loading: {Application.loadedLevelName} loaded after {waited / 10f} s, the ad banner hidden {Admob.banner.hidden}");

// Throttle held for the whole race; Input.GetAxis reads this table.
Input.axes["Vertical"] = 1;
string shown = null;
for (int f = 1; f <= 200; f++) {
	Frame();
	if (f == 1) {
		Console.WriteLine("pista: pieces laid at x = " + string.Join(", ", Enumerable.Range(0, world.transform.childCount).Select(i => world.transform.GetChild(i).localPosition.x)));
		// Strip vertex i lies at x = (i / 2) * length / 6, so 0, 6 and 12 sit on the -width edge
		// at x 0, 60 and 120 of the 120-long road.
		Vector3[] bent = world.transform.GetChild(0).GetComponent<MeshFilter>().mesh.vertices;
		Console.WriteLine($"pista: first piece's vertices bent to {bent[0]}, {bent[6]}, {bent[12]}");
	}
	string sprite = countdown.color.a == 0 ? "hidden" : countdown.sprite.name;
	if (sprite != shown) Console.WriteLine($"{f / 10f:F1} s: countdown {shown = sprite}");
	if (f == 15) {
		Mesh mesh = world.transform.GetChild(0).GetComponent<MeshFilter>().mesh;
		Color[] colors = mesh.colors;
		// Both searches must match a vertex: FindIndex gives -1 otherwise.
		int dark = Array.FindIndex(colors, c => c.r < 1), open = Array.FindIndex(colors, c => c.r == 1);
		Console.WriteLine($"pista: vertex {dark} under the bridge coloured {colors[dark]}, vertex {open} in the open {colors[open]}");
	}
	if (f % 40 == 0) Console.WriteLine($"{f / 10f:F1} s: car at {car.transform.position}, minimap marker at {marker.transform.localPosition}, its camera at {camera.transform.localPosition}");
	// Unity's physics: a trigger contact when the car comes close
	if (Host.scene.Contains(coin) && (car.transform.position - coin.transform.position).magnitude < 1) {
		coin.SendMessage("OnTriggerEnter", car.GetComponent<CharacterController>());
		Console.WriteLine($"{f / 10f:F1} s: the car reaches the coin; coin still in the scene {Host.scene.Contains(coin)}");
	}
	// The Cube stays in the scene, so this fires on each frame the car is within 1 unit of it.
	if ((car.transform.position - cube.transform.position).magnitude < 1) {
		Console.Write($"{f / 10f:F1} s: the car enters the Cube's trigger at {car.transform.position}");
		cube.SendMessage("OnTriggerEnter", car.GetComponent<CharacterController>());
		Console.WriteLine($", put back on the track at {car.transform.position}");
	}
}

ui.setshowmenu(false);
ui.LevelLoadName("menu");
// The first Frame runs pista and loads menu at its end; the second builds the menu and runs its
// Start.
Frame();
Frame();
Console.WriteLine($"back to the menu: main menu shown {ui.MainMenuM.activeSelf}, level select shown {ui.LevelSelectM.activeSelf}");

void Frame() {
	// Build must come before Host.Frame: a level asked for during a frame is loaded only at that
	// frame's end, leaving an empty scene.
	if (Application.loadedLevelName != built) Build(built = Application.loadedLevelName);
	Host.Frame(0.1f);
}

// the scene of each level, as the editor would hold it
void Build(string level) {
	// The old funcionesUI went with the cleared scene, so each level but loading gets a new one.
	if (level != "loading") ui = new GameObject("UI").AddComponent<funcionesUI>();
	if (level == "menu") {
		(ui.MainMenuM, ui.LevelSelectM) = (new GameObject("main menu"), new GameObject("level select"));
		(ui.moregamesWEB, ui.moregamesAndroid) = ("https://example.com/games", "https://example.com/games/android");
		ui.LevelSelectM.SetActive(false);
		new GameObject("mobile only").AddComponent<mobileonly>();
		new GameObject("desktop only").AddComponent<mobileonly>().mobile = false;
	}
	if (level == "loading") new GameObject("loading").AddComponent<loading>().barraloading = new GameObject("bar");
	if (level != "pista") return;
	Texture2D image = new Texture2D(2048, 1);
	// Deg2Rad * 180 is pi, so the angle is x * 2pi / 2048: one sine period across the image, red
	// from 0.48 to 0.52 (0.52 at x 512), green 0.5.
	for (int x = 0; x < 2048; x++) image.SetPixel(x, 0, new Color(0.5f + 0.02f * Mathf.Sin(x * 2 * Mathf.Deg2Rad * 180 / 2048), 0.5f, 0));
	GameObject road = Strip("road", new GameObject("prefabs").transform, 120, 4);
	road.AddComponent<distort>();
	createlevel track = (world = new GameObject("World")).AddComponent<createlevel>();
	(track.levelImagen, track.piezasDelNivel, track.piezas) = (image, string.Empty, new[] { road });
	(track.shadowColor, track.shadowColorTransparencia) = (new Color(0.4f, 0.4f, 0.6f), new Color(0.7f, 0.7f, 0.8f));
	// The bridge spans x 15 to 25, 6 up; Strip adds the MeshFilter first, so the collider added
	// next takes its mesh.
	GameObject bridge = Strip("bridge", null, 10, 10);
	bridge.transform.localPosition = new Vector3(15, 6, 0);
	bridge.AddComponent<MeshCollider>();
	GameObject sun = new GameObject("sun");
	sun.transform.localRotation = Quaternion.Euler(80, 0, 0);
	new GameObject("GameManager").AddComponent<GameManager>().sun = sun.transform;
	cuenta numbers = new GameObject("countdown").AddComponent<cuenta>();
	(numbers.n_3, numbers.n_2, numbers.n_1, numbers.go) = (new Sprite("3"), new Sprite("2"), new Sprite("1"), new Sprite("GO"));
	(countdown = numbers.gameObject.AddComponent<Image>()).sprite = numbers.n_3;
	car = new GameObject("car");
	car.transform.localPosition = new Vector3(0, 0.5f, 0);
	// 90 degrees about y points forward, (0, 0, 1), along +x, toward the coin at x 10 and the Cube
	// at x 30.
	car.transform.localRotation = Quaternion.Euler(0, 90, 0);
	car.AddComponent<PlayerCar>();
	car.AddComponent<CharacterController>();
	car.AddComponent<movimiento>();
	minimapCamera map = (camera = new GameObject("minimap camera")).AddComponent<minimapCamera>();
	(map.target, map.playercar) = ((marker = new GameObject("minimap marker")).transform, car.transform);
	(coin = new GameObject("coin")).transform.localPosition = new Vector3(10, 0.5f, 0);
	coin.AddComponent<moneda>();
	(cube = Strip("Cube", null, 4, 4)).transform.localPosition = new Vector3(30, 0.5f, 0);
	cube.AddComponent<distort2>();
}

// a flat strip along x, lying in the ground as an imported model does
GameObject Strip(string name, Transform parent, float length, float width) {
	GameObject strip = new GameObject(name);
	strip.transform.parent = parent;
	// -90 degrees about x takes local z to world y and local y to world -z: normals face up and
	// the width lies along z.
	strip.transform.localRotation = Quaternion.Euler(-90, 0, 0);
	Mesh mesh = new Mesh();
	// i / 2 is the column 0 to 6 at x = column * length / 6, even i at -width, odd at +width; with
	// length 120 and width 4, i = 5 gives (40, 4, 0).
	mesh.vertices = Enumerable.Range(0, 14).Select(i => new Vector3(i / 2 * length / 6, i % 2 == 0 ? -width : width, 0)).ToArray();
	mesh.normals = Enumerable.Repeat(Vector3.forward, 14).ToArray();
	// Six quads of two triangles each, joining columns i and i + 1; the last index is 13.
	mesh.triangles = Enumerable.Range(0, 6).SelectMany(i => new[] { 2 * i, 2 * i + 2, 2 * i + 1, 2 * i + 1, 2 * i + 2, 2 * i + 3 }).ToArray();
	strip.AddComponent<MeshFilter>().sharedMesh = mesh;
	strip.AddComponent<MeshRenderer>();
	return strip;
}
