/*
 * Offers a social share and then closes. A click shares at once when a session is valid. Otherwise
 * it subscribes OnSessionOpened to the static session event and starts a login. The handler
 * unsubscribes before sharing, and OnDestroy unsubscribes as well, so the static event cannot call
 * into a destroyed dialog.
 */
using UnityEngine;
using System;
using Calnevan.UmbrellaRevolution.Events;
using Calnevan.Events;
using Calnevan.Ui;
using System.Collections.Generic;
using Calnevan.UmbrellaRevolution.Engine;

namespace Calnevan.UmbrellaRevolution.UI
{
	public class ShareMessageDialog : UIComponent
	{
		public Calnevan.Events.EventDispatcher.EventHandler OnCloseEvent;
		
		void Start ()
		{
		}
		
		void OnDestroy ()
		{
			FacebookManager.sessionOpenedEvent -= OnSessionOpened;
		}
		
		void DispatchCloseEvent ()
		{
			DispatchEvent (OnCloseEvent, EventArgs.Empty);
		}
		
		public void OnCloseButtonClick ()
		{
			DispatchCloseEvent ();
		}
		
		public void OnShareButtonClicked ()
		{
			if (FacebookCombo.isSessionValid ()) {
				Share ();
			} else {
				// One handler at most, removed when it runs or the dialog goes, so a login shares
				// once and only for this dialog.
				FacebookManager.sessionOpenedEvent -= OnSessionOpened;
				FacebookManager.sessionOpenedEvent += OnSessionOpened;
				FacebookCombo.login ();
			}
		}
		
		void OnSessionOpened ()
		{
			FacebookManager.sessionOpenedEvent -= OnSessionOpened;
			Share ();
		}
		
		void Share ()
		{
			// The share parameters are built and the share dialog shown only inside the
			// permissions callback, which also raises GAME_SHARED on EventHub.
			Facebook.instance.getSessionPermissionsOnServer ((string s, List<string> ls) => {
				Dictionary<string, object> messageParameters = new Dictionary<string, object> () {
					{ "link", "http://share.example/umbrellaMovement/index.php" },
					{ "name", Localization.Get ("SHARE_MESSAGE_NAME") },
					{ "picture", "http://share.example/umbrellaMovement/images/title.png" },
					{ "caption", Localization.Get ("SHARE_MESSAGE_CAPTION") },
					{ "description", Localization.Get ("SHARE_MESSAGE_DESCRIPTION") }
				};
				FacebookCombo.showFacebookShareDialog (messageParameters);
				EventHub.DispatchEvent (this, "GAME_SHARED", EventArgs.Empty);
				
			});

			// This runs right after the request is made, so OnCloseEvent fires without waiting for
			// the callback.
			DispatchCloseEvent ();
		}
	}
}
