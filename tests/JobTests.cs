using UnityEngine;
using Xunit;

// the scripts share static state, as in Unity: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {
	public JobTests() {
		Host.Load("pista");
		Application.levels = new[] { "menu", "loading", "pista" };
		PlayerCar.puntos = null;
	}

	// the World object with its level image all of one colour, as the scene holds it
	static createlevel World(float red, float green, string piezas, params GameObject[] prefabs) {
		Texture2D image = new Texture2D(2048, 1);
		for (int x = 0; x < 2048; x++) image.SetPixel(x, 0, new Color(red, green, 0));
		createlevel level = new GameObject("World").AddComponent<createlevel>();
		level.levelImagen = image;
		level.piezasDelNivel = piezas;
		level.piezas = prefabs;
		return level;
	}

	[Fact]
	public void LevelBuildLaysPiecesReadsCurvesAndTrack() {
		createlevel level = World(0.75f, 0.5f, "1\n0\n1", new GameObject("piece"));
		level.Tamano = 2;
		Host.Frame(0.1f);
		Assert.Equal(2, level.transform.childCount);
		Assert.Equal(0, level.transform.GetChild(0).localPosition.x);
		Assert.Equal(480, level.transform.GetChild(1).localPosition.x);
		Assert.Equal(0.75f, createlevel.tablar[2], 4);
		Assert.Equal(512, createlevel.tablar[2047], 2);
		Assert.Equal(new Vector3(14950, 0, 0), PlayerCar.puntos[299]);
	}
}
