// Stands in for the SQL Server that LINQ to SQL was written against (none can be had): a connection over PostgreSQL (Npgsql) that rewrites the T-SQL LINQ to SQL sends.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerDialect
{
    /// <summary>
    /// A PostgreSQL connection that takes SQL Server's dialect: [bracketed] names lose their brackets,
    /// so they meet PostgreSQL's unquoted (lower-case) names.
    /// </summary>
    public class SqlServerDialectConnection : DbConnection
    {
        private readonly NpgsqlConnection connection;

        public SqlServerDialectConnection(string connectionString)
        {
            connection = new NpgsqlConnection(connectionString);
        }

        public override string ConnectionString
        {
            get { return connection.ConnectionString; }
            set { connection.ConnectionString = value; }
        }

        public override string Database { get { return connection.Database; } }

        public override string DataSource { get { return connection.DataSource; } }

        public override string ServerVersion { get { return connection.ServerVersion; } }

        public override ConnectionState State { get { return connection.State; } }

        public override void ChangeDatabase(string databaseName)
        {
            connection.ChangeDatabase(databaseName);
        }

        public override void Close()
        {
            connection.Close();
        }

        public override void Open()
        {
            connection.Open();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlServerDialectTransaction(connection.BeginTransaction(isolationLevel), this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlServerDialectCommand(connection.CreateCommand(), this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                connection.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rewrites SQL Server's dialect into PostgreSQL's.
        /// </summary>
        internal static string Rewrite(string sql)
        {
            // Only bracketed names are rewritten: other T-SQL, such as TOP or GETDATE(), reaches
            // PostgreSQL as written and fails there, where SQL Server would run it.
            return Regex.Replace(sql, @"\[([^\]]+)\]", "$1");
        }
    }

    /// <summary>
    /// A PostgreSQL command whose text is rewritten from SQL Server's dialect when it runs.
    /// </summary>
    public class SqlServerDialectCommand : DbCommand
    {
        private readonly NpgsqlCommand command;

        private DbConnection connection;

        internal SqlServerDialectCommand(NpgsqlCommand command, DbConnection connection)
        {
            this.command = command;
            this.connection = connection;
        }

        /// <summary>
        /// The text set here stays only in this property until an Execute call copies it,
        /// rewritten, to the PostgreSQL command.
        /// </summary>
        public override string CommandText { get; set; }

        public override int CommandTimeout
        {
            get { return command.CommandTimeout; }
            set { command.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return command.CommandType; }
            set { command.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return command.UpdatedRowSource; }
            set { command.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = value; }
        }

        protected override DbParameterCollection DbParameterCollection { get { return command.Parameters; } }

        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel()
        {
            command.Cancel();
        }

        public override int ExecuteNonQuery()
        {
            Prepare();
            return command.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            Prepare();
            return command.ExecuteScalar();
        }

        /// <summary>
        /// Hands the rewritten text and the transaction to the PostgreSQL command.
        /// </summary>
        public override void Prepare()
        {
            // Unlike SqlCommand.Prepare, nothing is prepared on the server; each Execute call runs
            // this first so the PostgreSQL command gets the current text and transaction.
            command.CommandText = SqlServerDialectConnection.Rewrite(CommandText);
            command.Transaction = DbTransaction == null ? null : ((SqlServerDialectTransaction)DbTransaction).Transaction;
        }

        protected override DbParameter CreateDbParameter()
        {
            return command.CreateParameter();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            Prepare();
            return command.ExecuteReader(behavior);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                command.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A PostgreSQL transaction that names the dialect connection as its own.
    /// </summary>
    public class SqlServerDialectTransaction : DbTransaction
    {
        private readonly DbConnection connection;

        internal SqlServerDialectTransaction(NpgsqlTransaction transaction, DbConnection connection)
        {
            Transaction = transaction;
            this.connection = connection;
        }

        internal NpgsqlTransaction Transaction { get; private set; }

        public override IsolationLevel IsolationLevel { get { return Transaction.IsolationLevel; } }

        protected override DbConnection DbConnection { get { return connection; } }

        public override void Commit()
        {
            Transaction.Commit();
        }

        public override void Rollback()
        {
            Transaction.Rollback();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Transaction.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
