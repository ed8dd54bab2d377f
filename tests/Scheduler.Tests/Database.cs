using System.Configuration;
using Npgsql;

namespace Scheduler.Tests
{
    /// <summary>
    /// Runs setup SQL against the test database named by the IELS connection string.
    /// </summary>
    internal static class Database
    {
        public static object Scalar(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["IELS"].ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("p" + i, values[i]);
                connection.Open();
                return command.ExecuteScalar();
            }
        }
    }
}
