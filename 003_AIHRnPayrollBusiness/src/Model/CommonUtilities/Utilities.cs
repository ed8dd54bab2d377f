using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace AI_HrnPayrollModel.CommonUtilities
{
    public static class Utilities
    {
        private static long lastTicks;

        /// <summary>
        /// A new key: the prefix followed by the current time in ticks. Keys made in the same tick
        /// take the next free tick, so calls in a loop never repeat.
        /// </summary>
        public static string GenerateUniqueID(string prefix)
        {
            long ticks = DateTime.Now.Ticks;
            long last;
            do
            {
                last = Interlocked.Read(ref lastTicks);
                if (ticks <= last)
                    ticks = last + 1;
            }
            while (Interlocked.CompareExchange(ref lastTicks, ticks, last) != last);
            return prefix + ticks;
        }

        public static string GetConnectionStringBasedOnConnectionName(string connectionName)
        {
            return ConfigurationManager.ConnectionStrings[connectionName].ConnectionString;
        }

        /// <summary>
        /// The MD5 hash of the text (UTF-8) as 32 lower-case hex digits.
        /// </summary>
        public static string GetMD5Hash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                StringBuilder builder = new StringBuilder();
                foreach (byte b in hash)
                    builder.Append(b.ToString("x2"));
                return builder.ToString();
            }
        }
    }
}
