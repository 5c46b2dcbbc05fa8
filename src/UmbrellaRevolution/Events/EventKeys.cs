/*
 * Holds the string keys that senders dispatch and listeners register with on the event hub. A
 * listener's HandleEvent compares the received key against these constants. Because they are
 * const, they can serve as switch case labels, which is how the handlers here use them.
 */
using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Events {
	public class EventKeys {

		/// <summary>
		/// Matching uses the string value, not the constant name, so every value must stay
		/// distinct; two constants sharing a value would be indistinguishable to a listener.
		/// </summary>
		public const string CHANGE_SUBSCENE     = "CHANGE_SUBSCENE";
		public const string REQUEST_FACTORY_UPGRADE = "REQUEST_FACTORY_UPGRADE";
		public const string REQUEST_FACTORY_UNLOCK  = "REQUEST_FACTORY_UNLOCK";
		public const string REQUEST_ITEM_UPGRADE    = "REQUEST_ITEM_UPGRADE";
		public const string REQUEST_WEAPON_UPGRADE  = "REQUEST_WEAPON_UPGRADE";
		public const string STAGE_ADVANCED      = "STAGE_ADVANCED";
		public const string FACTORY_UPGRADED    = "FACTORY_UPGRADED";
		public const string FACTORY_UNLOCKED    = "FACTORY_UNLOCKED";
		public const string FACTORY_UNHIDDEN    = "FACTORY_UNHIDDEN";
		public const string MANUAL_FACTORY_CLICKED		= "MANUAL_FACTORY_CLICKED";
		/// <summary>
		/// The value differs from the constant's name; code that uses the constant is unaffected,
		/// but any key written out as text must use this value.
		/// </summary>
		public const string ITEM_UPGRADE_INSTALLED      = "ITEM_UPGRADED_PURCHASED";
		public const string MONSTER_APPEARED    = "MONSTER_APPEARED";
		public const string MONSTER_DIED        = "MONSTER_DIED";
		public const string APPLY_MONSTER_DAMAGE= "APPLY_MONSTER_DAMAGE";
		public const string WEAPON_REFILLED		= "WEAPON_REFILLED";
		public const string SHOW_STAGE_MESSAGE = "SHOW_MESSAGE";
		public const string SHOW_MESSAGE_LIST   = "SHOW_MESSAGE_LIST";
		public const string SHOW_HELP_MESSAGE = "SHOW_HELP_MESSAGE";
		public const string SHOW_SHARE_MESSAGE  = "SHOW_SHARE_MESSAGE";
		public const string KILL_MONSTER_WHEN_OFFLINE   = "KILL_MONSTER_WHEN_OFFLINE";
		public const string MONSTER_FADED_OUT   = "MONSTER_FADED_OUT";
		public const string MUSIC_SETTING_TOGGLED   = "MUSIC_SETTING_TOGGLED";
		public const string SPECIAL_GUEST_APPEARED  = "SPECIAL_GUEST_APPEARED";
		public const string SPECIAL_GUEST_DISAPPEARED   = "SPECIAL_GUEST_DISAPPEARED";
		public const string KILL_SPECIAL_GUEST_WHEN_OFFLINE   = "KILL_SPECIAL_GUEST_WHEN_OFFLINE";
		public const string SPECIAL_GUEST_FADED_OUT   = "SPECIAL_GUEST_FADED_OUT";
		public const string GAME_SHARED = "GAME_SHARED";
		public const string BONUS_STARTED = "BONUS_STARTED";
		public const string BONUS_ENDED = "BONUS_ENDED";
	}
}
