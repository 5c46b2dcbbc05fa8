/*
 * Presents a two-state switch on top of a scroll bar whose value is 1 for on and 0 for off. Awake
 * caches the child widgets. IsOn reads and writes the bar value. OnScrollChange restyles the
 * label, background and knob for the current value and then raises IsValueChanged.
 */
using System;
using UnityEngine;
using Calnevan.Events;
using Calnevan.Ui;

namespace Calnevan.HundredEggs.UI
{
	public class OnOffButton : UIComponent
	{
		public Calnevan.Events.EventDispatcher.EventHandler IsValueChanged;
		UIButton m_Button;
		UISprite m_ButtonSprite;
		UISprite m_Background;
		UIScrollBar m_ScrollBar;
		UILabel m_Label;

		Vector3 LABEL_OFF_POSITION = new Vector3 (35.0f, -5.0f, 0.0f);
		Vector3 LABEL_ON_POSITION = new Vector3 (-35.0f, -5.0f, 0.0f);
		
		void Awake ()
		{
			m_Button = GetChildGameObject ("Foreground").GetComponent<UIButton> ();
			m_ButtonSprite = GetChildGameObject ("Foreground").GetComponent<UISprite> ();
			m_Background = GetComponent<UISprite> ();
			m_ScrollBar = GetComponent<UIScrollBar> ();
			m_Label = GetChildGameObject ("Label").GetComponent<UILabel> ();
		}

		void Update ()
		{
		}

		public bool IsOn {
			get {
				// The comparison is exact, so any bar value other than 1, such as 0.5 partway
				// through a drag, reads as off.
				return m_ScrollBar.value == 1.0f;
			}
			set {
				m_ScrollBar.value = value ? 1 : 0;
			}
		}

		public void OnScrollChange ()
		{
			if (m_ScrollBar.value == 1.0f) {
				m_Label.transform.localPosition = LABEL_ON_POSITION;
				m_Label.text = "ON";
				m_Label.color = Color.white;
				m_Background.spriteName = "btn_switch_on";
				// Both the button's normal sprite and the displayed sprite are set, so the knob
				// keeps the new look when the button returns to its normal state.
				m_Button.normalSprite = "btn_switch_on_deco";
				m_ButtonSprite.spriteName = "btn_switch_on_deco";
			} else {
				m_Label.transform.localPosition = LABEL_OFF_POSITION;
				m_Label.text = "OFF";
				m_Label.color = new Color (77.0f / 255.0f, 182.0f / 255.0f, 172.0f / 255.0f);
				m_Background.spriteName = "btn_switch";
				m_Button.normalSprite = "btn_switch_off_deco";
				m_ButtonSprite.spriteName = "btn_switch_off_deco";
			}

			DispatchEvent(IsValueChanged, EventArgs.Empty);
		}

		
	}

}
