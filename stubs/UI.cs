// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events) and RectTransform: plain components that keep
// what the scripts set; Button.onClick invokes its listeners. Part of the plain stand-in engine.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector3 anchoredPosition3D;
		public Vector2 sizeDelta;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		/// <summary>The alpha the last CrossFadeAlpha faded to.</summary>
		public float crossfade_alpha { get; private set; } = 1;
		/// <summary>
		/// The alpha is stored at once and duration and ignoreTimeScale are ignored, whereas Unity
		/// fades the alpha over the given duration.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => crossfade_alpha = alpha;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		[NonSerialized] ButtonClickedEvent on_click = new ButtonClickedEvent();
		public ButtonClickedEvent onClick => on_click;
	}

	public class Slider : Behaviour
	{
		float own_value;
		public float maxValue = 1;
		public float value { get => own_value; set => own_value = Math.Max(0, Math.Min(maxValue, value)); }
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}

	public class GridLayoutGroup : Behaviour
	{
		public Vector2 cellSize, spacing;
	}
}
