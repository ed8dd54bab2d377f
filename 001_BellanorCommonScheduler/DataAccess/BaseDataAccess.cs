/*
 * Each call either joins the connection and transaction held in the fields after BeginTransaction
 * or opens a connection and transaction of its own for that call alone, which Run commits once the
 * delegate returns and disposes in every case. Parameter names are rewritten to lower case without
 * leading @ signs before they reach Npgsql. ExecuteDataSet turns a plain result into one table, or
 * reads refcursor names first and then fetches each cursor on the same connection and transaction.
 * CommitTransaction needs a prior BeginTransaction, since it uses the transaction field directly.
 * Both commit and rollback reset the instance so that later calls run on their own again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Npgsql;

namespace Bellanor.Common.DataAccess
{
    /// <summary>
    /// Runs stored procedures (PostgreSQL functions, whose parameter names are lower case) and returns their result sets. A function that
    /// returns refcursors gives one table per cursor, in order. A transaction begun on the instance
    /// is used by every call until it is committed or rolled back.
    /// </summary>
    public class BaseDataAccess
    {
        private readonly string connectionString;
        private NpgsqlConnection connection;
        private NpgsqlTransaction transaction;

        public BaseDataAccess(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DataSet ExecuteDataSet(string commandText, CommandType commandType, params IDataParameter[] parameters)
        {
            return Run(commandText, commandType, parameters, command =>
            {
                DataSet dataSet = new DataSet();
                List<string> cursors = new List<string>();
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    // Only a result whose columns are all refcursors is treated as cursors. A
                    // result with no columns at all falls to the else branch and adds one empty
                    // table.
                    if (reader.FieldCount > 0 && Enumerable.Range(0, reader.FieldCount).All(i => reader.GetDataTypeName(i) == "refcursor"))
                    {
                        while (reader.Read())
                        {
                            // Every cell is added row by row, left to right, so a single row with
                            // two refcursor columns yields two fetches and two tables in column
                            // order.
                            for (int i = 0; i < reader.FieldCount; i++) cursors.Add(reader.GetString(i));
                        }
                    }
                    else
                    {
                        DataTable table = new DataTable();
                        table.Load(reader);
                        dataSet.Tables.Add(table);
                    }
                }
                // The fetches run only after the first reader is disposed, because Npgsql allows
                // one open reader per connection.
                foreach (string cursor in cursors)
                {
                    // The name is quoted as an identifier with inner double quotes doubled, so a"b
                    // becomes "a""b".
                    using (NpgsqlCommand fetch = new NpgsqlCommand("FETCH ALL FROM \"" + cursor.Replace("\"", "\"\"") + "\"", command.Connection, command.Transaction))
                    using (NpgsqlDataReader reader = fetch.ExecuteReader())
                    {
                        DataTable table = new DataTable();
                        table.Load(reader);
                        dataSet.Tables.Add(table);
                    }
                }
                return dataSet;
            });
        }

        /// <summary>
        /// Returns whatever ExecuteNonQuery reports. A null parameter array is accepted because Run
        /// treats it as empty.
        /// </summary>
        public int ExecuteQuery(string commandText, CommandType commandType, IDataParameter[] parameters)
        {
            return Run(commandText, commandType, parameters, command => command.ExecuteNonQuery());
        }

        public void BeginTransaction()
        {
            connection = Open();
            // Later Run calls reuse this connection and transaction until Commit or Rollback
            // clears them.
            transaction = connection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            transaction.Commit();
            Close();
        }

        public void RollbackTransaction()
        {
            // Skips the rollback when no transaction was begun or it has no connection. Close
            // still runs, so the instance is reset either way.
            if (transaction != null && transaction.Connection != null)
            {
                transaction.Rollback();
            }
            Close();
        }

        private T Run<T>(string commandText, CommandType commandType, IDataParameter[] parameters, Func<NpgsqlCommand, T> execute)
        {
            bool own = transaction == null;
            NpgsqlConnection current = own ? Open() : connection;
            // A transaction is opened even for a single call because PostgreSQL closes cursors
            // when their transaction ends, and the FETCH commands must run before that happens.
            NpgsqlTransaction currentTransaction = own ? current.BeginTransaction() : transaction;
            try
            {
                using (NpgsqlCommand command = new NpgsqlCommand(commandText, current, currentTransaction))
                {
                    command.CommandType = commandType;
                    foreach (IDataParameter parameter in parameters ?? new IDataParameter[0])
                    {
                        // For example "@EmployeeId" becomes "employeeid". A null Value is sent as
                        // DBNull.Value, which means SQL NULL.
                        command.Parameters.Add(new NpgsqlParameter(parameter.ParameterName.TrimStart('@').ToLowerInvariant(), parameter.Value ?? DBNull.Value));
                    }
                    T result = execute(command);
                    // A call that throws skips this commit, and disposing the connection then
                    // drops the uncommitted work. A shared transaction is left for
                    // CommitTransaction.
                    if (own) currentTransaction.Commit();
                    return result;
                }
            }
            finally
            {
                // Only a connection this call opened is disposed. The shared one stays open for
                // the next call.
                if (own) current.Dispose();
            }
        }

        private NpgsqlConnection Open()
        {
            NpgsqlConnection newConnection = new NpgsqlConnection(connectionString);
            newConnection.Open();
            return newConnection;
        }

        private void Close()
        {
            if (connection != null) connection.Dispose();
            connection = null;
            transaction = null;
        }
    }
}
