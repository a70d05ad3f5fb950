// Stand-in for the Unity engine: meshes, renderers, colliders and raycasts, textures and resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

// arrays are copied in and out, as Unity does
public class Mesh {
	Vector3[] vertexArray = new Vector3[0], normalArray = new Vector3[0];
	Color[] colorArray = new Color[0];
	List<int[]> submeshes = new List<int[]> { new int[0] };
	internal MeshFilter owner;
	public Vector3[] vertices { get => (Vector3[])vertexArray.Clone(); set => vertexArray = (Vector3[])value.Clone(); }
	public Vector3[] normals { get => (Vector3[])normalArray.Clone(); set => normalArray = (Vector3[])value.Clone(); }
	public Color[] colors { get => (Color[])colorArray.Clone(); set => colorArray = (Color[])value.Clone(); }
	// every submesh's triangles, one after another
	public int[] triangles { get => submeshes.SelectMany(t => t).ToArray(); set => submeshes = new List<int[]> { (int[])value.Clone() }; }
	public int subMeshCount => submeshes.Count;
	public int[] GetTriangles(int submesh) => (int[])submeshes[submesh].Clone();
	public void SetTriangles(int[] triangles, int submesh) {
		while (submeshes.Count <= submesh) submeshes.Add(new int[0]);
		submeshes[submesh] = (int[])triangles.Clone();
	}
	// nothing here reads bounds
	public void RecalculateBounds() { }
	internal Mesh CopyFor(MeshFilter filter) => new Mesh { vertexArray = vertexArray, normalArray = normalArray, colorArray = colorArray, submeshes = submeshes.ToList(), owner = filter };
}

public class MeshFilter : Component {
	public Mesh sharedMesh;
	// the first read gives this filter a copy of its own
	public Mesh mesh => sharedMesh.owner == this ? sharedMesh : sharedMesh = sharedMesh.CopyFor(this);
}

public class Material {
	public int renderQueue = 2000;
}

public class Renderer : Component {
	public Material[] sharedMaterials = new Material[0];
	public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
}

public class MeshRenderer : Renderer { }

public class Collider : Component {
	public bool isTrigger;
}

public class MeshCollider : Collider {
	public bool convex;
	public Mesh sharedMesh;
}

public class CharacterController : Collider {
	// moves by the x and z of speed, per second
	public void SimpleMove(Vector3 speed) { transform.position = transform.position + new Vector3(speed.x, 0, speed.z) * Time.deltaTime; }
}

public struct RaycastHit {
	public Collider collider;
	public int triangleIndex;
	public float distance;
}

public static class Physics {
	// the nearest hit
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
		RaycastHit[] hits = RaycastAll(origin, direction, float.PositiveInfinity);
		hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
		return hits.Length > 0;
	}
	// the ray against each world-space triangle of the scene's mesh colliders
	public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) {
		List<RaycastHit> hits = new List<RaycastHit>();
		direction = direction.normalized;
		// Only MeshColliders with a mesh can be hit here; Unity's raycast also hits the other
		// colliders, triggers included by default.
		foreach (MeshCollider col in Host.scene.Where(g => g.live).SelectMany(g => g.components.OfType<MeshCollider>())) {
			if (col.sharedMesh == null) continue;
			Vector3[] v = col.sharedMesh.vertices.Select(col.transform.TransformPoint).ToArray();
			int[] t = col.sharedMesh.triangles;
			for (int i = 0; i < t.Length; i += 3) {
				Vector3 e1 = v[t[i + 1]] - v[t[i]], e2 = v[t[i + 2]] - v[t[i]], p = Vector3.Cross(direction, e2);
				float det = Vector3.Dot(e1, p);
				if (Math.Abs(det) < 1e-9f) continue;
				Vector3 s = origin - v[t[i]], q = Vector3.Cross(s, e1);
				float u = Vector3.Dot(s, p) / det, w = Vector3.Dot(direction, q) / det, d = Vector3.Dot(e2, q) / det;
				if (u >= 0 && w >= 0 && u + w <= 1 && d >= 0 && d <= maxDistance) hits.Add(new RaycastHit { collider = col, triangleIndex = i / 3, distance = d });
			}
		}
		return hits.ToArray();
	}
}

public class Texture2D : Object {
	Color[] pixels;
	public readonly int width, height;
	public Texture2D(int width, int height) {
		this.width = width;
		this.height = height;
		pixels = new Color[width * height];
	}
	// coordinates wrap around, Unity's default Repeat
	public Color GetPixel(int x, int y) => pixels[Wrap(y, height) * width + Wrap(x, width)];
	public void SetPixel(int x, int y, Color color) { pixels[Wrap(y, height) * width + Wrap(x, width)] = color; }
	static int Wrap(int i, int n) => (i % n + n) % n;
	public Color GetPixelBilinear(float u, float v) {
		float x = u * width - 0.5f, y = v * height - 0.5f;
		int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
		return Color.Lerp(Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), x - x0), Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), x - x0), y - y0);
	}
}

public class TextAsset : Object {
	public string text;
}

public static class Resources {
	// Resources/path.txt beside the program
	public static Object Load(string path) {
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
		return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
	}
}

public class Sprite : Object {
	public Sprite(string name) { this.name = name; }
}

public class RangeAttribute : Attribute {
	/// <summary>
	/// Both bounds are ignored, unlike Unity, which keeps them in min and max.
	/// </summary>
	public RangeAttribute(float min, float max) { }
}

public class TextAreaAttribute : Attribute {
	public TextAreaAttribute(int minLines, int maxLines) { }
}

public class HideInInspectorAttribute : Attribute { }
