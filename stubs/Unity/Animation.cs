// Stand-in for the Unity engine (not Unity's code): an Animator that plays the states of a
// controller asset and sends their timed animation events to its object, as Unity's clips do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
	}

	/// <summary>
	/// One state of a controller asset: entered when its trigger fires, or held while its bool is
	/// true; a trigger's state goes back to the default state (the first) when its clip is done. A held
	/// state may be left through an exit state, whose clip plays before the default state returns.
	/// </summary>
	public class AnimatorState
	{
		public string name, parameter;
		public bool held;
		public float length;
		public AnimationEvent[] events = new AnimationEvent[0];
		public AnimatorState exit;
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimatorState[] states;
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	public class Animator : Behaviour
	{
		RuntimeAnimatorController controller;
		[NonSerialized] Dictionary<string, float> parameters = new Dictionary<string, float>();
		[NonSerialized] AnimatorState state;
		[NonSerialized] float stateTime;
		[NonSerialized] int fired;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set
			{
				controller = value;
				parameters.Clear();
				Enter(null);
			}
		}

		public void SetTrigger(string name) { parameters[name] = 1; }
		public void SetBool(string name, bool value) { parameters[name] = value ? 1 : 0; }
		public bool GetBool(string name) { float v; return parameters.TryGetValue(name, out v) && v != 0; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { state = state == null ? null : state.name };
		}

		void Enter(AnimatorState next)
		{
			state = next;
			stateTime = 0;
			fired = 0;
		}

		void Update()
		{
			if (controller == null) return;
			var start = controller.states[0];
			if (state == null) Enter(start);
			if (state == start)
			{
				foreach (var s in controller.states.Skip(1))
					if (GetBool(s.parameter))
					{
						if (!s.held) parameters[s.parameter] = 0;
						Enter(s);
						break;
					}
			}
			else if (state.held && !GetBool(state.parameter)) Enter(state.exit ?? start);
			var current = state;
			stateTime += Time.deltaTime;
			while (fired < current.events.Length && current.events[fired].time <= stateTime + 1e-4f)
			{
				var e = current.events[fired++];
				gameObject.SendMessage(e.functionName, e.intParameter);
				if (state != current || destroyed) return;
			}
			if (!current.held && current != start && fired == current.events.Length && stateTime >= current.length) Enter(start);
		}
	}
}
