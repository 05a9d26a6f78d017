// Stand-in for Unity's UI (UnityEngine.UI, not rebuilt): the widgets keep their values; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Slider : MonoBehaviour
	{
		public float value;
		public Transform fillRect;
	}

	public class Image : MonoBehaviour
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn = true;
	}

	public class ToggleGroup : MonoBehaviour
	{
	}
}

namespace UnityEngine
{
	// A blank placeholder: there is no art.
	public class Sprite : Object
	{
	}
}
