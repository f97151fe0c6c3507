/*
 * Creates the system information component through the factory on Initialize and drops it on
 * Deinitialize. The component is kept in a static property, and that property is reached apart
 * from the singleton instance.
 */
using Minotec.BenchmarkUtility;

namespace UICore.Code
{
    /// <summary>
    /// Owns the system information component from start to exit.
    /// </summary>
    public sealed class SystemInfoHolder
    {
        private static readonly SystemInfoHolder instance = new SystemInfoHolder();

        public static SystemInfoHolder Instance
        {
            get { return instance; }
        }

        public static ISystemInfo SystemInfo { get; private set; }

        public void Initialize()
        {
            // A repeated Initialize keeps the existing component; after Deinitialize, the next
            // Initialize creates a new one.
            if (SystemInfo == null)
            {
                SystemInfo = BenchmarkUtilityFactory.Instance.CreateSystemInfo();
            }
        }

        public void Deinitialize()
        {
            SystemInfo = null;
        }
    }
}
