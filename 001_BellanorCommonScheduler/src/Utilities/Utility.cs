/*
 * Static helpers for reading configuration values, converting database field objects that may be
 * null or DBNull into typed values, formatting an exception as text and building time-stamped
 * keys. The config lookups return null for an empty value. The conversion helpers map null and
 * DBNull to null, 0 or an empty string. GetPrimaryKey builds on GetFormattedLongDateTime, and
 * errors in those two methods are logged through the class logger and rethrown.
 */
using System;
using System.Text;
using System.Configuration;
using log4net;
using System.Net.Mail;
using System.Security.Cryptography;

namespace Bellanor.Common.Scheduler.Utilities
{
    internal class Utility
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(Utility));

        /// <summary>
        /// GetConfigValueFromAppSettingsAsString
        /// </summary>
        /// <param name="appSettingKey"></param>
        /// <returns></returns>
        public static object GetConfigValueFromAppSettingsAsString(string appSettingKey)
        {
            if (string.IsNullOrEmpty(appSettingKey))
            {
                throw new ArgumentNullException("appSettingKey", "Parameter 'appSettingKey' value is null or empty.");
            }

            string appsetting_Value = string.Empty;
            // The key must be present in appSettings for this ToString call; a key that is present
            // with an empty value is returned as null.
            appsetting_Value = ConfigurationManager.AppSettings[appSettingKey].ToString();

            // The return type is object. ConfigLogger passes the result through
            // GetStringFromObject, which turns a null back into an empty string for its own
            // IsNullOrEmpty check.
            if (string.IsNullOrEmpty(appsetting_Value))
            {
                return null;
            }
            else
            {
                return appsetting_Value;
            }

        }
        
        /// <summary>
        /// GetConnectionStringBasedOnConnectionName
        /// </summary>
        /// <param name="connectionName"></param>
        /// <returns></returns>
        public static string GetConnectionStringBasedOnConnectionName(string connectionName)
        {
            //To check if connectionName contains value
            if (string.IsNullOrEmpty(connectionName))
            {
                throw new ArgumentNullException("connectionName", "Parameter 'connectionName' value is null or empty.");
            }

            string connectionString = string.Empty;

            // The named entry must exist in connectionStrings; an entry whose connection string is
            // empty gives null.
            connectionString = ConfigurationManager.ConnectionStrings[connectionName].ConnectionString;

            if (string.IsNullOrEmpty(connectionString))
            {
                return null;
            }
            else
            {
                return connectionString;
            }
        }

        /// <summary>
        /// GetDateTimeFromObject
        /// </summary>
        /// <param name="objectWithValue"></param>
        /// <returns></returns>
        public static DateTime? GetDateTimeFromObject(object objectWithValue)
        {
            // Unboxes directly, so the value must be a boxed DateTime, and a string or any other
            // type throws InvalidCastException. DBNull, which stands for a NULL database column,
            // maps to null just as a real null does.
            if (objectWithValue != null && objectWithValue != DBNull.Value)
            {
                return (DateTime)objectWithValue;
            }
            else
            {
                return null;
            }
        }

        #region Convert exception to formatted string

        /// <summary>
        /// GetExceptionInTextFormat
        /// </summary>
        /// <param name="exception">exception object</param>
        /// <returns>formatted exception as text</returns>
        public static string GetExceptionInTextFormat(Exception exception)
        {
            // Writes only the top exception and its first InnerException; deeper inner exceptions
            // are left out. Each Source, Message and StackTrace that is present and non-empty
            // becomes its own line.
            StringBuilder sbTextFormat = new StringBuilder();

            //Append null exception if exception is null
            if (exception == null)
            {
                // A null input still yields one line of text, so callers always get a non-empty
                // string.
                sbTextFormat.AppendLine("Exception was null.");
            }
            else
            {
                if (!string.IsNullOrEmpty(exception.Source))
                {
                    sbTextFormat.AppendLine("Exception Source: " + exception.Source + "");
                }
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    sbTextFormat.AppendLine("Exception Message: " + exception.Message + "");
                }
                if (!string.IsNullOrEmpty(exception.StackTrace))
                {
                    sbTextFormat.AppendLine("Exception StackTrace: " + exception.StackTrace + "");
                }

                if (exception.InnerException != null)
                {
                    if (!string.IsNullOrEmpty(exception.InnerException.Source))
                    {
                        sbTextFormat.AppendLine("InnerException Source: " + exception.InnerException.Source + "");
                    }
                    if (!string.IsNullOrEmpty(exception.InnerException.Message))
                    {
                        sbTextFormat.AppendLine("InnerException Message: " + exception.InnerException.Message + "");
                    }
                    if (!string.IsNullOrEmpty(exception.InnerException.StackTrace))
                    {
                        sbTextFormat.AppendLine("InnerException StackTrace: " + exception.InnerException.StackTrace + "");
                    }
                }
            }
            return sbTextFormat.ToString();
        }
        #endregion

        /// <summary>
        /// GetFormattedLongDateTime
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static string GetFormattedLongDateTime(string format)
        {

            string formattedLongDateTime;
            try
            {
                // A format string that DateTime rejects throws FormatException, which is logged
                // and rethrown.
                formattedLongDateTime = DateTime.Now.ToString(format);
            }
            catch (Exception ex)
            {
                logger.Error("Error at GetFormattedLongDateTime", ex);

                throw;
            }
            return formattedLongDateTime;
        }

        /// <summary>
        /// GetIntFromObject
        /// </summary>
        /// <param name="objectWithValue"></param>
        /// <returns></returns>
        public static int GetIntFromObject(object objectWithValue)
        {

            // Null and DBNull both give 0, so a stored 0 and a missing value look the same to
            // callers. Convert.ToInt32 rounds fractional numbers to even: 2.5 gives 2 and 3.5
            // gives 4. A numeric string such as "42" is parsed.
            if (objectWithValue != null && objectWithValue != DBNull.Value)
            {
                return Convert.ToInt32(objectWithValue);
            }
            else
            {
                return 0;
            }
        }

        
        /// <summary>
        /// GetPrimaryKey
        /// </summary>
        /// <returns></returns>
        public static string GetPrimaryKey()
        {
            string primaryKey;
            try
            {
                // Produces "SJ" followed by 20 digits: four for the year, two each for month, day,
                // hour, minute and second, and six fractional-second digits, 22 characters in all.
                // Two calls that read the same DateTime.Now value to the microsecond get the same
                // key.
                primaryKey = string.Format("{0}{1}", "SJ", GetFormattedLongDateTime("yyyyMMddHHmmssffffff"));
            }
            catch (Exception ex)
            {
                logger.Error("Error at GetPrimaryKey", ex);

                throw;
            }
            return primaryKey;
        }

        /// <summary>
        /// GetStringFromObject
        /// </summary>
        /// <param name="objectWithValue"></param>
        /// <returns></returns>
        public static string GetStringFromObject(object objectWithValue)
        {
            // Null and DBNull both give an empty string and never null, so a single
            // string.IsNullOrEmpty test covers every missing case.
            if (objectWithValue != null && objectWithValue != DBNull.Value)
            {
                return objectWithValue.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

    }
}
