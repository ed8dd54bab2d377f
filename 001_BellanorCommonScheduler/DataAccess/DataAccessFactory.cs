namespace Bellanor.Common.DataAccess
{
    /// <summary>
    /// Creates the data access layer for a provider and connection string.
    /// </summary>
    public static class DataAccessFactory
    {
        public static BaseDataAccess GetDataAccessLayer(DataProviderType providerType, string connectionString)
        {
            return new BaseDataAccess(connectionString);
        }
    }
}
