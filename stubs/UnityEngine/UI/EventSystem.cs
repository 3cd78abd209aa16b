// Stand-in for the Unity engine's UIBehaviour and EventSystem (not the engine's code): the enabled
// EventSystem is `current`; it keeps the selected object, and whether the pointer is over the UI is
// whatever the host last set (nothing is drawn, so nothing is hit-tested).
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => enabled && gameObject != null && gameObject.activeInHierarchy;
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		// Set by the host for a pointer that is over a UI object.
		public bool pointerOverGameObject;

		private GameObject _selected;

		public GameObject currentSelectedGameObject => _selected;

		public void SetSelectedGameObject(GameObject selected) => _selected = selected;

		public bool IsPointerOverGameObject(int pointerId) => pointerOverGameObject;

		void OnEnable() => current = this;

		void OnDisable()
		{
			if (current == this)
				current = null;
		}
	}
}
