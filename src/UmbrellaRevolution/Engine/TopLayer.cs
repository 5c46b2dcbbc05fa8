using UnityEngine;
using System;
using System.Collections;
using Calnevan.UmbrellaRevolution.Events;
using Calnevan.Events;
using Calnevan.Sound;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.Ui;

namespace Calnevan.UmbrellaRevolution.Engine
{
	/// <remarks>
	/// This class is attached to TopLayer Game Object.
	/// </remarks>
    public class TopLayer : UIComponent, IEventListener
    {
		/// <value>This is a references of this scene's background music. </value>
        public AudioSource m_BGM;

		/// <value>This is a instance variable to control top panel's label of number of person. It will be initiated inside Start method. </value>
        private UILabel m_PersonCountLabel;

		/// <value>This is a instance variable to control top panel's label of number of person increase rate. It will be initiated inside Start method. </value>
        private UILabel m_PersonIncreaseRateLabel;		
		
		/// <value>This is a reference of this scene's Monster Icon. It will be initiated inside Awake method</value>
		private GameObject m_MonsterIcon;
		
		/// <value>
		/// This is a delegate object that will be used in this scene's monster icon tweenAlpha object.
		/// When tweenAlpha is finished, it will be invoked.
		/// The delegate function initiated in this object is MonsterIconTweenAlphaFinished method.
		/// </value>
		private EventDelegate m_MonsterIconAlphaTweenFinished;
		
		/// <value>This object is for dispatching an event of change subscene, used when any top panel's subscene button is clicked</value>
		private ChangeSubsceneEventArgs m_ChangeSubsceneEventArg;
		
		/// <remarks>
		///	This method register all events needed to be listen to while this scene is alive, and get reference to some NGUI object.
		/// </remarks>
		void Awake()
		{
			// Registering in Awake rather than Start means events dispatched before the first
			// frame are already heard; OnDestroy removes the same ten keys, so any key added here
			// must be added there too.
			RegisterEvents();
			// The path BottomPanel/SpawnSubsceneButton/MonsterIcon is fixed; renaming any of these
			// children makes FindChild return null and Awake throw.
			m_MonsterIcon = this.gameObject.transform.FindChild("BottomPanel").FindChild("SpawnSubsceneButton").FindChild("MonsterIcon").gameObject;			
		}
		
		/// <summary>
		/// Init some instance variable and UI components, and start the background music and coroutine to update label.
		/// </summary>
        void Start()
        {
            PlayBGM();
			m_MonsterIconAlphaTweenFinished = new EventDelegate(MonsterIconTweenAlphaFinished);
			// One args object is reused for every button dispatch, so a listener must read ID
			// during the dispatch and not keep the object.
			m_ChangeSubsceneEventArg = new ChangeSubsceneEventArgs(SubsceneID.UNKNOWN);
			
			GameObject topPanel = GetChildGameObject("TopPanel");
			m_PersonCountLabel = topPanel.transform.Find("PersonCountLabel").GetComponent< UILabel >();
			m_PersonIncreaseRateLabel = topPanel.transform.Find("PersonIncreaseRateLabel").GetComponent< UILabel >();
			
			// The coroutine refreshes only the person count; the increase rate label changes only
			// through UpdateLabelsNow.
			StartCoroutine(UpdateLabels());
			// Fills both labels on the first frame instead of waiting for the first coroutine tick
			// or event.
			this.UpdateLabelsNow();
        }
		
		/// <remarks>This method unregister all event that is registered while this scene is alive</remarks>
		void OnDestroy()
        {
            UnregisterEvents();
        }
		
		/// <summary>
		/// 	This method start to play this scene's background music.
		/// </summary>
        private void PlayBGM()
        {
            // Only starts playback when music is enabled in settings; the toggle event calls this
            // again later.
            if (SoundConfiguration.IsMusicEnabled == true)
            {
                m_BGM.Play();
            }
        }
		
		/// <summary>	This method stop playing background music.	</summary>
		private void StopBGM()
        {
            m_BGM.Stop();
        }
		
