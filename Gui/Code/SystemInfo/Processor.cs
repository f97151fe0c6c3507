using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Gui.Code.SystemInfo
{
    /// <summary>
    /// Information only available at processors.
    /// </summary>
    public class Processor
    {
        /// <summary>
        /// Number of threads processable by this processor.
        /// </summary>
        public int ThreadCount { get; set; }

        /// <summary>
        /// Number of cores available in this processor.
        /// </summary>
        public int CoreCount { get; set; }

        /// <summary>
        /// Name of the processor.
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Codename of the processor.
        /// </summary>
        public String CodeName { get; set; }

        /// <summary>
        /// Family of the processor generation.
        /// </summary>
        public String Family { get; set; }

        /// <summary>
        /// Family of the processor generation with extensions.
        /// </summary>
        public String ExtendedFamily { get; set; }

        /// <summary>
        /// Model of the processor.
        /// </summary>
        public String Model { get; set; }

        /// <summary>
        /// Extended model of the processor.
        /// </summary>
        public String ExtendedModel { get; set; }

        /// <summary>
        /// Package of the processor.
        /// </summary>
        public String Package { get; set; }

        /// <summary>
        /// Specification of the processor to identify what generation/process the processor belongs to.
        /// </summary>
        public String Specification { get; set; }

        /// <summary>
        /// Stepping revision of the processor.
        /// </summary>
        public String Stepping { get; set; }

        /// <summary>
        /// Stock clock frequency of the processors.
        /// </summary>
        public String StockClockFrequency { get; set; }

        /// <summary>
        /// Highest cache level of the processor.
        /// </summary>
        public String MaxCacheLevel { get; set; }

        /// <summary>
        /// Core voltage ID of the processor.
        /// </summary>
        public String CoreVoltageId { get; set; }

        /// <summary>
        /// Highest clock speed found on the cores.
        /// </summary>
        public String MaxClockFrequency
        {
            // Recomputed from Cores on every read, starting from 0. With no cores, or only
            // non-positive clocks, this returns "0 MHz".
            get
            {
                double maxClockFrequency = 0;
                foreach (Core core in Cores)
                {
                    if (core.ClockFrequency > maxClockFrequency) maxClockFrequency = core.ClockFrequency;
                }
                // Rounded to one decimal. For example cores at 3392.29 and 3400.06 give "3400.1
                // MHz".
                return Math.Round(maxClockFrequency, 1) + " MHz";
            }
            // Assignments are discarded. The value always derives from Cores.
            set { }
        }

        /// <summary>
        /// supporting instructions available to the processor.
        /// </summary>
        public String Instructions { get; set; }

        /// <summary>
        /// Manufacturing process of the processor in nm.
        /// </summary>
        public String ManufacturingProcess { get; set; }

        /// <summary>
        /// Hyper threading is available.
        /// </summary>
        public String HyperThreading { get; set; }

        /// <summary>
        /// Virtual technology is enabled.
        /// </summary>
        public String VirtualTechnology { get; set; }

        /// <summary>
        /// Every core of the processor.
        /// </summary>
        public List<Core> Cores { get; set; }

        /// <summary>
        /// Default constructor for the processor.
        /// </summary>
        public Processor()
        {
            // Created here so the configuration parser can add cores without a null check.
            Cores = new List<Core>();
        }
    }
}
