// Stand-in for Unity's UnityEngine.EventSystems (UIBehaviour, EventSystem, BaseEventData, handler interfaces): keeps the selected object; no input module runs.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface ICancelHandler : IEventSystemHandler
    {
        void OnCancel(BaseEventData eventData);
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        GameObject selected;

        // The most recently enabled EventSystem that is still enabled.
        public static EventSystem current
        {
            get
            {
                for (int i = systems.Count - 1; i >= 0; i--)
                {
                    if (systems[i] && systems[i].isActiveAndEnabled)
                    {
                        return systems[i];
                    }
                }
                return null;
            }
            set
            {
                systems.Remove(value);
                if (value != null)
                {
                    systems.Add(value);
                }
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return selected; }
        }

        /// <summary>
        /// Unity also sends deselect and select events to the old and new objects here; this stub
        /// only stores the object.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            this.selected = selected;
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            this.selected = selected;
        }

        /// <summary>
        /// Unity keeps the first enabled EventSystem as current; here each newly enabled one takes
        /// over.
        /// </summary>
        void OnEnable()
        {
            current = this;
        }

        void OnDisable()
        {
            systems.Remove(this);
        }
    }
}
