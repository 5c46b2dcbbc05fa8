/*
 * Shows one modal dialog at a time in response to hub events and queues later requests until the
 * current dialog closes. Awake finds the modal background and subscribes to eight event keys, and
 * OnDestroy removes the same subscriptions. HandleEvent either queues a request, when a dialog is
 * active, or creates the matching prefab under this object, hands it the event's data and hooks
 * its close event. OnDialogClose destroys the dialog, hides the background and replays the oldest
 * queued request through HandleEvent, so requests are shown in the order they arrived.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnevan.Events;
using Calnevan.Ui;
using Calnevan.UmbrellaRevolution.Events;
using Calnevan.UmbrellaRevolution.UI;

namespace Calnevan.UmbrellaRevolution.Engine
{
    /// <summary>
    /// Implements IEventListener so the hub can call HandleEvent for each key registered in
    /// RegisterEvent.
    /// </summary>
    public class PopupLayer : UIComponent, IEventListener
    {
        private GameObject m_ModalBackgroundGameObject;
        /// <summary>
        /// The dialog now on screen, or null when none is; HandleEvent uses it as the busy flag
        /// that decides between showing and queueing.
        /// </summary>
        private GameObject m_ActiveDialog;
        /// <summary>
        /// Requests that arrived while a dialog was open, kept with their original sender, key and
        /// arguments; OnDialogClose takes one per close, first in first out.
        /// </summary>
        private Queue<PendingDialogTask> m_PendingEventQueue = new Queue<PendingDialogTask>();

        #region Unity Methods
        /// <summary>
        /// Registers in Awake rather than Start, so events raised before this object's first frame
        /// reach it; the modal background is looked up first, so those events can show it.
        /// </summary>
        private void Awake()
        {
            m_ModalBackgroundGameObject = GetChildGameObject("ModalBackground");
            RegisterEvent();
        }

        private void Start()
        {
        }

        private void Update()
        {
        }

        private void OnDestroy()
        {
            // Mirrors RegisterEvent key for key, so both lists have to change together when a
            // dialog type is added.
            UnregisterEvent();
        }
        #endregion

        #region Event Handling
        private void RegisterEvent()
        {
            EventHub.RegisterEvent("REQUEST_FACTORY_UPGRADE", this);
            EventHub.RegisterEvent("REQUEST_FACTORY_UNLOCK", this);
            EventHub.RegisterEvent("REQUEST_ITEM_UPGRADE", this);
            EventHub.RegisterEvent("REQUEST_WEAPON_UPGRADE", this);
            EventHub.RegisterEvent("SHOW_MESSAGE", this);
            EventHub.RegisterEvent("SHOW_MESSAGE_LIST", this);
            EventHub.RegisterEvent("SHOW_HELP_MESSAGE", this);
            EventHub.RegisterEvent("SHOW_SHARE_MESSAGE", this);
        }

        private void UnregisterEvent()
        {
            EventHub.UnregisterEvent("REQUEST_FACTORY_UPGRADE", this);
            EventHub.UnregisterEvent("REQUEST_FACTORY_UNLOCK", this);
            EventHub.UnregisterEvent("REQUEST_ITEM_UPGRADE", this);
            EventHub.UnregisterEvent("REQUEST_WEAPON_UPGRADE", this);
            EventHub.UnregisterEvent("SHOW_MESSAGE", this);
            EventHub.UnregisterEvent("SHOW_MESSAGE_LIST", this);
            EventHub.UnregisterEvent("SHOW_HELP_MESSAGE", this);
            EventHub.UnregisterEvent("SHOW_SHARE_MESSAGE", this);
        }

        public void HandleEvent(object sender, string key, System.EventArgs args)
        {
            // Example: SHOW_MESSAGE arrives while an upgrade dialog is open; it is stored here and
            // shown only after that dialog's close event fires.
            if (m_ActiveDialog != null)
            {
                PendingDialogTask task = new PendingDialogTask();
                task.Sender = sender;
                task.Key = key;
                task.Argument = args;
                m_PendingEventQueue.Enqueue(task);
                return;
            }

            // Stays null for a key with no case below; then nothing is shown and the background
            // stays hidden.
            GameObject go = null;

            switch (key)
            {
                case "REQUEST_FACTORY_UPGRADE":
                    // Each case casts args to its own event-args type; dispatching this key with
                    // another type throws InvalidCastException here.
                    int factoryDefinitionID = ((RequestFactoryUpgradeEventArgs)args).FactoryDefinitionID;
                    GameObject factoryUpgradeDialog = Resources.Load<GameObject>("Prefab/FactoryUpgradeDialog");
                    go = NGUITools.AddChild(gameObject, factoryUpgradeDialog);
                    FactoryUpgradeDialog dialog = go.GetComponent<FactoryUpgradeDialog>();
                    dialog.FactoryDefinitionID = factoryDefinitionID;
                    // Without this subscription the close would never clear m_ActiveDialog, and
                    // every later request would stay queued.
                    dialog.OnCloseEvent += OnDialogClose;
                    break;
                case "REQUEST_FACTORY_UNLOCK":
                    // Reuses the variable declared in the upgrade case, as all sections of a
                    // switch share one scope.
                    factoryDefinitionID = ((RequestFactoryUnlockEventArgs)args).FactoryDefinitionID;
                    GameObject factoryUnlockDialog = Resources.Load<GameObject>("Prefab/FactoryUnlockDialog");
                    go = NGUITools.AddChild(gameObject, factoryUnlockDialog);
                    FactoryUnlockDialog unlockDialog = go.GetComponent<FactoryUnlockDialog>();
                    unlockDialog.FactoryDefinitionID = factoryDefinitionID;
                    unlockDialog.OnCloseEvent += OnDialogClose;
                    break;
                case "REQUEST_ITEM_UPGRADE":
                    int itemDefinitionID = ((RequestItemUpgradeEventArgs)args).ItemDefinitionID;
                    GameObject itemUpgradeDialog = Resources.Load<GameObject>("Prefab/ItemUpgradeDialog");
                    go = NGUITools.AddChild(gameObject, itemUpgradeDialog);
                    ItemUpgradeDialog upgradeDialog = go.GetComponent<ItemUpgradeDialog>();
                    upgradeDialog.ItemDefinitionID = itemDefinitionID;
                    upgradeDialog.OnCloseEvent += OnDialogClose;
                    break;
                case "REQUEST_WEAPON_UPGRADE":
                    // Reads nothing from args, so any EventArgs, including EventArgs.Empty, is
                    // accepted.
                    GameObject weaponUpgradeDialog = Resources.Load<GameObject>("Prefab/RefillWeaponDialog");
                    go = NGUITools.AddChild(gameObject, weaponUpgradeDialog);
                    RefillWeaponDialog refillDialog = go.GetComponent<RefillWeaponDialog>();
                    refillDialog.OnCloseEvent += OnDialogClose;
                    break;
                case "SHOW_MESSAGE":
                    GameObject messageDialog = Resources.Load<GameObject>("Prefab/StageMessageDialog");
                    go = NGUITools.AddChild(gameObject, messageDialog);
                    StageMessageDialog stageMessageDialog = go.GetComponent<StageMessageDialog>();
                    stageMessageDialog.StageID = ((ShowMessageEventArgs)args).StageID;
                    stageMessageDialog.OnCloseEvent += OnDialogClose;
                    break;
                case "SHOW_MESSAGE_LIST":
                    GameObject messageListDialog = Resources.Load<GameObject>("Prefab/MessageListDialog");
                    go = NGUITools.AddChild(gameObject, messageListDialog);
                    MessageListDialog messageList = go.GetComponent<MessageListDialog>();
                    ShowMessageListEventArgs listEventArg = (ShowMessageListEventArgs)args;
                    messageList.SetDialogTitle(listEventArg.MessageTitle);
                    messageList.CreateContent(listEventArg.MessageDictionary);
                    messageList.OnCloseEvent += OnDialogClose;
                    break;
                // Like the weapon and share cases, reads nothing from args; SettingSubscene
                // dispatches this key with EventArgs.Empty.
                case "SHOW_HELP_MESSAGE":
                    GameObject helpMessageDialog = Resources.Load<GameObject>("Prefab/HelpMessageDialog");
                    go = NGUITools.AddChild(gameObject, helpMessageDialog);
                    HelpMessageDialog helpDialog = go.GetComponent<HelpMessageDialog>();
                    helpDialog.OnCloseEvent += OnDialogClose;
                    break;
                case "SHOW_SHARE_MESSAGE":
                    GameObject shareMessageDialog = Resources.Load<GameObject>("Prefab/ShareMessageDialog");
                    go = NGUITools.AddChild(gameObject, shareMessageDialog);
                    ShareMessageDialog shareDialog = go.GetComponent<ShareMessageDialog>();
                    shareDialog.OnCloseEvent += OnDialogClose;
                    break;
            }

            // Only a created dialog marks the layer busy and turns on the modal background.
            if (go != null)
            {
                m_ActiveDialog = go;
                m_ModalBackgroundGameObject.SetActive(true);
            }
        }

        private void OnDialogClose(MonoBehaviour sender, System.EventArgs args)
        {
            // sender is the dialog component that raised the close, so its whole GameObject is
            // destroyed, not just the component.
            GameObject.Destroy(sender.gameObject);
            m_ModalBackgroundGameObject.SetActive(false);
            // Must be cleared before the replay below, or HandleEvent would see a dialog still
            // active and queue the task again instead of showing it.
            m_ActiveDialog = null;

            // Only one task is replayed per close; the rest wait for that dialog to close in turn,
            // which keeps the one-at-a-time rule.
            if (m_PendingEventQueue.Count > 0)
            {
                PendingDialogTask task = m_PendingEventQueue.Dequeue();
                HandleEvent(task.Sender, task.Key, task.Argument);
            }
        }
        #endregion
    }
}
