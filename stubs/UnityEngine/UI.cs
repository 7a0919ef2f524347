// Stand-in for the Unity engine: UnityEngine.UI's text and input field, and the namespaces that the
// scripts import without using a member of them (UnityEngine.SceneManagement, Boo.Lang,
// UnityScript.Lang).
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

namespace Boo.Lang
{
	public static class Builtins { }
}

namespace UnityScript.Lang
{
	public static class UnityBuiltins { }
}
