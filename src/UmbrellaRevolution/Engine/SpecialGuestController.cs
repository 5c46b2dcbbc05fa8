/*
 * A monster controller whose fade-out dispatches SPECIAL_GUEST_FADED_OUT, which SpawnSubscene
 * handles by destroying the guest.
 */
using Calnevan.UmbrellaRevolution.Events;
using Calnevan.Events;
using System;

namespace Calnevan.UmbrellaRevolution.Engine
{
    public class SpecialGuestController : MonsterController
    {
        protected override void ControllerFadedOut()
        {
            EventHub.DispatchEvent(null, "SPECIAL_GUEST_FADED_OUT", EventArgs.Empty);
        }
    }
}
