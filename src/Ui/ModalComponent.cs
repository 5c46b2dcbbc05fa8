/*
 * A modal UI element with three display states. Show moves it from HIDDEN to SHOW, Hide moves it
 * from SHOW to HIDE, and finishing the hide effect returns it to HIDDEN. The base effects finish
 * immediately. A subclass that animates must call the matching complete handler when its animation
 * ends. IsActive is true only in SHOW, so a modal that is still hiding counts as inactive.
 */
using UnityEngine;
using Calnevan.Events;

namespace Calnevan.Ui
{
    public class ModalComponent : Calnevan.Events.EventDispatcher
    {
        #region Member Variables
        protected DisplayState m_DisplayState;
        #endregion

        #region Event Handlers
        public EventDispatcher.EventHandler OnShowEffectCompleted;
        public EventDispatcher.EventHandler OnHideEffectCompleted;
        #endregion

        #region Public Properties
        public bool IsActive
        {
            // HIDE and HIDDEN both return false.
            get { return (m_DisplayState == DisplayState.SHOW); }
        }
        #endregion

        #region Public Functions
        public virtual void Hide()
        {
            // Calls in the HIDE or HIDDEN state are ignored, so repeated dismissals run the hide
            // effect only once.
            if (m_DisplayState == DisplayState.SHOW)
            {
                m_DisplayState = DisplayState.HIDE;
                HideEffect();
            }
        }

        /// <summary>
        /// Only a HIDDEN modal can show, so a modal still in HIDE ignores Show until its hide
        /// effect completes and returns it to HIDDEN.
        /// </summary>
        public virtual void Show()
        {
            if (m_DisplayState == DisplayState.HIDDEN)
            {
                m_DisplayState = DisplayState.SHOW;
                // The object is activated before the effect starts, so the show animation can run.
                gameObject.SetActive(true);
                ShowEffect();
            }
        }
        #endregion
        
        #region Private Functions
        protected virtual void ShowEffect()
        {
            // Without an override, the show completes in the same call.
            ShowEffectCompleteHandler();
        }

        protected virtual void HideEffect()
        {
            HideEffectCompleteHandler();
        }

        protected virtual void HideEffectCompleteHandler()
        {
            // The state is set and the object is deactivated before the event fires, so listeners
            // see a settled HIDDEN modal.
            m_DisplayState = DisplayState.HIDDEN;
            gameObject.SetActive(false);
            DispatchEvent(OnHideEffectCompleted, System.EventArgs.Empty);
        }

        protected virtual void ShowEffectCompleteHandler()
        {
            // The state is not changed here, because Show already set it to SHOW.
            DispatchEvent(OnShowEffectCompleted, System.EventArgs.Empty);
        }
        #endregion
    }
}
