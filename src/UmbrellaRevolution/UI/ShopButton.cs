/*
 * Shows one upgrade in the shop as a button with a status badge. The setters only record the new
 * value and raise flags. Update applies them: it sets the picture from the upgrade ID, then the
 * enabled flag and status sprite from State. OnClick raises REQUEST_ITEM_UPGRADE on EventHub
 * carrying the ID.
 */
using UnityEngine;
using Calnevan.Ui;
using Calnevan.Events;
using Calnevan.UmbrellaRevolution.Events;

namespace Calnevan.UmbrellaRevolution.UI
{
	public enum ShopButtonState
	{
		AVAILABLE,
		LOCKED,
		PURCHASED
	};

	public class ShopButton : UIComponent
	{
		GameObject m_ButtonGameObject;
		ShopButtonState m_State;
		bool m_IsDefinitionIDUpdated;
		bool m_IsStateChanged;
		int m_UpgradeDefinitionID;

		void Start ()
		{
			m_ButtonGameObject = GetChildGameObject ("Button");
		}

		void Update ()
		{
			if (m_IsDefinitionIDUpdated) {
				m_ButtonGameObject.transform.Find ("Sprite").GetComponent<UISprite> ().spriteName = "upgrade_" + m_UpgradeDefinitionID.ToString ();
				// A new ID also forces the state visuals to be reapplied. This matters because
				// State starts as AVAILABLE, and setting that same value raises no flag.
				m_IsStateChanged = true;
				m_IsDefinitionIDUpdated = false;
			}
			if (m_IsStateChanged) {
				GameObject statusSprite = m_ButtonGameObject.transform.Find ("StatusSprite").gameObject;
				switch (m_State) {
				case ShopButtonState.AVAILABLE:
					m_ButtonGameObject.GetComponent<UIButton> ().isEnabled = true;
					statusSprite.SetActive (false);
					break;
				case ShopButtonState.LOCKED:
					m_ButtonGameObject.GetComponent<UIButton> ().isEnabled = false;
					statusSprite.SetActive (true);
					statusSprite.GetComponent<UISprite> ().spriteName = "locked";
					break;
				case ShopButtonState.PURCHASED:
					m_ButtonGameObject.GetComponent<UIButton> ().isEnabled = false;
					statusSprite.SetActive (true);
					statusSprite.GetComponent<UISprite> ().spriteName = "installed";
					break;
				}
				m_IsStateChanged = false;
			}
		}


		public void OnClick ()
		{
			EventHub.DispatchEvent (this, "REQUEST_ITEM_UPGRADE", new RequestItemUpgradeEventArgs (m_UpgradeDefinitionID));
		}

		public int UpgradeDefinitionID {
			set {
				m_UpgradeDefinitionID = value;
				m_IsDefinitionIDUpdated = true;
			}
		}

		public ShopButtonState State {
			get {
				return m_State;
			}
			set {
				// Only a real change sets the flag, so repeated assignments of the same state
				// cause no work in Update.
				if (m_State != value) {
					m_State = value;
					m_IsStateChanged = true;
				}
			}
		}


	}
}
