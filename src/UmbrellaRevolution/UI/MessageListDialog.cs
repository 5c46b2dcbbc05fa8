/*
 * Fills a scrolling list dialog with one info box per message and sizes the frame to the message
 * count. CreateContent loads the MessageListInfoBox prefab from Resources and adds an instance
 * under the table for each key/value pair. It then places the OK button and title relative to the
 * new background height. SetDialogTitle writes the title separately.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Calnevan.Ui;
using Calnevan.Events;

namespace Calnevan.UmbrellaRevolution.UI
{
	public class MessageListDialog : UIComponent
	{
		public Calnevan.Events.EventDispatcher.EventHandler OnCloseEvent;

		public void SetDialogTitle (string title)
		{
			UILabel Title = transform.FindChild ("Panel").FindChild ("TitleLabel").gameObject.GetComponent<UILabel> ();
			Title.text = title;
		}

		public void CreateContent (Dictionary<string, string> messageDictionary)
		{
			GameObject panel = transform.FindChild ("Panel").gameObject;
			UISprite Background = panel.transform.FindChild ("Background").gameObject.GetComponent<UISprite> ();
			GameObject OKButton = panel.transform.FindChild ("OKButton").gameObject;
			GameObject Title = panel.transform.FindChild ("TitleLabel").gameObject;
			float BackgroundBaseHeight = 600.0f;
			float BackgroundStepHeight = 300.0f;
			float BackgroundMaxHeight = 1200.0f;
			UITable Table = transform.FindChild ("Panel").FindChild ("Scroll").FindChild ("Table").gameObject.GetComponent<UITable> ();
			GameObject InfoBoxPrefab = Resources.Load ("Prefab/MessageListInfoBox") as GameObject;
			foreach (KeyValuePair<string, string> msg in messageDictionary) {
				GameObject newInfoBox = NGUITools.AddChild (Table.gameObject, InfoBoxPrefab);
				MessageListInfoBox infoBox = newInfoBox.GetComponent<MessageListInfoBox> ();
				infoBox.SetMessage (msg.Key, msg.Value);
			}

			// Four or more entries pin the table to its top edge; fewer keep it centred.
			if (messageDictionary.Count >= 4) {
				Table.pivot = UIWidget.Pivot.Top;
			} else {
				Table.pivot = UIWidget.Pivot.Center;
			}
			
			// The height is 600 plus 300 for each message after the first, capped at 1200. So 1
			// message gives 600, 2 give 900, and 5 give 1800, capped to 1200. An empty dictionary
			// gives 600.
			float h = messageDictionary.Count - 1f;
			h = h > 0 ? h * BackgroundStepHeight : 0f;
			float height = BackgroundBaseHeight + h;
			height = height > BackgroundMaxHeight ? BackgroundMaxHeight : height;
			Background.height = (int)height;
			// The button and title sit 80 inside the bottom and top edges, so at height 1200 they
			// land at -520 and 520.
			OKButton.transform.localPosition = new Vector2 (0.0f, -height / 2.0f + 80.0f);
			Title.transform.localPosition = new Vector2 (0.0f, height / 2.0f - 80.0f);
			Table.Reposition ();
		}

		void DispatchCloseEvent ()
		{
			DispatchEvent (OnCloseEvent, EventArgs.Empty);
		}

		public void OnOKButtonClick ()
		{
			DispatchCloseEvent ();
		}
	}
}
