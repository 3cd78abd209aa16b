// Stand-in for the Unity engine's UI Selectable, Button, Toggle, ToggleGroup, InputField and
// Scrollbar (not the engine's code): they hold their values and raise their events; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour
	{
		[SerializeField] private bool m_Interactable = true;
		private Image _image;

		public bool interactable { get => m_Interactable; set => m_Interactable = value; }

		// The Image it tints: the one set here, else the Image on the same object.
		public Image image { get => _image != null ? _image : (_image = GetComponent<Image>()); set => _image = value; }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
	}

	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();

		[SerializeField] private bool m_IsOn;
		private ToggleGroup _group;

		public bool isOn { get => m_IsOn; set => Set(value); }

		public ToggleGroup group
		{
			get => _group;
			set
			{
				_group?.Toggles.Remove(this);
				_group = value;
				if (_group == null)
					return;
				_group.Toggles.Add(this);
				if (m_IsOn)
					_group.NotifyToggleOn(this);
			}
		}

		private void Set(bool value)
		{
			if (m_IsOn == value)
				return;
			// In a group that must keep one toggle on, the one that is on cannot be switched off.
			if (!value && _group != null && !_group.allowSwitchOff)
				return;
			m_IsOn = value;
			if (value && _group != null)
				_group.NotifyToggleOn(this);
			onValueChanged.Invoke(value);
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;

		internal List<Toggle> Toggles = new List<Toggle>();

		// Switches off every other toggle of the group.
		internal void NotifyToggleOn(Toggle on)
		{
			bool keep = allowSwitchOff;
			allowSwitchOff = true;
			foreach (Toggle t in Toggles.ToArray())
				if (t != on)
					t.isOn = false;
			allowSwitchOff = keep;
		}

		public void SetAllTogglesOff()
		{
			NotifyToggleOn(null);
		}
	}

	public class InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		public OnChangeEvent onValueChanged = new OnChangeEvent();

		[SerializeField] private string m_Text = "";

		public string text
		{
			get => m_Text;
			set
			{
				value ??= "";
				if (m_Text == value)
					return;
				m_Text = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Scrollbar : Selectable
	{
		// Without layout no content is ever longer than its view, so the handle fills the bar.
		[SerializeField] private float m_Size = 1f;

		public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
	}
}
