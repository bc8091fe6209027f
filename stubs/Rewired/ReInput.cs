// Stand-in for Rewired's ReInput (players, controllers and connect events; the input state is set through stand-in API).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Rewired
{
    public static class ReInput
    {
        static readonly PlayerHelper playerHelper = new PlayerHelper();
        static readonly ControllerHelper controllerHelper = new ControllerHelper();

        static ReInput() { ResetStandIn(); }

        public static PlayerHelper players { get { return playerHelper; } }
        public static ControllerHelper controllers { get { return controllerHelper; } }

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        // Stand-in API: connects a joystick, assigns it to player 0 (Rewired's auto-assignment) and raises ControllerConnectedEvent.
        public static Joystick AddJoystick(string hardwareName, bool supportsVibration)
        {
            // In this stub the type GUID is an MD5 hash of the hardware name, so joysticks with
            // the same name share it, where Rewired takes it from the matching hardware
            // definition.
            Guid typeGuid = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(hardwareName ?? "")));
            Joystick joystick = new Joystick(controllerHelper.nextJoystickId++, hardwareName, typeGuid, supportsVibration);
            controllerHelper.joysticks.Add(joystick);
            playerHelper.list[0].controllers.joysticks.Add(joystick);
            joystick.player = playerHelper.list[0];
            if (ControllerConnectedEvent != null) ControllerConnectedEvent(new ControllerStatusChangedEventArgs(joystick));
            return joystick;
        }

        // Stand-in API: back to the configured start: player 0 with custom controller 0, no joysticks, no input, no maps.
        // Event subscribers are kept (they are code wiring, not state).
        public static void ResetStandIn()
        {
            playerHelper.list.Clear();
            controllerHelper.joysticks.Clear();
            controllerHelper.customControllers.Clear();
            controllerHelper.nextJoystickId = 0;
            Player player = new Player(0, "Player0", "Player 0");
            CustomController custom = new CustomController(0, "Touch Controller");
            custom.player = player;
            player.controllers.customControllers.Add(custom);
            controllerHelper.customControllers.Add(custom);
            playerHelper.list.Add(player);
        }

        public sealed class PlayerHelper
        {
            internal readonly List<Player> list = new List<Player>();

            public IList<Player> AllPlayers { get { return list.AsReadOnly(); } }
            public IList<Player> Players { get { return list.AsReadOnly(); } }
            public int playerCount { get { return list.Count; } }

            public Player GetPlayer(int playerId)
            {
                foreach (Player p in list) if (p.id == playerId) return p;
                UnityEngine.Debug.LogError("Rewired: no player with id " + playerId + ".");
                return null;
            }

            public Player GetPlayer(string name)
            {
                foreach (Player p in list) if (p.name == name) return p;
                return null;
            }
        }

        public sealed class ControllerHelper
        {
            internal readonly List<Joystick> joysticks = new List<Joystick>();
            internal readonly List<CustomController> customControllers = new List<CustomController>();
            internal int nextJoystickId;

            public int joystickCount { get { return joysticks.Count; } }
            public IList<Joystick> Joysticks { get { return joysticks.AsReadOnly(); } }
            public int customControllerCount { get { return customControllers.Count; } }
            public IList<CustomController> CustomControllers { get { return customControllers.AsReadOnly(); } }

            public CustomController GetCustomController(int controllerId)
            {
                foreach (CustomController c in customControllers) if (c.id == controllerId) return c;
                return null;
            }

            public Joystick GetJoystick(int joystickId)
            {
                foreach (Joystick j in joysticks) if (j.id == joystickId) return j;
                return null;
            }

            public bool IsControllerAssigned(ControllerType controllerType, Controller controller)
            {
                return controller != null && controller.type == controllerType && controller.player != null;
            }
        }
    }
}
