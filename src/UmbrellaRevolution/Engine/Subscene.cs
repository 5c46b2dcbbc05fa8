/*
 * Base class for subscenes: a UI component that also carries a settable SubsceneID.
 */
using UnityEngine;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.Ui;

namespace Calnevan.UmbrellaRevolution.Engine
{
    public class Subscene : UIComponent
    {
        private SubsceneID m_SceneID;
        public SubsceneID SceneID { get { return m_SceneID; } set { m_SceneID = value; } }
    }
}
