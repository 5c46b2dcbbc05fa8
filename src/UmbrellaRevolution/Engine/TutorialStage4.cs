using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Calnevan.UmbrellaRevolution.Data;

namespace Calnevan.UmbrellaRevolution.Engine
{
    /// <summary>
    /// Fourth tutorial stage: people spawn every 5 s while a monster takes 5 people every 5 s until
    /// it is touched.
    /// </summary>
    public class TutorialStage4 : TutorialStage
    {
        // find the base scene reference
        public GameObject m_BottomScene;

        // the monster of this scene
        public MonsterController m_Monster;

        // a arrow will indicate the player to click
        public GameObject m_Arrow;

        // played when the player kills the monster
        public AudioClip m_MonsterKillSound;

        // reference to person resource
        private GameObject m_Person;
        /// <summary>
        /// A larger pool than stage one, since 10 appear at once and more come every 5 s.
        /// </summary>
        private const int PERSON_POOL_SIZE = 30;

        // handler for animation, when animation is completed, invoke LabelAnimationCompleted
        private EventDelegate m_LabelAnimationFinishedHandler;

        // animate object
        private GameObject m_IncrementAnimationLabel;

        // store the live animation count label
        // list start from 0 such as 1st element, 2nd element... etc
        private List<GameObject> m_LiveAnimationCountLabelList;
        private List<PersonController> m_PersonActiveList;
        private Stack<PersonController> m_PersonInactiveStack;
        
        // person size, and a new person appears every 5s
        private static Vector3 PERSON_SCALE = new Vector3(100, 100, 1);
        /// <summary>
        /// Sets both the auto-spawn gap and the monster attack gap.
        /// </summary>
        private const float AUTO_SPAWN_INTERVAL = 5f;

        // the increment label tween position
        private static Vector3 TWEEN_POSITION_TO = new Vector3(0, 200, 0);

        // indicate whether the monster is alive
        private bool m_MonsterAlive;

        // monster damage animation
        public UILabel m_MonsterDamageLabel;
        public TweenPosition m_MonsterDamageLabelTweenPos;
        public TweenAlpha m_MonsterDamageLabelTweenAlpha;

        // monster reward
        public UILabel m_MonsterRewardLabel;
        public TweenPosition m_MonsterRewardLabelTweenPos;
        public TweenAlpha m_MonsterRewardLabelTweenAlpha;

        // Use this for initialization
        void Start()
        {
            // Substage and dialog 1 are shown before the pool and coroutines start.
            InitTutorialStage();
            // init variables
            m_PersonActiveList = new List<PersonController>();
            m_PersonInactiveStack = new Stack<PersonController>();
            m_LiveAnimationCountLabelList = new List<GameObject>();
            m_IncrementAnimationLabel = Resources.Load<GameObject>("Prefab/IncrementAnimationCountLabel");
            m_LabelAnimationFinishedHandler = new EventDelegate(this.LabelAnimationCompleted);


            // init person pool
            m_Person = Resources.Load("Prefab/Person") as GameObject;
            this.InitialPersonPool();

            // init the person at first place
            this.GenerateActivePersonOnScreen(10, SpawnPersonAnimationType.INIT_SCENE);

            // start coroutine to keep spawn the person
            this.StartCoroutine(this.AutoSpawnPerson());

            // clean the monster animation
            m_Monster.InitAnimation();

            // set the monster alive
            m_MonsterAlive = true;

            // start coroutine
            this.StartCoroutine(this.MonsterDamage());
        }

        // pause every 5s to spawn person
        private IEnumerator AutoSpawnPerson()
        {
            while (true)
            {
                // Spawns before waiting, so one person appears at once on start.
                this.GenerateActivePersonOnScreen(1, SpawnPersonAnimationType.AUTO_SPAWN);
                yield return new WaitForSeconds(AUTO_SPAWN_INTERVAL);
            }
        }

        private IEnumerator MonsterDamage()
        {
            // The flag is checked only after each 5 s wait, so at most one more attack may land
            // after the kill.
            while (m_MonsterAlive == true)
            {
                // make monster attack
                this.RaiseModifyPersonCount(-5);
                m_MonsterDamageLabel.text = "-" + 5.ToString("#,##0");
                // Resetting both tweens replays the damage popup each attack instead of leaving it
                // at its end state.
                m_MonsterDamageLabelTweenAlpha.ResetToBeginning();
                m_MonsterDamageLabelTweenAlpha.PlayForward();
                m_MonsterDamageLabelTweenPos.ResetToBeginning();
                m_MonsterDamageLabelTweenPos.PlayForward();

                yield return new WaitForSeconds(AUTO_SPAWN_INTERVAL);
            }
        }

