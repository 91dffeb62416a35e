using System;

namespace Scheduler.CommonLib
{
    /// <summary>
    /// Constant Data, the same values as the service's
    /// </summary>
    public static class ConstantData
    {
        /// <summary>
        /// BaseDirectory normally ends with a separator, so no separator is added here.
        /// </summary>
        public static string FilePath = AppDomain.CurrentDomain.BaseDirectory + "Scheduler.xml";
        public static string FileNameForService = "LandevelServiceDetails.xml";
        public static string SERVICE_NAME = "LANDEVEL SQL BackUp Scheduler";
    }
}
