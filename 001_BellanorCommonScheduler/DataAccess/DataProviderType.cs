namespace Bellanor.Common.DataAccess
{
    /// <summary>
    /// Database providers the callers name. Both are served by PostgreSQL (through Npgsql), which
    /// stands in for SQL Server on this program's machines.
    /// </summary>
    public enum DataProviderType
    {
        MSSQL,
        SqlClient
    }
}
