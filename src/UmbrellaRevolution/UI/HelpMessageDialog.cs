/*
 * Dialog with no content logic of its own: its close button only raises OnCloseEvent, so the
 * subscriber decides what closing does.
 */
using System;
using UnityEngine;
using Calnevan.UmbrellaRevolution.Events;
using Calnevan.Ui;
using Calnevan.Events;

namespace Calnevan.UmbrellaRevolution.UI {
	public class HelpMessageDialog : UIComponent {

		// Listeners
		public EventDispatcher.EventHandler OnCloseEvent;

		// ********************************************************
		// Initialization
		// ********************************************************
		void Start () {
		}
		
		// ********************************************************
		// Update
		// ********************************************************
		void Update () {
		}

		// ********************************************************
		// Helper functions
		// ********************************************************
		private void DispatchCloseEvent() {
			// Sends empty args, because closing carries no data.
			DispatchEvent(OnCloseEvent, EventArgs.Empty);
		}

		// ********************************************************
		// User interaction
		// ********************************************************
		public void OnCloseButtonClick()
		{
			DispatchCloseEvent();
		}
	} // end class
} // end namespace
