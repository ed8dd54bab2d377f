/*
 * Starts the scheduled job service once, when the ASP.NET application starts.
 */
using System;
using Bellanor.Common.Scheduler;

namespace DaldaNex
{
    public class Global : System.Web.HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            ScheduledJobAspService.Start();
        }
    }
}
