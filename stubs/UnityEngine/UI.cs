// Stand-in for the Unity engine's UI (UnityEngine.UI): a button and a text; the host presses buttons.
namespace UnityEngine.UI
{
	public class Button : Component
	{
	}

	public class Text : Component
	{
		public string text;
	}
}
