// Stand-in for the Unity engine: UnityEngine.UI's text and input field, and
// UnityEngine.SceneManagement, which the scripts import without using a member of it.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = string.Empty;
	}

	// The host's "type" command writes the player's text into it.
	public class InputField : Component
	{
		public string text = string.Empty;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
