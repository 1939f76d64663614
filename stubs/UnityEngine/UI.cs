// A stand-in for the Unity engine's UI: plain state with only the members the game calls.
using System;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		UnityAction listeners;

		public void AddListener(UnityAction call) { listeners += call; }
		public void Invoke() { listeners?.Invoke(); }
	}
}

namespace UnityEngine.UI {
	public class Canvas : Behaviour { }

	public class Text : Behaviour {
		public string text = "";
		public Color color = Color.white;
	}

	// The value stays between 0 and maxValue.
	public class Slider : Behaviour {
		float current;
		public float maxValue = 1f;

		public float value {
			get { return current; }
			set { current = Math.Clamp(value, 0f, maxValue); }
		}
	}

	public class Button : Behaviour {
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}
