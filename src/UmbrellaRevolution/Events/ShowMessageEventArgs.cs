/*
 * Carries a read-only stage ID for a message event, set once at construction.
 */
using System;
using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Events {
	public class ShowMessageEventArgs : EventArgs {
		
		private int m_StageID;
		
		public ShowMessageEventArgs(int stageID) {
			m_StageID = stageID;
		}
	
		public int StageID {
			get { return m_StageID; }
		}
		
	}

} // namespace
