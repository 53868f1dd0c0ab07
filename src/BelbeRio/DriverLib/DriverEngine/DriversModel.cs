/*
 * Holds one settable string property in a class marked serializable.
 */
namespace BelbeRio.DriverLib.DriverEngine
{
    using System;

    [Serializable]
    public class DriversModel
    {
        public string Drivers { get; set; }
    }
}
