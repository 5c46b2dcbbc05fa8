using UnityEngine;

namespace Calnevan.UmbrellaRevolution.UI
{
	/// <summary>
	/// One stage on the timeline: a title line and the stage's story text. While locked the story
	/// is hidden and a lock sprite is shown in its place.
	/// </summary>
	public class TimelineEntry : MonoBehaviour
	{
		public UILabel m_TitleLabel;
		public UILabel m_ContentLabel;
		public GameObject m_LockSprite;

		bool m_IsLocked;
		int m_StageID;

		public void SetText (string title, string content)
		{
			m_TitleLabel.text = title;
			m_ContentLabel.text = content;
		}

		/// <summary>
		/// Shows the content, or the lock sprite instead of it.
		/// </summary>
		public bool IsLocked
		{
			get { return m_IsLocked; }
			set
			{
				m_IsLocked = value;
				m_ContentLabel.gameObject.SetActive (!value);
				m_LockSprite.SetActive (value);
			}
		}

		/// <summary>
		/// The stage this entry tells about; TimelineSubscene compares it with the current stage.
		/// </summary>
		public int StageID
		{
			get { return m_StageID; }
			set { m_StageID = value; }
		}
	}
}
