/*
 * Shows a stage's intro message. Setting StageID raises a flag. The next Update fills in the title
 * from the stage date, the description, the stage picture loaded from Resources by ID, and, when
 * the stage has a levelled objective, an objective list.
 */
using UnityEngine;
using Calnevan.Ui;
using Calnevan.Events;
using System;
using Calnevan.UmbrellaRevolution.Engine;
using Calnevan.UmbrellaRevolution.Data;
using System.Collections.ObjectModel;

namespace Calnevan.UmbrellaRevolution.UI
{
	public class StageMessageDialog : UIComponent
	{
		int m_StageID;
		bool m_IsMessageChanged;
		public Calnevan.Events.EventDispatcher.EventHandler OnCloseEvent;

		void Start ()
		{

		}

		void Update ()
		{
			if (m_IsMessageChanged) {
				string title = DefinitionManager.GetStageDate (m_StageID);
				string description = DefinitionManager.GetStageDescription (m_StageID);
				GetChildGameObject ("Panel").transform.Find ("TitleLabel").GetComponent<UILabel> ().text = title;
				GetChildGameObject ("Panel").transform.Find ("DescriptionLabel").GetComponent<UILabel> ().text = description;
				UI2DSprite sprite = GetChildGameObject ("Panel").transform.Find ("StageSprite").GetComponent<UI2DSprite> ();
				// The path is built from the ID, so stage 2 loads Material/Stage/timeline2.
				sprite.sprite2D = Resources.Load<Sprite> ("Material/Stage/timeline" + m_StageID);
				sprite.MakePixelPerfect ();

				ReadOnlyCollection<Objective> objectives = DefinitionManager.GetStageObjectives (m_StageID);
				// Only the first objective is read. With no objectives, or a first objective of
				// level 0, ObjectiveLabel is left unchanged.
				if (objectives.Count != 0 && objectives [0].Level != 0) {
					ReadOnlyCollection<int> factories = DefinitionManager.GetAvailableFactoryList (m_StageID);
					string objectiveInfo = Localization.Get ("OBJECTIVE") + "\n";
					foreach (int i in factories) {
						objectiveInfo += Localization.Get ("OBJECTIVE_OCCUPY") + DefinitionManager.GetFactoryName (i) + "\n";
					}
					// The text is the OBJECTIVE heading, then one occupy line per available
					// factory, then the level-up text formatted with the level as its only
					// argument.
					objectiveInfo += string.Format (Localization.Get ("OBJECTIVE_LEVEL_UP"), objectives [0].Level.ToString ());
					GetChildGameObject ("Panel").transform.Find ("ObjectiveLabel").GetComponent<UILabel> ().text = objectiveInfo;
				}
				m_IsMessageChanged = false;
			}
		}

		void DispatchCloseEvent ()
		{
			DispatchEvent (OnCloseEvent, EventArgs.Empty);
		}

		public void OnOKButtonClick ()
		{
			DispatchCloseEvent ();
		}

		public int StageID {
			set {
				m_StageID = value;
				m_IsMessageChanged = true;
			}
		}


	}
}