		/// <summary>
		/// This method register all lists the events that this scene's controller interested in hearing.
		/// </summary>
        private void RegisterEvents()
        {
			EventHub.RegisterEvent("MANUAL_FACTORY_CLICKED", this);
			EventHub.RegisterEvent("FACTORY_UPGRADED", this);
            EventHub.RegisterEvent("FACTORY_UNLOCKED", this);
            EventHub.RegisterEvent("ITEM_UPGRADED_PURCHASED", this);
			
			EventHub.RegisterEvent("MONSTER_APPEARED", this);
			EventHub.RegisterEvent("MONSTER_DIED", this);
			EventHub.RegisterEvent("KILL_MONSTER_WHEN_OFFLINE", this);
			
			EventHub.RegisterEvent("MUSIC_SETTING_TOGGLED", this);
			
			EventHub.RegisterEvent("BONUS_STARTED", this);
			EventHub.RegisterEvent("BONUS_ENDED", this);
        }

		/// <summary>
		/// This method unregister all the events that this scene's controller registered.
		/// </summary>
        private void UnregisterEvents()
        {
			EventHub.UnregisterEvent("MANUAL_FACTORY_CLICKED", this);
			EventHub.UnregisterEvent("FACTORY_UPGRADED", this);
            EventHub.UnregisterEvent("FACTORY_UNLOCKED", this);
            EventHub.UnregisterEvent("ITEM_UPGRADED_PURCHASED", this);
			
			EventHub.UnregisterEvent("MONSTER_APPEARED", this);
			EventHub.UnregisterEvent("MONSTER_DIED", this);
			EventHub.UnregisterEvent("KILL_MONSTER_WHEN_OFFLINE", this);
			
			EventHub.UnregisterEvent("MUSIC_SETTING_TOGGLED", this);
			
			EventHub.UnregisterEvent("BONUS_STARTED", this);
			EventHub.UnregisterEvent("BONUS_ENDED", this);
		}
		
		/*
		 *if any top layer's subscene button is clicked, then dispatch a a change subscene event and
		 *let subscene controller to handle it.
		 **/
		public void OnSpawnSubsceneButtonClicked()
		{
			// Reusing the shared args object, so only the ID is changed before each dispatch.
			m_ChangeSubsceneEventArg.ID = SubsceneID.SPAWN;
			EventHub.DispatchEvent(this, "CHANGE_SUBSCENE", m_ChangeSubsceneEventArg);
		}
		
		public void OnUpgradeFactorySubsceneButtonClicked()
		{
			m_ChangeSubsceneEventArg.ID = SubsceneID.FACTORY;
			EventHub.DispatchEvent(this, "CHANGE_SUBSCENE", m_ChangeSubsceneEventArg);
		}

		public void OnUpgradeItemSubsceneButtonClicked()
		{
			m_ChangeSubsceneEventArg.ID = SubsceneID.ITEM;
			EventHub.DispatchEvent(this, "CHANGE_SUBSCENE", m_ChangeSubsceneEventArg);
		}
		
		public void OnInfoSubsceneButtonClicked()
		{
			m_ChangeSubsceneEventArg.ID = SubsceneID.INFO;
			EventHub.DispatchEvent(this, "CHANGE_SUBSCENE", m_ChangeSubsceneEventArg);
		}

		public void OnTimelineSubsceneButtonClicked()
		{
			m_ChangeSubsceneEventArg.ID = SubsceneID.TIMELINE;
			EventHub.DispatchEvent(this, "CHANGE_SUBSCENE", m_ChangeSubsceneEventArg);
		}
		
		public void OnSettingSubsceneButtonClicked()
		{
			m_ChangeSubsceneEventArg.ID = SubsceneID.SETTING;
			EventHub.DispatchEvent(this, "CHANGE_SUBSCENE", m_ChangeSubsceneEventArg);
		}
		
		/*
		*	this method is used for update top layer's label of person count.
		* 	It will be invoked periodically and running in a coroutine.
		*	It will be initiated in this scene's Start method.
		**/
		private IEnumerator UpdateLabels()
		{
			while(true)
			{
				// A 0.01 s wait is shorter than a frame at normal frame rates, so in practice the
				// label is rewritten about once per frame.
				yield return new WaitForSeconds(Constants.UPDATE_UI_INTERVAL);
				// The "#,##0" format adds group separators and drops decimals, for example
				// 1234567.8 shows as 1,234,568.
				m_PersonCountLabel.text = GameDataManager.PersonCount.ToString("#,##0");
			}
		}
		
