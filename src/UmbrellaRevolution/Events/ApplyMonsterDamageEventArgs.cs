/*
 * Carries a damage amount as a double; its setter lets any code holding the args change the amount
 * after creation.
 */
using System;
using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Events {
	public class ApplyMonsterDamageEventArgs : EventArgs {
		
		private double m_DamageAmount;
		
		public ApplyMonsterDamageEventArgs(double damageAmount) {
			m_DamageAmount = damageAmount;
		}
		
		public double DamageAmount {
			get { return m_DamageAmount; }
			set { m_DamageAmount = value; }
		}

	} // end class

} // end namespace
