// Stand-in for Rewired's controllers (Controller, Joystick, CustomController), controller maps and their small data types.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard = 0,
        Mouse = 1,
        Joystick = 2,
        Custom = 20
    }

    public enum AxisRange
    {
        Full = 0,
        Positive = 1,
        Negative = 2
    }

    public abstract class Controller
    {
        protected Controller(int id, string name, ControllerType type)
        {
            this.id = id;
            this.name = name;
            this.type = type;
        }

        public int id { get; private set; }
        public string name { get; private set; }
        public ControllerType type { get; private set; }
        internal Player player;

        public sealed class Button
        {
            internal Button(int id, string name) { this.id = id; this.name = name; }
            public int id { get; private set; }
            public string name { get; private set; }
            public bool value { get; internal set; }
        }
    }

    public sealed class Joystick : Controller
    {
        internal Joystick(int id, string hardwareName, Guid hardwareTypeGuid, bool supportsVibration) : base(id, hardwareName, ControllerType.Joystick)
        {
            this.hardwareName = hardwareName;
            this.hardwareTypeGuid = hardwareTypeGuid;
            this.supportsVibration = supportsVibration;
        }

        public string hardwareName { get; private set; }
        public Guid hardwareTypeGuid { get; private set; }
        public bool supportsVibration { get; private set; }
        public float vibrationLeftMotor { get; private set; }
        public float vibrationRightMotor { get; private set; }

        public void SetVibration(float leftMotorLevel, float rightMotorLevel)
        {
            if (!supportsVibration) return;
            vibrationLeftMotor = Mathf.Clamp01(leftMotorLevel);
            vibrationRightMotor = Mathf.Clamp01(rightMotorLevel);
        }

        public void StopVibration()
        {
            vibrationLeftMotor = 0f;
            vibrationRightMotor = 0f;
        }

        // A joystick's buttons reach the game only through its player's actions here, so a button action
        // going down this frame counts as a press on the player's joysticks.
        public bool GetAnyButtonDown() { return player != null && player.GetAnyButtonDown(); }
    }

    public sealed class CustomController : Controller
    {
        readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        readonly List<Button> buttons = new List<Button>();

        internal CustomController(int id, string name) : base(id, name, ControllerType.Custom) { }

        public IList<Button> Buttons { get { return buttons.AsReadOnly(); } }

        public IList<ControllerElementIdentifier> ButtonElementIdentifiers
        {
            get
            {
                List<ControllerElementIdentifier> ids = new List<ControllerElementIdentifier>();
                foreach (Button b in buttons) ids.Add(new ControllerElementIdentifier(b.id, b.name));
                return ids;
            }
        }

        // Elements are made on first use: the project's controller definition is not available.
        public void SetAxisValue(string name, float value) { axes[name] = value; }
        /// <summary>
        /// A name not seen before gets a new button whose id starts at the current button count and
        /// moves up past any taken id: with buttons 0 and 2, a new name starts at 2 and gets 3.
        /// </summary>
        public void SetButtonValue(string name, bool value) { (FindButton(name) ?? AddButton(buttons.Count, name)).value = value; }
        public void SetButtonValueById(int elementId, bool value) { (FindButton(elementId) ?? AddButton(elementId, "Button " + elementId)).value = value; }

        // Stand-in API: what the game wrote into the controller.
        public float GetAxisValue(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        public bool GetButtonValue(string name) { Button b = FindButton(name); return b != null && b.value; }

        Button FindButton(string name) { foreach (Button b in buttons) if (b.name == name) return b; return null; }
        Button FindButton(int elementId) { foreach (Button b in buttons) if (b.id == elementId) return b; return null; }

        Button AddButton(int elementId, string name)
        {
            while (FindButton(elementId) != null) elementId++;
            Button b = new Button(elementId, name);
            buttons.Add(b);
            return b;
        }
    }

    public sealed class ControllerElementIdentifier
    {
        public ControllerElementIdentifier(int id, string name) { this.id = id; this.name = name; }
        public int id { get; private set; }
        public string name { get; private set; }
    }

    public sealed class ControllerStatusChangedEventArgs : EventArgs
    {
        public ControllerStatusChangedEventArgs(Controller controller)
        {
            this.controller = controller;
            controllerId = controller.id;
            controllerType = controller.type;
            name = controller.name;
        }

        public Controller controller { get; private set; }
        public int controllerId { get; private set; }
        public ControllerType controllerType { get; private set; }
        public string name { get; private set; }
    }

    public sealed class InputAction
    {
        public InputAction(int id, string name) { this.id = id; this.name = name; }
        public int id { get; private set; }
        public string name { get; private set; }
    }

    public sealed class ActionElementMap
    {
        public int actionId;
        public int elementIdentifierId;
        public string elementIdentifierName;
        public AxisRange axisRange;
        public KeyCode keyCode;
    }

    public sealed class ControllerMap
    {
        internal ControllerMap(Controller controller, ControllerType controllerType, int controllerId, int categoryId, int layoutId, bool enabled)
        {
            this.controller = controller;
            this.controllerType = controllerType;
            this.controllerId = controllerId;
            this.categoryId = categoryId;
            this.layoutId = layoutId;
            this.enabled = enabled;
            // In this stub the name is built from the ids, for example "Joystick 0 category 2
            // layout 0", rather than being the map name set up in the Rewired editor.
            name = controllerType + " " + controllerId + " category " + categoryId + " layout " + layoutId;
        }

        public Controller controller { get; private set; }
        public ControllerType controllerType { get; private set; }
        public int controllerId { get; private set; }
        public int categoryId { get; private set; }
        public int layoutId { get; private set; }
        public bool enabled { get; set; }
        public string name { get; private set; }
        public readonly List<ActionElementMap> AllMaps = new List<ActionElementMap>();
    }

    public struct InputActionSourceData
    {
        public InputActionSourceData(Controller controller, ControllerMap controllerMap, ActionElementMap actionElementMap)
        {
            this.controller = controller;
            this.controllerMap = controllerMap;
            this.actionElementMap = actionElementMap;
        }

        public Controller controller { get; private set; }
        public ControllerMap controllerMap { get; private set; }
        public ActionElementMap actionElementMap { get; private set; }
        public ControllerType controllerType { get { return controllerMap.controllerType; } }
        public string elementIdentifierName { get { return actionElementMap.elementIdentifierName; } }
    }
}
