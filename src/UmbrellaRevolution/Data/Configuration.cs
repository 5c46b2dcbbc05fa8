/*
 * Holds one process-wide mutable flag, IsFirstTime, that starts true.
 */
using UnityEngine;
using Calnevan.UmbrellaRevolution.Data;

namespace Calnevan.UmbrellaRevolution.Data
{
    public static class Configuration
    {
        public static bool IsFirstTime = true;
    }
}