		/* this method is to update the label of person count and person increment right now.
		 * This method is first invoked in Start method to set the default UI label,
		 * and others are invoked whenever certain event happened.
		 **/
		private void UpdateLabelsNow()
        {
            m_PersonCountLabel.text = GameDataManager.PersonCount.ToString("#,##0");
            m_PersonIncreaseRateLabel.text = GameDataManager.AutoFactoryProductionRate.ToString("#,##0");
        }
		
		/// <summary>
		/// Handles the event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="key">Key.</param>
		/// <param name="args">Arguments.</param>
        public void HandleEvent(System.Object sender, string key, EventArgs args)
        {
			switch(key)
			{
				case "BONUS_STARTED":
					// Assumes a TweenScale component on the rate label; without one GetComponent
					// returns null and this case throws.
					TweenScale increaseRateLabelTween = m_PersonIncreaseRateLabel.gameObject.GetComponent<TweenScale>();
					increaseRateLabelTween.enabled = true;
					// Restarting from the beginning makes a second BONUS_STARTED replay the scale
					// animation instead of continuing it.
					increaseRateLabelTween.ResetToBeginning();
					increaseRateLabelTween.PlayForward();
					this.UpdateLabelsNow();
					break;
				
				case "BONUS_ENDED":
					TweenScale labelTween = m_PersonIncreaseRateLabel.gameObject.GetComponent<TweenScale>();
					// Resetting before disabling leaves the label at its starting scale when the
					// bonus ends.
					labelTween.ResetToBeginning();
					labelTween.enabled = false;
					this.UpdateLabelsNow();
					break;
				
				case "FACTORY_UPGRADED":
				case "FACTORY_UNLOCKED":
				case "ITEM_UPGRADED_PURCHASED":
				case "MANUAL_FACTORY_CLICKED":
					this.UpdateLabelsNow();
					break;
				
				case "MONSTER_APPEARED":
					// The icon must be active before tweening, since the vanish tween's callback
					// may have deactivated it.
					this.m_MonsterIcon.SetActive(true);
					TweenAlpha monsterIconAppearTween = TweenAlpha.Begin(m_MonsterIcon, 1.0f, 1.0f);
					//the monster icon tween might be invoked while it has not done
					//it should remove the tween event first if any.
					if(monsterIconAppearTween.onFinished.Contains(m_MonsterIconAlphaTweenFinished))
					{
						monsterIconAppearTween.onFinished.Clear();
					}
					break;
				
				case "MONSTER_DIED":
				case "KILL_MONSTER_WHEN_OFFLINE":
					// Fades to alpha 0 over one second; the icon stays active until the finished
					// callback runs.
					TweenAlpha monsterIconVanishTween = TweenAlpha.Begin(m_MonsterIcon, 1.0f, 0.0f);
					// Guards against adding the same callback twice when both death events arrive.
					if(monsterIconVanishTween.onFinished.Contains(m_MonsterIconAlphaTweenFinished) == false)
					{
						monsterIconVanishTween.SetOnFinished(m_MonsterIconAlphaTweenFinished);
					}
					break;
					
				case "MUSIC_SETTING_TOGGLED":
					// This cast assumes MUSIC_SETTING_TOGGLED is always dispatched with
					// MusicSettingToggledEventArgs.
					MusicSettingToggledEventArgs eventArgs = (MusicSettingToggledEventArgs)args;
					if(eventArgs.IsMusicEnabled == true)
					{
						this.PlayBGM();
					}
					else
					{
						this.StopBGM();
					}
					break;
			}
        }
        
		/// <summary>
		/// This method is for hiding the monster icon, and it is the tween finished delegate function used inside MonsterDied tween object.
		/// When MonsterDie event is received, the topLayer controller will taking an tween alpha from 1.0 to 0 to make monster icon fade out,
		/// and when the tween is finished, its delegate object will be invoked and set the monster icon inactive. 
		/// </summary>
		public void MonsterIconTweenAlphaFinished()
		{
			// Deactivating after the fade keeps the icon invisible and out of input until the next
			// MONSTER_APPEARED.
			m_MonsterIcon.SetActive(false);
		}

    }//end of TopLayer class
}//end of namespace
