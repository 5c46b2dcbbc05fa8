/*
 * Settings screen that reflects the music and sound-effect flags of SoundConfiguration in four
 * on/off objects and changes those flags from button clicks. Each click handler acts only when the
 * flag would actually change, then refreshes the objects. Music changes also dispatch
 * MUSIC_SETTING_TOGGLED, while sound-effect changes raise no event. The help button asks
 * PopupLayer for the help dialog via SHOW_HELP_MESSAGE.
 */
using UnityEngine;
using Calnevan.Events;
using Calnevan.UmbrellaRevolution.Events;
using Calnevan.Sound;

namespace Calnevan.UmbrellaRevolution.Engine
{
    public class SettingSubscene : Subscene
    {
        #region Variables
        public GameObject m_BgmOnObj;
        public GameObject m_BgmOffObj;
        public GameObject m_SfxOnObj;
        public GameObject m_SfxOffObj;
        /// <summary>
        /// One instance is reused for every MUSIC_SETTING_TOGGLED dispatch, with IsMusicEnabled
        /// overwritten just before each one.
        /// </summary>
        private MusicSettingToggledEventArgs m_MusicSettingToggledEventArgs = new MusicSettingToggledEventArgs();
        #endregion

        #region Unity Methods
        private void Start()
        {
            // Sets the initial on/off state from the stored flags so the screen matches them
            // before any click.
            SetOnOffSprite();
        }
        #endregion

        #region Event Handler
        public void OnHelpButtonClicked()
        {
            EventHub.DispatchEvent(null, "SHOW_HELP_MESSAGE", System.EventArgs.Empty);
        }
        #endregion

        private void SetOnOffSprite()
        {
            // For each setting exactly one of its on and off objects is active at a time.
            m_BgmOnObj.SetActive(SoundConfiguration.IsMusicEnabled);
            m_BgmOffObj.SetActive(!SoundConfiguration.IsMusicEnabled);
            m_SfxOnObj.SetActive(SoundConfiguration.IsSoundEffectEnabled);
            m_SfxOffObj.SetActive(!SoundConfiguration.IsSoundEffectEnabled);
        }

        public void OnBgmOnClicked()
        {
            // Clicking On while music is already on does nothing, so no duplicate toggle event is
            // sent.
            if (SoundConfiguration.IsMusicEnabled == false)
            {
                SoundConfiguration.IsMusicEnabled = true;
                SetOnOffSprite();
                m_MusicSettingToggledEventArgs.IsMusicEnabled = true;
                EventHub.DispatchEvent(null, "MUSIC_SETTING_TOGGLED", m_MusicSettingToggledEventArgs);
            }
        }

        public void OnBgmOffClicked()
        {
            if (SoundConfiguration.IsMusicEnabled == true)
            {
                SoundConfiguration.IsMusicEnabled = false;
                SetOnOffSprite();
                m_MusicSettingToggledEventArgs.IsMusicEnabled = false;
                EventHub.DispatchEvent(null, "MUSIC_SETTING_TOGGLED", m_MusicSettingToggledEventArgs);
            }
        }

        public void OnSfxOnClicked()
        {
            // No event is dispatched for sound effects, so the change is visible only through
            // SoundConfiguration.
            if (SoundConfiguration.IsSoundEffectEnabled == false)
            {
                SoundConfiguration.IsSoundEffectEnabled = true;
                SetOnOffSprite();
            }
        }

        public void OnSfxOffClicked()
        {
            if (SoundConfiguration.IsSoundEffectEnabled == true)
            {
                SoundConfiguration.IsSoundEffectEnabled = false;
                SetOnOffSprite();
            }
        }
    }
}
