// Stand-in for Rewired (the input library), not its code: one joystick that the host connects,
// and the buttons and axes that the host sets on it.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public class ControllerHelper
	{
		public int joystickCount { get { return ReInput.joystickConnected ? 1 : 0; } }
	}

	public class Player
	{
		public ControllerHelper controllers = new ControllerHelper();

		public bool GetButtonDown(string actionName) { return ReInput.Changed(actionName) && ReInput.buttons[actionName]; }
		public bool GetButtonUp(string actionName) { return ReInput.Changed(actionName) && !ReInput.buttons[actionName]; }

		public float GetAxisRaw(string actionName)
		{
			float value;
			return ReInput.joystickConnected && ReInput.axes.TryGetValue(actionName, out value) ? value : 0;
		}
	}

	public class PlayerHelper
	{
		readonly Dictionary<int, Player> players = new Dictionary<int, Player>();

		public Player GetPlayer(int playerId)
		{
			if (!players.ContainsKey(playerId)) players[playerId] = new Player();
			return players[playerId];
		}
	}

	public static class ReInput
	{
		public static PlayerHelper players = new PlayerHelper();
		public static ControllerHelper controllers = new ControllerHelper();
		internal static bool joystickConnected;
		internal static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
		internal static readonly Dictionary<string, int> changed = new Dictionary<string, int>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		internal static bool Changed(string action)
		{
			int frame;
			return joystickConnected && changed.TryGetValue(action, out frame) && frame == Time.frameCount;
		}

		/// <summary>For the host: a joystick is connected to player 0, or not.</summary>
		public static void Connect(bool connected) { joystickConnected = connected; }

		/// <summary>For the host: the button goes down or up in the next frame.</summary>
		public static void QueueButton(string action, bool down)
		{
			Host.Queue("button " + action, () =>
			{
				buttons[action] = down;
				changed[action] = Time.frameCount;
			});
		}

		public static void SetAxis(string action, float value) { axes[action] = value; }

		internal static void Reset()
		{
			joystickConnected = false;
			buttons.Clear();
			changed.Clear();
			axes.Clear();
		}
	}
}
