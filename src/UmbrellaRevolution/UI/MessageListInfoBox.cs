/*
 * Holds one message row. Awake caches the Subtitle and Body child labels, and SetMessage writes
 * into them, so Awake must run first.
 */
using UnityEngine;
using Calnevan.Events;

namespace Calnevan.UmbrellaRevolution.UI
{
	public class MessageListInfoBox : MonoBehaviour
	{
		private UILabel m_MessageSubtitle;
		private UILabel m_MessageBody;

		void Awake ()
		{
			m_MessageSubtitle = transform.FindChild ("Subtitle").gameObject.GetComponent<UILabel> ();
			m_MessageBody = transform.FindChild ("Body").gameObject.GetComponent<UILabel> ();
		}

		public void SetMessage (string subtitle, string body)
		{
			m_MessageSubtitle.text = subtitle;
			m_MessageBody.text = body;
		}
	}
}