        private void OnEnable()
        {
        }

        private void InitialPersonPool()
        {
            for (int i = 0; i < PERSON_POOL_SIZE; i++)
            {
                // create a character and set its size
                GameObject personObject = NGUITools.AddChild(this.gameObject, m_Person);
                personObject.transform.localScale = PERSON_SCALE;

                // fetch the controller
                PersonController personController = personObject.GetComponent<PersonController>();
                personController.Type = PersonType.PERSON;

                // use default setting
                personController.LeavingDirection = LeavingDestination.UNKNOWN;
                personController.ResetPosition();

                // init push into inactive stack
                m_PersonInactiveStack.Push(personController);
            }
        }

        // this method generate a label to user with the animation
        private void GenerateIncrementAnimationLabel(double addPersonAmount)
        {
            // first add the child under scene object
            GameObject countLabelObject = NGUITools.AddChild(this.gameObject, m_IncrementAnimationLabel);
            UILabel countLabel = countLabelObject.GetComponent<UILabel>();
            // Amounts are formatted with separators and no decimals.
            countLabel.text = "+" + addPersonAmount.ToString("#,##0");

            // run the animation, if it is finished, hide it
            TweenPosition positionController = TweenPosition.Begin(countLabelObject, 0.8f, TWEEN_POSITION_TO);
            positionController.SetOnFinished(m_LabelAnimationFinishedHandler);
            TweenAlpha alphaController = TweenAlpha.Begin(countLabelObject, 0.4f, 0f);
            alphaController.delay = 0.4f;

            // store one more live animation label
            m_LiveAnimationCountLabelList.Add(countLabelObject);
        }

        // label animation will invoke this method before it is going to finish
        private void LabelAnimationCompleted()
        {
            if (m_LiveAnimationCountLabelList.Count > 0)
            {
                // Store all the element need to be removed into the stack
                Stack<GameObject> removeFromLiveAnimationCountLabelStack = new Stack<GameObject>();
                foreach (GameObject labelObject in m_LiveAnimationCountLabelList)
                {
                    // fetch the label animation component
                    TweenPosition labelPositionAnimation = labelObject.GetComponent<TweenPosition>();
                    // A TweenPosition turns itself off when it ends, which marks a label ready to
                    // destroy.
                    if (labelPositionAnimation.enabled == false)
                    {
                        // remove this label
                        removeFromLiveAnimationCountLabelStack.Push(labelObject);
                    }
                }

                // if has element to be removed, do it
                if (removeFromLiveAnimationCountLabelStack.Count > 0)
                {
                    // remove from tree and destroy
                    foreach (GameObject labelObject in removeFromLiveAnimationCountLabelStack)
                    {
                        m_LiveAnimationCountLabelList.Remove(labelObject);
                        Destroy(labelObject);
                    }
                }
            }
        }

        // This method will generate a list of person controller on screen, and put it to the active stack
        private void GenerateActivePersonOnScreen(int addPersonAmount, SpawnPersonAnimationType type)
        {
            // loop the amount of the person count we new
            for (int i = 0; i < addPersonAmount; i++)
            {
                // Once the 30-person pool is empty, spawns are skipped.
                if (m_PersonInactiveStack.Count > 0)
                {
                    // pick a person from the stack
                    PersonController person = m_PersonInactiveStack.Pop();

                    // generate a animation
                    switch (type)
                    {
                        case SpawnPersonAnimationType.INIT_SCENE:
                            // generate all person at start up
                            person.InitRandomPosition();
                            break;
                        case SpawnPersonAnimationType.PERSON_REENTER:
                            // generate random

                            person.RandomPositionAndAnimation();
                            break;

                        case SpawnPersonAnimationType.CLICK_SPAWN:
                            person.GenerateClickSpawnButtonAnimation();
                            break;

                        case SpawnPersonAnimationType.AUTO_SPAWN:
                            person.GenerateLeavingAnimation(0, 1, 1);
                            break;
                    }

                    // now we set this person active
                    person.gameObject.SetActive(true);

                    // check whether the person need to replace source
                    int personIDFromManager = GameDataManager.GetPersonID(GameDataManager.CurrentStage);
                    // Swaps the sprite only when the person's resource differs from the current
                    // stage's.
                    if (personIDFromManager != person.ResourceID)
                    {
                        person.UpdateAnimationSource(personIDFromManager);
                    }

                    // then push it to the activeStack
                    m_PersonActiveList.Add(person);
                }
            }
        }

