// Stand-in for Unity's UI (UnityEngine.UI) and its events (UnityEngine.Events).
// A plain stand-in written for these scripts: no drawing, the values and events only.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// A listener's exception is logged, as Unity's console would show it, and the next listener runs.
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke()
		{
			foreach (var l in listeners.ToArray())
			{
				try { l(); } catch (Exception e) { Host.LogException(e); }
			}
		}
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void Invoke(T0 arg0)
		{
			foreach (var l in listeners.ToArray())
			{
				try { l(arg0); } catch (Exception e) { Host.LogException(e); }
			}
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		float fill = 1;
		public Sprite sprite;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : MonoBehaviour
	{
		public Image image => GetComponent<Image>();
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class ToggleGroup : MonoBehaviour
	{
		internal readonly List<Toggle> toggles = new List<Toggle>();
	}

	public class Toggle : Selectable
	{
		bool on;
		ToggleGroup inGroup;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		public ToggleGroup group
		{
			get => inGroup;
			set { inGroup?.toggles.Remove(this); inGroup = value; value?.toggles.Add(this); }
		}

		// A new value fires onValueChanged; turning one on in a group turns the others off.
		public bool isOn
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (on && inGroup != null) foreach (var t in inGroup.toggles.ToArray()) if (t != this) t.isOn = false;
				onValueChanged.Invoke(on);
			}
		}
	}

	public class Slider : Selectable
	{
		float v;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		public float value { get => v; set { if (v == value) return; v = value; onValueChanged.Invoke(v); } }
	}

	public class Dropdown : Selectable
	{
		int v;
		public UnityEvent<int> onValueChanged = new UnityEvent<int>();
		public int value { get => v; set { if (v == value) return; v = value; onValueChanged.Invoke(v); } }
	}

	public class InputField : Selectable
	{
		public string text = "";
	}
}
