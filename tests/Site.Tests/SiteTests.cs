/*
 * Runs end-to-end checks against the live site through SiteClient, each test in its own client so
 * no cookies carry over between tests. Most tests assert on the final address after redirects and
 * on markers in the returned HTML. The contact-form test also reads the database directly with
 * Npgsql, using the "Site" connection string from configuration, to confirm that the message was
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using Npgsql;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// The first jobs of the running site: log on, home page and menu, log out, contact form.
    /// </summary>
    public class SiteTests
    {
        private const string SuperAdmin = "superadmin";
        private const string SuperAdminPassword = "Admin@123";

        [Fact]
        public void WrongPasswordIsRefused()
        {
            using (var site = new SiteClient())
            {
                string html = site.LogOn(SuperAdmin, "wrong");
                // A refused log-on leaves the browser on the log-on page instead of redirecting.
                Assert.EndsWith("/LogOnNew.aspx", site.Url.AbsolutePath);
                Assert.Contains("Your login attempt was not successful", html);
            }
        }

        [Fact]
        public void SuperAdminLogsOnToGreetingProfileAndMenu()
        {
            using (var site = new SiteClient())
            {
                string html = site.LogOn(SuperAdmin, SuperAdminPassword);
                Assert.EndsWith("/HomeNew.aspx", site.Url.AbsolutePath);
                Assert.Contains("Welcome <b>superadmin</b>!", html);
                Assert.Contains("id=\"EmployeeInfo_lblName\">superadmin<", html);
                Assert.Contains("id=\"lnkBtnAddBranch\"", html);
                Assert.Contains("id=\"lnkbtnSalaryCalculator\"", html);
            }
        }

        /// <summary>
        /// "Remember me" left unticked must give a session cookie, not a persistent one.
        /// </summary>
        [Fact]
        public void LogOnWithoutRememberMeGivesSessionCookie()
        {
            using (var site = new SiteClient())
            {
                site.LogOn(SuperAdmin, SuperAdminPassword);
                // Single demands exactly one cookie besides the session id, taken as the log-on
                // ticket; it throws if there are none or several.
                Cookie ticket = site.Cookies.GetCookies(SiteClient.BaseUri).Cast<Cookie>().Single(c => c.Name != "ASP.NET_SessionId");
                // A cookie sent without an expiry time has Expires equal to DateTime.MinValue, so
                // it lasts only for the browser session.
                Assert.Equal(DateTime.MinValue, ticket.Expires);
            }
        }

        [Fact]
        public void AnonymousContactFormStoresPendingMail()
        {
            // The "N" format gives 32 hex digits with no dashes, making the name unique so the
            // query below finds only this run's row.
            string name = "Visitor " + Guid.NewGuid().ToString("N");
            using (var site = new SiteClient())
            {
                site.Get("LogOnNew.aspx");
                // A link click is a postback with the link's UniqueID as the event target.
                site.Click("lnkContactUs");
                Assert.EndsWith("/ContactUs.aspx", site.Url.AbsolutePath);
                string html = site.PostBack(new Dictionary<string, string>
                {
                    { "txtName", name }, { "txtCompany", "Acme" }, { "txtEmail", "visitor@mail.example" },
                    { "txtMessage", "<p>Please call me.</p>" }, { "btnSubmit", "Submit" }
                });
                Assert.Contains("Mail sent successfully", html);
            }
            using (var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Site"].ConnectionString))
            using (var command = new NpgsqlCommand("SELECT \"Status\", \"Body\" FROM \"MailBox\" WHERE \"Body\" LIKE @name", connection))
            {
                // The wildcards go in the parameter value, so the name is matched anywhere in Body
                // without being put into the SQL text.
                command.Parameters.AddWithValue("name", "%" + name + "%");
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    // Read returns false when no row matched, which fails the test.
                    Assert.True(reader.Read());
                    Assert.Equal("P", reader.GetString(0));
                    // The stored body keeps the message markup unescaped.
                    Assert.Contains("<p>Please call me.</p>", reader.GetString(1));
                }
            }
        }

        [Fact]
        public void AfterLogOutTheNextPageIsTheLogOnPage()
        {
            using (var site = new SiteClient())
            {
                site.LogOn(SuperAdmin, SuperAdminPassword);
                site.Click("lnkBtnLogOut");
                // After log-out, the home page must redirect to the log-on page, which shows up as
                // the final address.
                site.Get("HomeNew.aspx");
                Assert.EndsWith("/LogOnNew.aspx", site.Url.AbsolutePath);
            }
        }
    }
}
