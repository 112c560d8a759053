// Stand-in for the engine's UI namespaces: a Text; the other two only need to exist.
namespace UnityEngine.UI {
	public class Text : Behaviour { public string text; }
}

namespace UnityEngine.SceneManagement { class SceneManager { } }

namespace UnityEngine.EventSystems { class EventSystem { } }
