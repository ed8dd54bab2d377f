namespace AI_HrnPayrollModel.CommonUtilities.DataAccess
{
    /// <summary>
    /// Marks the namespace that the site's pages import; it holds nothing else.
    /// </summary>
    public static class NamespaceMarker
    {
    }
}
