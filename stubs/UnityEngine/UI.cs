// Stand-in for the Unity engine: the UI image and the shadow-casting modes.
namespace UnityEngine.UI {
	public class Image : Component {
		public Sprite sprite;
		public Color color = Color.white;
	}
}

namespace UnityEngine.Rendering {
	public enum ShadowCastingMode { Off, On }
}
