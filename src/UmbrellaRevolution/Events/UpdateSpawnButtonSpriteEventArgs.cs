/*
 * Carries a Unity Sprite reference, read-only after construction, for an event that updates the
 * spawn button's image.
 */
using System;
using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Events {
	public class UpdateSpawnButtonSpriteEventArgs : EventArgs {
		
		private Sprite m_SpawnButtonSprite;
		
		public UpdateSpawnButtonSpriteEventArgs(Sprite newSprite) {
			m_SpawnButtonSprite = newSprite;
		}
		
		public Sprite SpawnButtonSprite {
			get { return m_SpawnButtonSprite; }
		}
	}

} // namespace
