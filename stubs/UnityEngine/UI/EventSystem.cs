// Stand-in for UnityEngine.EventSystems (Unity UI): the base of UI components and the current event system.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    /// <summary>The enabled one is current.</summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        public void SetSelectedGameObject(GameObject selected)
        {
        }

        protected virtual void OnEnable()
        {
            current = this;
        }

        protected virtual void OnDisable()
        {
            if (current == this) current = null;
        }
    }
}
