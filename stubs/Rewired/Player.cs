// Stand-in for Rewired's Player (action states set through stand-in API; its controllers and loaded controller maps).
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        sealed class ActionState
        {
            public float value;
            public int downFrame = -1;
            public int upFrame = -1;
        }

        readonly Dictionary<string, ActionState> actions = new Dictionary<string, ActionState>();
        readonly ControllerHelper controllerHelper;

        internal Player(int id, string name, string descriptiveName)
        {
            this.id = id;
            this.name = name;
            this.descriptiveName = descriptiveName;
            controllerHelper = new ControllerHelper();
        }

        public int id { get; private set; }
        public string name { get; private set; }
        public string descriptiveName { get; private set; }
        public ControllerHelper controllers { get { return controllerHelper; } }

        // Stand-in API: sets a button action; the change shows in GetButtonDown/Up during the next frame.
        public void SetButton(string action, bool pressed) { SetAxis(action, pressed ? 1f : 0f); }

        // Stand-in API: sets an axis action (a non-zero axis also reads as a held button).
        public void SetAxis(string action, float value)
        {
            ActionState s;
            if (!actions.TryGetValue(action, out s)) actions[action] = s = new ActionState();
            // Reading a press on the frame after the call means two changes in one frame both show
            // there: a call in frame 10 that releases and then presses again sets both upFrame and
            // downFrame to 11.
            if (s.value == 0f && value != 0f) s.downFrame = Time.frameCount + 1;
            if (s.value != 0f && value == 0f) s.upFrame = Time.frameCount + 1;
            s.value = value;
        }

        ActionState Get(string action)
        {
            ActionState s;
            return actions.TryGetValue(action, out s) ? s : null;
        }

        public float GetAxis(string actionName) { ActionState s = Get(actionName); return s == null ? 0f : s.value; }
        public bool GetButton(string actionName) { ActionState s = Get(actionName); return s != null && s.value != 0f; }
        public bool GetButtonDown(string actionName) { ActionState s = Get(actionName); return s != null && s.downFrame == Time.frameCount; }
        public bool GetButtonUp(string actionName) { ActionState s = Get(actionName); return s != null && s.upFrame == Time.frameCount; }

        public bool GetAnyButtonDown()
        {
            foreach (ActionState s in actions.Values) if (s.downFrame == Time.frameCount) return true;
            return false;
        }

        // The element maps bound to the action in the enabled maps (maps load without bindings here: no project config).
        public IList<InputActionSourceData> GetCurrentInputSources(int actionId)
        {
            List<InputActionSourceData> found = new List<InputActionSourceData>();
            foreach (ControllerMap map in controllerHelper.maps.GetAllMaps())
            {
                if (!map.enabled) continue;
                foreach (ActionElementMap aem in map.AllMaps)
                    if (aem.actionId == actionId)
                        found.Add(new InputActionSourceData(map.controller, map, aem));
            }
            return found;
        }

        public override string ToString() { return "Player " + id + " (" + name + ")"; }

        public sealed class ControllerHelper
        {
            internal readonly List<Joystick> joysticks = new List<Joystick>();
            internal readonly List<CustomController> customControllers = new List<CustomController>();
            readonly MapHelper mapHelper;

            internal ControllerHelper() { mapHelper = new MapHelper(this); }

            public IList<Joystick> Joysticks { get { return joysticks.AsReadOnly(); } }
            public int joystickCount { get { return joysticks.Count; } }
            public IList<CustomController> CustomControllers { get { return customControllers.AsReadOnly(); } }
            public int customControllerCount { get { return customControllers.Count; } }
            public MapHelper maps { get { return mapHelper; } }

            internal Controller Find(ControllerType type, int controllerId)
            {
                if (type == ControllerType.Joystick) foreach (Joystick j in joysticks) if (j.id == controllerId) return j;
                if (type == ControllerType.Custom) foreach (CustomController c in customControllers) if (c.id == controllerId) return c;
                return null;
            }

            // The maps loaded for this player's controllers; each remembers its category, layout and enabled state.
            public sealed class MapHelper
            {
                readonly ControllerHelper owner;
                readonly List<ControllerMap> loaded = new List<ControllerMap>();

                internal MapHelper(ControllerHelper owner) { this.owner = owner; }

                public IList<ControllerMap> GetAllMaps() { return loaded.AsReadOnly(); }

                public ControllerMap GetMap(ControllerType controllerType, int controllerId, int categoryId, int layoutId)
                {
                    foreach (ControllerMap m in loaded)
                        if (m.controllerType == controllerType && m.controllerId == controllerId && m.categoryId == categoryId && m.layoutId == layoutId) return m;
                    return null;
                }

                // Loads (or reloads, replacing the one with the same category and layout) a map for a controller.
                public void LoadMap(ControllerType controllerType, int controllerId, int categoryId, int layoutId, bool startEnabled)
                {
                    ControllerMap old = GetMap(controllerType, controllerId, categoryId, layoutId);
                    if (old != null) loaded.Remove(old);
                    Controller c = owner.Find(controllerType, controllerId);
                    // The new map has no element maps, unlike Rewired, which fills it from the
                    // project's map definition, so lookups of bindings in it find nothing until
                    // entries are added to AllMaps.
                    loaded.Add(new ControllerMap(c, controllerType, controllerId, categoryId, layoutId, startEnabled));
                }

                public void SetMapsEnabled(bool state, int categoryId)
                {
                    foreach (ControllerMap m in loaded) if (m.categoryId == categoryId) m.enabled = state;
                }

                public void SetAllMapsEnabled(bool state)
                {
                    foreach (ControllerMap m in loaded) m.enabled = state;
                }

                public ActionElementMap GetFirstElementMapWithAction(Controller controller, int actionId, bool skipDisabledMaps)
                {
                    if (controller == null) return null;
                    foreach (ControllerMap m in loaded)
                    {
                        if (m.controllerType != controller.type || m.controllerId != controller.id || (skipDisabledMaps && !m.enabled)) continue;
                        foreach (ActionElementMap aem in m.AllMaps) if (aem.actionId == actionId) return aem;
                    }
                    return null;
                }
            }
        }
    }
}
