/*
 * Declares an internal class with no members, and imports data-access, transaction, XPath, web and
 * SQL client namespaces.
 */
using DADAO = Bellanor.Common.DataAccess;

using System.Transactions;
using System.Xml.XPath;
using System.Web;
using System.Data.SqlClient;
using Bellanor.Common.Scheduler.Utilities;
using Bellanor.Common.Schedule;

namespace Bellanor.Common.Scheduler
{
    internal class RandomJobsDataContext
    {
      
    }
}
