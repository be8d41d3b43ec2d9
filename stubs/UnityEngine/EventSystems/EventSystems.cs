// Stand-in for Unity's UnityEngine.EventSystems (engine not available here): the event system runs its
// input module each frame; the standalone module submits to the selected button; EventTrigger entries.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
    }

    public enum EventTriggerType
    {
        PointerEnter,
        PointerExit
    }

    public class EventTrigger : MonoBehaviour
    {
        [System.Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [System.Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates = new List<Entry>();

        public List<Entry> triggers { get { return m_Delegates; } }

        /// <summary>What the event system calls when a pointer enters this object.</summary>
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerEnter, eventData);
        }

        /// <summary>What the event system calls when a pointer leaves this object.</summary>
        public virtual void OnPointerExit(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerExit, eventData);
        }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in m_Delegates.ToArray())
            {
                if (entry.eventID == id && entry.callback != null)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }
    }

    public class EventSystem : UIBehaviour
    {
        [SerializeField] bool m_sendNavigationEvents = true;
        GameObject m_CurrentSelected;

        public bool sendNavigationEvents { get { return m_sendNavigationEvents; } }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        /// <summary>
        /// Only stores the object here; Unity also sends a deselect event to the old selection and
        /// a select event to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        void Update()
        {
            BaseInputModule module = GetComponent<BaseInputModule>();
            if (module != null && module.enabled)
            {
                module.Process();
            }
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }

        public abstract void Process();
    }

    public abstract class PointerInputModule : BaseInputModule
    {
    }

    public class StandaloneInputModule : PointerInputModule
    {
        public override void Process()
        {
            bool used = SendUpdateEventToSelectedObject();
            if (eventSystem.sendNavigationEvents)
            {
                if (!used)
                {
                    used = SendMoveEventToSelectedObject();
                }
                if (!used)
                {
                    SendSubmitEventToSelectedObject();
                }
            }
            ProcessMouseEvent();
        }

        /// <summary>No selected object here takes per-frame update events.</summary>
        protected bool SendUpdateEventToSelectedObject()
        {
            return false;
        }

        /// <summary>No navigation between selectables is simulated.</summary>
        protected bool SendMoveEventToSelectedObject()
        {
            return false;
        }

        /// <summary>The Submit button pressed this frame clicks the selected button.</summary>
        protected bool SendSubmitEventToSelectedObject()
        {
            GameObject selected = eventSystem.currentSelectedGameObject;
            // Only Submit is read here, and any press with a selection returns true; Unity also
            // handles the Cancel button and returns whether a handler used the event.
            if (selected == null || !Input.GetButtonDown("Submit"))
            {
                return false;
            }
            Button button = selected.GetComponent<Button>();
            if (button != null)
            {
                button.Press();
            }
            return true;
        }

        /// <summary>There is no pointer in the stand-in.</summary>
        protected void ProcessMouseEvent()
        {
        }
    }
}
