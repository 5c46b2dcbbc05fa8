/*
 * Fills a scrolling NGUI grid with one FactoryInfoBox per automatic factory when the subscene
 * starts. Each box only receives its factory ID here. The box loads its name, sprite and state
 * later, in its own Update, driven by the flag that its ID setter raises. The event hooks, click
 * handler and enable handler are present but empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Calnevan.UmbrellaRevolution.Events;
using Calnevan.UmbrellaRevolution.UI;
using Calnevan.Events;

namespace Calnevan.UmbrellaRevolution.Engine {
    public class UpgradeFactorySubscene : Subscene, IEventListener {

        // ********************************************************
        // Initialization
        // ********************************************************
        public UpgradeFactorySubscene() : base() {
        }

        void Start() {
            GameObject factoryInfoBoxPrefab = Resources.Load<GameObject>("Prefab/FactoryInfoBox");
            GameObject factoryBoxGameObject = GetChildGameObject("Content").transform.Find("ScrollView").Find("Grid").gameObject;

            List<int> factoryIDList = DefinitionManager.GetAutomaticFactoryIDList();
            foreach (int factoryDefinitionID in factoryIDList) {
                // AddChild parents the new box under the grid but leaves its position to the
                // single Reposition call after the loop.
                GameObject factoryInfoBox = NGUITools.AddChild(factoryBoxGameObject, factoryInfoBoxPrefab);
                factoryInfoBox.GetComponent<FactoryInfoBox>().FactoryDefinitionID = factoryDefinitionID;
            }

            // Reposition runs once, after every box exists, so the grid lays all of them out in
            // one pass instead of once per child.
            factoryBoxGameObject.GetComponent<UIGrid>().Reposition();
            RegisterEvents();
        }

        void OnDestroy()
        {
            UnregisterEvents();
        }

        public void OnClick() {}

        void OnEnable() {
        }

        // ********************************************************
        // Event handlers
        // ********************************************************
        public void HandleEvent(System.Object sender, string key, System.EventArgs args) {
        }

        // ********************************************************
        // Helper functions
        // ********************************************************
        private void RegisterEvents() {
        }

        private void UnregisterEvents() {
        }
    }

}