        // Update is called once per frame
        // update the person first.
        private void Update()
        {
            // fetch all person, and run animation
            if (m_PersonActiveList.Count > 0)
            {
                // Store all the element need to be removed into the stack
                Stack<PersonController> removeFromActiveStack = new Stack<PersonController>();
                // Removals wait until after the loop because changing the list inside foreach
                // would throw.
                foreach (PersonController person in m_PersonActiveList)
                {
                    // first fetch the gameObject
                    GameObject curPerson = person.gameObject;

                    // Leaving ±650 on x or going below −330 on y returns a person to the pool;
                    // above 280 starts a leaving animation.
                    if (curPerson.transform.localPosition.x > 650f)
                    {
                        // if it goes out of bound, reset and push the person to the inactive stack
                        removeFromActiveStack.Push(person);
                    }
                    else if (curPerson.transform.localPosition.x < -650f)
                    {
                        // if it goes out of bound, reset and push the person to the inactive stack
                        removeFromActiveStack.Push(person);
                    }
                    else if (curPerson.transform.localPosition.y < -330f)
                    {
                        // if it goes out of bound, reset and push the person to the inactive stack
                        removeFromActiveStack.Push(person);
                    }
                    else if (curPerson.transform.localPosition.y > Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP)
                    {
                        // if it is up to the mid sky, let it go
                        // only init leaving direction is acceptable
                        person.GenerateLeavingAnimation(-1, -1, -1);
                    }
                    else
                    {
                        if (person.IsControlling == true)
                        {
                            person.UpdateAnimation(Time.deltaTime);
                        }
                        else
                        {
                            // person may have two status:
                            // 1. it was player controlling and player interupt it for another animation
                            // 2. new person appear on then screen, for new person, the leavingDirection is unknown
                            if (person.LeavingDirection == LeavingDestination.UNKNOWN)
                            {
                                person.GenerateNewAnimation(-1, -1, -1);
                            }
                            else
                            {
                                person.GenerateLeavingAnimation(-1, -1, -1);
                            }
                        }
                    }
                }

                // if there is any person need to be removed
                // move them from active list to inactive stack
                if (removeFromActiveStack.Count > 0)
                {
                    while (removeFromActiveStack.Count > 0)
                    {
                        PersonController person = removeFromActiveStack.Pop();

                        // make it rested for new animations
                        person.LeavingDirection = LeavingDestination.UNKNOWN;

                        // deactive and hide ths person
                        person.gameObject.SetActive(false);
                        // Reset after deactivation, so the next spawn starts from a clean
                        // position.
                        person.ResetPosition();

                        // inactive this person
                        m_PersonActiveList.Remove(person);
                        m_PersonInactiveStack.Push(person);
                    }
                }
            }

            // fetch the monster animation
            if (m_Monster != null)
            {
                // The monster follows the same pattern as a person: advance while animating, else
                // pick a new animation.
                if (m_Monster.IsControlling == true)
                {
                    m_Monster.UpdateAnimation(Time.deltaTime);
                }
                else
                {
                    m_Monster.GenerateNewAnimation(-1, -1, -1);
                }
            }

            // if monster alive, user may attack the monster
            if (m_MonsterAlive == true)
            {
                // Only touch input counts here, so mouse clicks do not kill the monster.
                if (Input.touchCount > 0)
                {
                    foreach (Touch touch in Input.touches)
                    {
                        // check for began event, monster reacts only touch began event
                        if (touch.phase == TouchPhase.Began)
                        {
                            // Camera.main must exist, and the monster needs a 3D collider whose
                            // name contains "Monster" for the raycast to hit it.
                            Ray ray = Camera.main.ScreenPointToRay(touch.position);
                            RaycastHit hit;
                            // check whether the user touch the monster
                            if (Physics.Raycast(ray, out hit) == true)
                            {
                                if (hit.collider.name.Contains("Monster") == true)
                                {
                                    // Clearing the flag here stops both more kills on later
                                    // touches and the damage coroutine on its next check.
                                    m_MonsterAlive = false;
                                    NGUITools.PlaySound(m_MonsterKillSound);

                                    // monster died, stop attack
                                    m_MonsterAlive = false;
                                    m_Monster.PlayDieAnimation();
                                    m_Arrow.SetActive(false);
                                    // The reward label shows +5, but this code does not change the
                                    // person count.
                                    m_MonsterRewardLabel.text = "+" + 5.ToString("#,##0");
                                    m_MonsterRewardLabelTweenAlpha.ResetToBeginning();
                                    m_MonsterRewardLabelTweenAlpha.PlayForward();
                                    m_MonsterRewardLabelTweenPos.ResetToBeginning();
                                    m_MonsterRewardLabelTweenPos.PlayForward();

                                    // tell the stage needs to go next stage
                                    this.ShowNextDialog();

                                    // break out
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
