// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): plain components that keep their values.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> calls = new List<Action>();
		public void AddListener(Action call) => calls.Add(call);
		public void Invoke() => calls.ToArray().ForEach(c => c());
	}

	public class UnityEvent<T>
	{
		readonly List<Action<T>> calls = new List<Action<T>>();
		public void AddListener(Action<T> call) => calls.Add(call);
		public void Invoke(T value) => calls.ToArray().ForEach(c => c(value));
	}

	static class Calls
	{
		public static void ForEach<T>(this T[] items, Action<T> action) { foreach (var i in items) action(i); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour { public Color color = Color.white; }
	public class Text : Graphic { public string text = ""; }
	public class Image : Graphic { public float fillAmount = 1; }
	public class RawImage : Graphic { public Texture texture; }

	public class Slider : Behaviour
	{
		float current;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		public float value
		{
			get => current;
			set
			{
				// Clamps to a fixed 0 to 1; Unity's Slider clamps to its minValue and maxValue,
				// which default to 0 and 1.
				value = Mathf.Clamp(value, 0, 1);
				if (value == current) return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
		public void Press() { if (enabled && gameObject.activeInHierarchy) onClick.Invoke(); }
	}
}
