// Stand-in for Unity's UI (Text, Image, Button, Slider, ScrollRect, GridLayoutGroup) and the
// event data of a drag. Nothing is drawn: the host's show command prints what they hold.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text = "";
	}

	public class Image : MonoBehaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : MonoBehaviour {
		public class ButtonClickedEvent {
			internal List<Action> listeners = new List<Action>();
			public void AddListener(Action call) { listeners.Add(call); }
			public void RemoveAllListeners() { listeners.Clear(); }
			public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
		}
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		internal override void Copied() {
			base.Copied();
			onClick = new ButtonClickedEvent { listeners = new List<Action>(onClick.listeners) };
		}
	}

	/// <summary>The value is clamped to 0..1; each change raises onValueChanged.</summary>
	public class Slider : MonoBehaviour {
		public class SliderEvent {
			internal List<Action<float>> listeners = new List<Action<float>>();
			public void AddListener(Action<float> call) { listeners.Add(call); }
		}
		public SliderEvent onValueChanged = new SliderEvent();
		float _value;
		public float value {
			get { return _value; }
			set {
				float v = value < 0 ? 0 : (value > 1 ? 1 : value);
				if (v == _value) return;
				_value = v;
				foreach (Action<float> a in onValueChanged.listeners.ToArray()) a(v);
			}
		}
	}

	public class ScrollRect : MonoBehaviour {
		public RectTransform content;
		protected virtual void Awake() { }
		public virtual void OnBeginDrag(EventSystems.PointerEventData eventData) { }
		public virtual void OnEndDrag(EventSystems.PointerEventData eventData) { }
		/// <summary>
		/// This stub does nothing here, while Unity's ScrollRect zeroes its velocity so the
		/// scrolling stops.
		/// </summary>
		public void StopMovement() { }
	}

	public class GridLayoutGroup : MonoBehaviour {
		public Vector2 cellSize;
		public Vector2 spacing;
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {
		public Vector2 delta;
	}
}
