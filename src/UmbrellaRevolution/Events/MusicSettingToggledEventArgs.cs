/*
 * Carries whether music is enabled; the value defaults to true until a sender sets it after
 * construction.
 */
using System;
using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Events {
	public class MusicSettingToggledEventArgs : EventArgs {
		private bool m_IsMusicEnabled = true;
		
		public MusicSettingToggledEventArgs() {
		}
		
		public bool IsMusicEnabled {
			get { return m_IsMusicEnabled; }
			set { m_IsMusicEnabled = value; }
		}
	}
}
