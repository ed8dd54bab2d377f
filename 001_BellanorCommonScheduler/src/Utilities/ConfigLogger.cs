using System;
using System.Linq;
using log4net;
using System.IO;

namespace Bellanor.Common.Scheduler.Utilities
{
    internal static class ConfigLogger
    {
        static ILog logger;

        /// <summary>
        /// Must run before other loggers are used, because log4net stays unconfigured until this
        /// call.
        /// </summary>
        public static void Log4NetConfigurator()
        {
            //Read the log4net config file path from the app settings
            string logFilePath = Utility.GetStringFromObject(Utility.GetConfigValueFromAppSettingsAsString(Constants.AppSettingLog4NetFilePathKey));

            //To check if logFilePath contains value
            if (string.IsNullOrEmpty(logFilePath))
            {
                // A missing app setting key makes the lookup throw a NullReferenceException before
                // this check is ever reached.
                throw new ArgumentNullException("logFilePath", "logFilePath value is null or empty.");
            }

            //Configure and watch the log file to update the settings if the file gets modified
            log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo(logFilePath));
            
            //Get the logger object
            logger = LogManager.GetLogger(typeof(ConfigLogger));
            logger.Debug("Configured the log4net logging system for log4net_Bellanor.Common.Scheduler.config!");
        }
    }
}
