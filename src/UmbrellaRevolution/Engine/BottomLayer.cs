/*
 * Shows one subscene at a time beneath this object. Awake loads every subscene prefab, attaches an
 * instance of each as a child and maps the known ones to a SubsceneID. Start shows SPAWN, and
 * afterwards CHANGE_SUBSCENE events from the EventHub choose which subscene is active. The current
 * choice is mirrored into GameDataManager.CurrentBottomSubscene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnevan.Events;
using Calnevan.UmbrellaRevolution.Engine;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.UmbrellaRevolution.Events;
using Calnevan.Ui;
namespace Calnevan.UmbrellaRevolution.Engine
{    
    public class BottomLayer : UIComponent, IEventListener
    {        
        private Dictionary<SubsceneID, Subscene> m_SubSceneDictionary;
        /// <summary>
        /// Starts as UNKNOWN so that the first GoToSubscene call with any real id passes the change
        /// check.
        /// </summary>
        private SubsceneID m_CurrentSubScene = SubsceneID.UNKNOWN;

        // Use this for initialization
        private void Awake()
        {
            Calnevan.Events.EventHub.RegisterEvent("CHANGE_SUBSCENE", this);                        

            m_SubSceneDictionary = new Dictionary<SubsceneID, Subscene>(); 
                        
            // Instantiated prefabs whose clone names match none of the cases stay as children but
            // are never shown or hidden by GoToSubscene.
            GameObject[] prefabs = Resources.LoadAll<GameObject>("Prefab/Subscene");
            foreach (GameObject prefab in prefabs)
            {
                GameObject go = NGUITools.AddChild(gameObject, prefab);
                switch (go.name)
                {
                    case "SpawnSubscene(Clone)": m_SubSceneDictionary.Add(SubsceneID.SPAWN, 
                        go.GetComponent<Subscene>()); break;
                    case "UpgradeFactorySubscene(Clone)": m_SubSceneDictionary.Add(SubsceneID.FACTORY, 
                        go.GetComponent<Subscene>()); break;
                    case "UpgradableItemSubscene(Clone)": m_SubSceneDictionary.Add(SubsceneID.ITEM, 
                        go.GetComponent<Subscene>()); break;
                    case "InfoSubscene(Clone)": m_SubSceneDictionary.Add(SubsceneID.INFO, 
                        go.GetComponent<Subscene>()); break;
                    case "TimelineSubscene(Clone)": m_SubSceneDictionary.Add(SubsceneID.TIMELINE, 
                        go.GetComponent<Subscene>()); break;
                    case "SettingSubscene(Clone)": m_SubSceneDictionary.Add(SubsceneID.SETTING, 
                        go.GetComponent<Subscene>()); break;
                }
            }
        }
        
        void Start()
        {
            GoToSubscene(SubsceneID.SPAWN);
        }
        
        void OnDestroy()
        {
            // Matches the registration made in Awake under the same key.
            Calnevan.Events.EventHub.UnregisterEvent("CHANGE_SUBSCENE", this);
        }

        public void HandleEvent(object sender, string key, EventArgs args)
        {
            switch (key)
            {
                case "CHANGE_SUBSCENE":
                    // The cast throws InvalidCastException if a CHANGE_SUBSCENE sender passes some
                    // other EventArgs type.
                    ChangeSubsceneEventArgs subsceneArgs = (ChangeSubsceneEventArgs)args;
                    GoToSubscene(subsceneArgs.ID);            
                    break;
            }            
        }
        
        /// <summary>
        /// Activates only the matching subscene and deactivates all the others; an id with no
        /// mapped subscene hides every one. Asking for the current id does nothing.
        /// </summary>
        private void GoToSubscene(SubsceneID id)
        {
            if (m_CurrentSubScene != id)
            {
                foreach (KeyValuePair<SubsceneID, Subscene> kv in m_SubSceneDictionary)
                {
                    kv.Value.gameObject.SetActive(kv.Key == id);
                }
                m_CurrentSubScene = id;
                GameDataManager.CurrentBottomSubscene = m_CurrentSubScene;
            }
        }
    }
}
