// Stand-in for the Unity engine: UnityEngine.UI (Text, Image, ScrollRect).
namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
		public float fillAmount = 1;
	}

	public class ScrollRect : Behaviour {
		public float verticalNormalizedPosition;
	}
}
