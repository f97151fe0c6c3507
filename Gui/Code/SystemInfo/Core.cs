using System;
using System.Windows.Controls;

namespace Gui.Code.SystemInfo
{
    /// <summary>
    /// Information of a processor core.
    /// </summary>
    public class Core
    {
        /// <summary>
        /// Number of threads computable in the core.
        /// </summary>
        public int ThreadCount { get; set; }

        /// <summary>
        /// Speed of the core (currently)
        /// </summary>
        public double ClockFrequency { get; set; }

        /// <summary>
        /// Multiplier of the core (currently)
        /// </summary>
        public String ClockMultiplier { get; set; }

        /// <summary>
        /// Temperature of the core.
        /// </summary>
        public String Temperature { get; set; }


    }
}
