using System.Collections;
using System.Collections.ObjectModel;
using UnityEngine;
using Calnevan.Sound;
using Calnevan.UmbrellaRevolution.Data;

namespace Calnevan.UmbrellaRevolution.Engine
{
    /// <summary>
    /// The start, on the first object: loads the language, the sound setting, the definitions and the
    /// saved game, then runs the tutorial for a new player and starts the game.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        private const int LAST_TUTORIAL_STAGE_ID = 6;

        /// <summary>
        /// The layouts of the game's scene roots, in the order they are created.
        /// </summary>
        private static readonly string[] SCENE_ROOTS = { "TopLayerRoot", "BottomLayerRoot", "PopupUIRoot", "GameService" };

        private GameObject m_TutorialTopBar;
        private UILabel m_TutorialPersonCountLabel;
        private UILabel m_TutorialPersonIncrementLabel;
        private TutorialStage m_TutorialStage;
        private int m_TutorialStageID;
        private float m_TutorialPersonCount;
        private float m_TutorialPersonIncrement;

        private void Start()
        {
            LanguageManager.SetGameLanguage();
            SoundConfiguration.Initialize();
            // LoadDefinitions throws when run twice, so it runs only while nothing is loaded.
            if (DefinitionManager.NumberOfFactories == 0)
            {
                DefinitionManager.LoadDefinitions();
            }
            GameDataManager.LoadGame();

            if (GameDataManager.IsTutorialFinished)
            {
                Configuration.IsFirstTime = false;
                StartGame();
            }
            else
            {
                StartTutorial();
            }
        }

        #region Tutorial

        private void StartTutorial()
        {
            m_TutorialTopBar = CreateRoot("TutorialTopBar");
            m_TutorialPersonCountLabel = m_TutorialTopBar.transform.Find("TopPanel/PersonCountLabel").GetComponent<UILabel>();
            m_TutorialPersonIncrementLabel = m_TutorialTopBar.transform.Find("TopPanel/PersonIncreaseRateLabel").GetComponent<UILabel>();
            UpdateTutorialLabels();
            StartCoroutine(UpdateTutorialPersonCount());
            GoToTutorialStage(1);
        }

        /// <summary>
        /// Creates the stage whose layout carries the given StageID and listens to it.
        /// </summary>
        private void GoToTutorialStage(int stageID)
        {
            m_TutorialStageID = stageID;
            foreach (GameObject template in Resources.LoadAll<GameObject>("Prefab/Tutorial"))
            {
                TutorialStage stage = template.GetComponent<TutorialStage>();
                if (stage != null && stage.StageID == stageID)
                {
                    GameObject go = Instantiate(template);
                    go.name = template.name;
                    m_TutorialStage = go.GetComponent<TutorialStage>();
                    m_TutorialStage.GoNextStage += OnTutorialGoNextStage;
                    m_TutorialStage.ModifyPersonCount += OnTutorialModifyPersonCount;
                    m_TutorialStage.ModifyPersonIncrement += OnTutorialModifyPersonIncrement;
                    return;
                }
            }
        }

        private void OnTutorialGoNextStage()
        {
            Destroy(m_TutorialStage.gameObject);
            if (m_TutorialStageID < LAST_TUTORIAL_STAGE_ID)
            {
                GoToTutorialStage(m_TutorialStageID + 1);
            }
            else
            {
                FinishTutorial();
            }
        }

        private void OnTutorialModifyPersonCount(float amount)
        {
            m_TutorialPersonCount += amount;
            UpdateTutorialLabels();
        }

        private void OnTutorialModifyPersonIncrement(float amount)
        {
            m_TutorialPersonIncrement += amount;
            UpdateTutorialLabels();
        }

        /// <summary>
        /// The tutorial's rate adds to its count once a second.
        /// </summary>
        private IEnumerator UpdateTutorialPersonCount()
        {
            while (true)
            {
                yield return new WaitForSeconds(1f);
                m_TutorialPersonCount += m_TutorialPersonIncrement;
                UpdateTutorialLabels();
            }
        }

        private void UpdateTutorialLabels()
        {
            m_TutorialPersonCountLabel.text = m_TutorialPersonCount.ToString("#,##0");
            m_TutorialPersonIncrementLabel.text = m_TutorialPersonIncrement.ToString("#,##0");
        }

        private void FinishTutorial()
        {
            StopAllCoroutines();
            Destroy(m_TutorialTopBar);
            GameDataManager.IsTutorialFinished = true;
            SetStartingState();
            GameDataManager.SaveGame();
            StartGame();
        }

        /// <summary>
        /// The manual factory and the first factory work, the first stage's factories show, and the
        /// starting weapon and manual factory upgrades are installed, all free.
        /// </summary>
        private static void SetStartingState()
        {
            GameDataManager.UnhideFactory(Constants.STARTING_MANUAL_FACTORY_DEFINITION_ID);
            GameDataManager.UnlockFactory(Constants.STARTING_MANUAL_FACTORY_DEFINITION_ID, true);
            GameDataManager.UnhideFactory(Constants.STARTING_FACTORY_DEFINITION_ID);
            GameDataManager.UnlockFactory(Constants.STARTING_FACTORY_DEFINITION_ID, true);
            ReadOnlyCollection<int> availableFactoryList = DefinitionManager.GetAvailableFactoryList(Constants.STARTING_STAGE_ID);
            if (availableFactoryList != null)
            {
                foreach (int factoryID in availableFactoryList)
                {
                    GameDataManager.UnhideFactory(factoryID);
                }
            }
            GameDataManager.InstallUpgrade(Constants.STARTING_WEAPON_UPGRADE_DEFINITION_ID, false);
            GameDataManager.InstallUpgrade(Constants.STARTING_MANUAL_FACTORY_UPGRADE_DEFINITION_ID, false);
        }

        #endregion

        /// <summary>
        /// Creates the scene roots: top layer, bottom layer with its camera, popup layer and the game
        /// service.
        /// </summary>
        private void StartGame()
        {
            foreach (string root in SCENE_ROOTS)
            {
                CreateRoot(root);
            }
        }

        /// <summary>
        /// A scene root from its layout, named as the layout's root so that it can be found by name.
        /// </summary>
        private static GameObject CreateRoot(string layout)
        {
            GameObject template = Resources.Load<GameObject>("Prefab/" + layout);
            GameObject go = Instantiate(template);
            go.name = template.name;
            return go;
        }
    }
}
