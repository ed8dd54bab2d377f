namespace RenroTec
{
    public static class GetUOW
    {
        /// <summary>
        /// A new unit of work at every read, so units opened inside another stay independent.
        /// </summary>
        public static IUnitOfWork GetUOWInstance
        {
            get { return new UnitOfWork(); }
        }
    }
}
