/*
 * Keeps a queue of modal components under the "Popup UI Root" object and shows them one at a time
 * behind a shared background. Start looks up the root and its background, so it must run before
 * any component is enqueued, shown or dismissed. EnqueueModalComponent creates each component
 * inactive at the back of the list. Every Update shows the front item if it is not active.
 * DismissModalComponent takes a component out of the list, hides it or destroys it, and turns the
 * background off once the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnevan.Ui;

namespace Calnevan.Core
{
    public class ModalComponentContainer : UIComponent
    {
        #region Member Variables
        private GameObject m_PopUIRootGameObject;
        private GameObject m_ModalBackground;
        private LinkedList<ModalComponent> m_ModalComponentList = new LinkedList<ModalComponent>();
        #endregion

        #region MonoBehaviour Event Handlers
        public virtual void Start()
        {
            m_PopUIRootGameObject = GameObject.Find("Popup UI Root");

            if (m_PopUIRootGameObject != null)
            {
                // Passing true includes inactive children, so the background is found even while
                // it is disabled.
                Transform[] transforms = m_PopUIRootGameObject.GetComponentsInChildren<Transform>(true);

                foreach (Transform t in transforms)
                {
                    if (t.gameObject.name == "ModalBackground")
                    {
                        m_ModalBackground = t.gameObject;
                        // Only the first child named "ModalBackground" is used.
                        break;
                    }
                }

                if (m_ModalBackground != null)
                {
                    m_ModalBackground.SetActive(false);
                }
            }
        }

        protected virtual void Update()
        {
            ShowNextModalComponentIfInactive();
        }
        #endregion
        
        #region Private Functions
        protected GameObject EnqueueModalComponent(GameObject prefab)
        {
            GameObject newObject = NGUITools.AddChild(m_PopUIRootGameObject, prefab);
            // The new object stays inactive while it waits in the queue, and Show activates it
            // when it reaches the front.
            newObject.SetActive(false);

            ModalComponent modal = newObject.GetComponent<ModalComponent>();
            m_ModalComponentList.AddLast(modal);

            return newObject;
        }

        private void DequeueModalComponent(ModalComponent component)
        {
            m_ModalComponentList.Remove(component);
        }

        protected void ShowNextModalComponentIfInactive()
        {
            // Only the front item is checked, so later items wait their turn. A front item that is
            // still in its HIDE state also counts as inactive, but its Show call does nothing
            // until the item is HIDDEN again.
            if (m_ModalComponentList.Count > 0 &&
                (m_ModalComponentList.First.Value.IsActive == false))
            {
                m_ModalBackground.SetActive(true);
                m_ModalComponentList.First.Value.Show();
            }
        }

        protected void DismissModalComponent(GameObject targetObject, bool destroy)
        {
            ModalComponent component = targetObject.GetComponent<ModalComponent>();

            if (component != null)
            {
                // The component is removed first, so the next Update can show the following item
                // while this one's hide effect is still running.
                DequeueModalComponent(component);

                if (destroy == true)
                {
                    // An item that is showing is destroyed only after its hide effect completes.
                    // An item that is not showing has nothing to animate and is destroyed right
                    // away.
                    if (component.IsActive == true)
                    {
                        component.OnHideEffectCompleted += OnDialogCloseHideEffectCompleted;
                        component.Hide();
                    }
                    else
                    {
                        GameObject.Destroy(component.gameObject);
                    }
                }
                else
                {
                    component.Hide();
                }

                // The background stays on while other items are queued, so they do not flicker
                // between dialogs.
                if (m_ModalComponentList.Count == 0)
                {
                    m_ModalBackground.SetActive(false);
                }
            }
        }

        private void OnDialogCloseHideEffectCompleted(MonoBehaviour sender, EventArgs args)
        {
            if (sender is ModalComponent)
            {
                // detach event delegate
                ((ModalComponent)sender).OnHideEffectCompleted -= OnDialogCloseHideEffectCompleted;
                GameObject.Destroy(sender.gameObject);
            }
        }

        protected int NumberOfPendingModalComponents
        {
            // The count includes the item being shown, because it stays in the list until it is
            // dismissed.
            get { return m_ModalComponentList.Count; }
        }

        #endregion
    }
}
