/*
 * Names the subscene to switch to as event arguments; the ID can also be reassigned after
 * construction.
 */
using System;
using UnityEngine;
using Calnevan.UmbrellaRevolution.Data;

namespace Calnevan.UmbrellaRevolution.Events {
	public class ChangeSubsceneEventArgs : EventArgs {
		
		private SubsceneID m_ID;
		
		public ChangeSubsceneEventArgs(SubsceneID id) {
			m_ID = id;
		}
		
		public SubsceneID ID {
			get { return m_ID; }
			set { m_ID = value; }
		}
		
	} // class

} // namespace
