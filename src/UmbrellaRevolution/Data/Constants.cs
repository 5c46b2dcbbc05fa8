/*
 * Compile-time constants shared by the game: starting ids and defaults for new data objects, key
 * strings for saved data and statistics, spawn area bounds, and timing values.
 */
using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Data
{
    public class Constants
    {
        public const string SERVER_TIME_URL = "http://common.calnevan.example/time.php"; 

        /// <summary>
        /// Zero serves as the no-id value; StoryDefinition.StageID also defaults to 0, so an unset
        /// stage id equals INVALID_ID.
        /// </summary>
        public const int INVALID_ID = 0;
        /// <summary>
        /// Factory starts its m_Level from this value, and Upgrade takes its initial IsLocked from
        /// DEFAULT_IS_UPGRADE_LOCKED below.
        /// </summary>
        public const int DEFAULT_LEVEL = 1;
        public const int DEFAULT_NUMBER_OF_WEAPON_SLOTS = 0;

        public const bool DEFAULT_IS_FACTORY_LOCKED = true;
        public const bool DEFAULT_IS_ITEM_LOCKED = false;
        public const int STARTING_FACTORY_DEFINITION_ID = 3;
        public const int STARTING_STAGE_ID = 1;
        public const int STARTING_WEAPON_UPGRADE_DEFINITION_ID = 31;
        public const int STARTING_MANUAL_FACTORY_UPGRADE_DEFINITION_ID = 37; 
        public const int STARTING_MANUAL_FACTORY_DEFINITION_ID = 11;
        public const float FACTORY_UPGRADE_COST_INCREASE = 1.1666666f;
        public const float BONUS_MULTIPLIER = 2.0f;
        public const bool DEFAULT_IS_UPGRADE_LOCKED = true;
        
        public const float UPDATE_UI_INTERVAL = 0.01f;

        //SAVED GAME
        public const string TAG_SAVED_TIME = "saved_time";
        /// <summary>
        /// Key strings naming saved-game entries; code refers to the constant names, so a string
        /// value can differ from its name, as TAG_SAVED_PURCHASED_UPGRADE does.
        /// </summary>
        public const string TAG_SAVED_FACTORY_LEVEL = "saved_factory_level";
        public const string TAG_SAVED_PERSON_COUNT = "saved_person_count";
        public const string TAG_SAVED_NUMBER_OF_WEAPONS = "saved_number_of_weapons";
        public const string TAG_SAVED_PURCHASED_UPGRADE = "saved_upgrade_purchases";

        public const string TAG_SAVED_STATISTIC = "saved_statistics";
        public const string TAG_STAGE_ID = "stage_id";

        public const string TAG_MONSTER_KILLED_BY_HAND = "monster_killed_by_hand";
        public const string TAG_MONSTER_KILLED_BY_ITEM = "monster_killed_by_item";
        public const string TAG_MONSTER_DAMAGE_DEALT = "monster_damage_dealt";
        public const string TAG_MONSTER_APPEAR_DATA = "monster_appear_data";
        
        public const string TAG_TUTORIAL_FINISHED = "tutorial_finished";

        //Data Entities
        public const float PERSON_SIZE = 100.0f;
        public const float MONSTER_SIZE = 300.0f;
        public const float SPECIAL_GUEST_SIZE = 200.0f;

        //Statistic keys
        public const string KEY_GRAND_TOTAL_GAIN = "grand_total_gain";
        public const string KEY_HIGHEST_SAVING = "gain_from_click";
        public const string KEY_TOTAL_CLICKS = "total_click";
        public const string KEY_GAIN_FROM_CLICK = "total_gain_from_click";
        /// <summary>
        /// Spawn area bounds run from -600 to 600 horizontally and from -230 to 280 vertically, a
        /// region 1200 by 510 that is not centred vertically.
        /// </summary>
        public const float SPAWN_SUBSCENE_SCREEN_BOUND_LEFT = -600;
        public const float SPAWN_SUBSCENE_SCREEN_BOUND_RIGHT = 600;
        public const float SPAWN_SUBSCENE_SCREEN_BOUND_UP = 280;
        public const float SPAWN_SUBSCENE_SCREEN_BOUND_DOWN = -230;
        
        public const float DAMAGE_INTERVAL = 5.0f;
        public const float SAVE_GAME_INTERVAL = 30.0f;
        /// <summary>
        /// Each MIN is below its MAX, giving ranges of 300 to 900 for monsters and 180 to 480 for
        /// special guests; the FIXED and DISAPPEAR values stand alone.
        /// </summary>
        public const float MONSTER_APPEAR_TIME_MIN = 300f;
        public const float MONSTER_APPEAR_TIME_MAX = 900f;
        public const float MONSTER_APPEAR_TIME_FIXED = 1200f;
        public const float SPECIAL_GUEST_APPEAR_TIME_MIN = 180f;
        public const float SPECIAL_GUEST_APPEAR_TIME_MAX = 480f;
        public const float SPECIAL_GUEST_DISAPPEAR_TIME = 240f;

        //Local Notification
        public const int NOTIFICATION_ID_USE_ALL_CAKE = 1;
    }
}
