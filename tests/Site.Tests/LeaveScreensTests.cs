/*
 * Drives the leave, change password, help desk and notify screens through site clients, checking
 * both the returned HTML and the rows in the site database. The constructor builds a fresh branch
 * with its leave types, weekly and dated holidays and three people, and xUnit makes a new instance
 * for every test, so no test sees another's data. Regex helpers pick postback targets and grid
 * tables out of the HTML, ChooseDates and ApplyCasual drive the apply form, and PostWithFile
 * replays a whole form as multipart data when a file must go with it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// Leave screens, change password, help desk and notify on the running site. Each test makes its
    /// own branch (casual leave without documents, medical leave needing them, Sunday off, a holiday
    /// on Monday 2031-03-10) with an employee, his manager and an Admin.
    /// </summary>
    public class LeaveScreensTests
    {
        private const string Password = "Pass@1";
        /// <summary>
        /// One random branch code per instance; the employee, manager, admin and leave codes are
        /// all built from it.
        /// </summary>
        private readonly string _branch = "B" + Guid.NewGuid().ToString("N").Substring(0, 10);

        private string Employee { get { return "e" + _branch; } }
        private string Manager { get { return "m" + _branch; } }
        private string Admin { get { return "a" + _branch; } }

        public LeaveScreensTests()
        {
            Sql("INSERT INTO \"AI_MBranches\" VALUES (@p0, @p0, 'N')", _branch);
            // Leave codes are C or M plus the branch code, and each description carries its code,
            // which the balance row assertions match on.
            Sql("INSERT INTO \"AI_MLeaveTypes\" (\"LeaveCode\", \"Description\", \"ObsInd\") VALUES (@p0, 'Casual ' || @p0, 'N'), (@p1, 'Medical ' || @p1, 'N')",
                "C" + _branch, "M" + _branch);
            // Casual gives 10 paid days without documents, Medical 5 paid days with documents
            // required.
            Sql("INSERT INTO \"AI_RMBranchLeaves\" (\"BranchLeaveCode\", \"BranchCode\", \"LeaveCode\", \"Days\", \"isPaidLeave\", \"SupportingDocRequired\", \"ObsInd\") "
                + "VALUES (@p1, @p0, @p1, 10, 'Y', 'N', 'N'), (@p2, @p0, @p2, 5, 'Y', 'Y', 'N')", _branch, "C" + _branch, "M" + _branch);
            // DayOfWeek 0 is the branch's weekly day off.
            Sql("INSERT INTO \"AI_RMBranchWeeklyHoliday\" (\"WeeklyHoliday\", \"BranchCode\", \"DayOfWeek\", \"ObsInd\") VALUES (@p0, @p0, 0, 'N')", _branch);
            Sql("INSERT INTO \"AI_MHolidays\" (\"HolidayCode\", \"Description\", \"ObsInd\") VALUES (@p0, 'Spring day', 'N')", _branch);
            Sql("INSERT INTO \"AI_RMBranchHoliday\" (\"BranchHolCode\", \"BranchCode\", \"HolidayCode\", \"HolidayDate\", \"ObsInd\") VALUES (@p0, @p0, @p0, '2031-03-10', 'N')", _branch);
            // Each entry is id, manager id and role id; the employee reports to the manager, and a
            // null manager id is bound as DBNull by Scalar.
            foreach (var person in new[] { new[] { Manager, null, "R3" }, new[] { Employee, Manager, "R4" }, new[] { Admin, null, "R2" } })
            {
                // The password is stored as its md5 hash, and the work email is the id plus a
                // fixed domain.
                Sql("INSERT INTO \"EmployeeInfo\" (\"EmployeeId\", \"Name\", \"BranchCode\", \"ManagerId\", \"WEmail\", \"Password\", \"JoiningDate\", \"ObsInd\") "
                    + "VALUES (@p0, @p0, @p1, @p2, @p0 || '@mail.example', md5(@p3), now(), 'N')", person[0], _branch, person[1], Password);
                Sql("INSERT INTO \"EmployeeDetail\" (\"EmployeeId\", \"ObsInd\") VALUES (@p0, 'N')", person[0]);
                Sql("INSERT INTO \"EmployeeRole\" VALUES (@p0, @p1, 'N')", person[0], person[2]);
            }
        }

        [Fact]
        public void EmployeeAppliesOverAWeekendWithADocumentAndSeesItPending()
        {
            using (var site = new SiteClient())
            {
                site.LogOn(Employee, Password);
                string html = site.Click("lnkBtnLeave");
                // The balance row reads leave, then total, used and remaining days; Medical starts
                // at 5, 0 and 5.
                Assert.Contains("Medical M" + _branch + "</td><td>5</td><td>0</td><td>5</td>", html);

                site.Click(RowLink(html, "Casual "));
                // Casual leave is expected to show no upload box, Medical one.
                Assert.DoesNotContain("fpDoc1", site.Html);
                site.Click("lnkBtnLeave");
                site.Click(RowLink(site.Html, "Medical "));
                Assert.Contains("fpDoc1", site.Html);

                // Friday to Tuesday: Sunday is off and Monday a holiday, leaving 3 days.
                html = ChooseDates(site, "2031-03-07", "2031-03-11");
                // The days box is expected to read 03 after the date postback.
                Assert.Contains("value=\"03\" name=\"AddNewLeaves$txtLeaveDays\"", html);

                // The form goes through PostWithFile because a file must go with it and the site
                // client posts only named fields.
                html = PostWithFile(site, new Dictionary<string, string>
                {
                    { "AddNewLeaves$listApprovalOfficer", Manager }, { "AddNewLeaves$txtRemarks", "Doctor" }, { "__EVENTTARGET", "AddNewLeaves$btnSubmit" }
                }, "AddNewLeaves$fpDoc1", "note.txt", new byte[] { 1, 2, 3 });
                Assert.Contains("Medical M" + _branch + "</td><td>2031-03-07</td><td>2031-03-11</td><td>" + Manager, Grid(html, "gvPendingLeaves"));
                // The leave row is expected with value 3 and one attachment named after the posted
                // file.
                Assert.Equal(1L, Scalar("SELECT count(*) FROM \"EmployeeLeaveAttachment\" A JOIN \"EmployeeLeaf\" L ON L.\"LeaveId\" = A.\"LeaveId\" "
                    + "WHERE L.\"FromEmployeeId\" = @p0 AND L.\"LeaveValue\" = 3 AND A.\"AttachmentName\" = 'note.txt'", Employee));
            }
        }

        [Fact]
        public void LeaveEndingBeforeItStartsIsRefused()
        {
            using (var site = new SiteClient())
            {
                site.LogOn(Employee, Password);
                site.Click(RowLink(site.Click("lnkBtnLeave"), "Casual "));
                // Reversed dates give the order message at once; submitting anyway is refused with
                // the half-day message and writes no leave row.
                Assert.Contains("Selected Leave From date must be less than or equal to Leave To date", ChooseDates(site, "2031-03-11", "2031-03-07"));
                string html = site.PostBack(new Dictionary<string, string> { { "AddNewLeaves$listApprovalOfficer", Manager }, { "AddNewLeaves$btnSubmit", "Submit" } });
                Assert.Contains("Leave must be applied for more than half day", html);
                Assert.Equal(0L, Scalar("SELECT count(*) FROM \"EmployeeLeaf\" WHERE \"FromEmployeeId\" = @p0", Employee));
            }
        }

        [Fact]
        public void ManagerRejectsOneAndApprovesAnotherAndTheEmployeeSeesBoth()
        {
            // Two sessions run side by side, one as the employee and one as the manager.
            using (var employee = new SiteClient())
            using (var manager = new SiteClient())
            {
                employee.LogOn(Employee, Password);
                ApplyCasual(employee, "2031-03-07", "2031-03-11");
                ApplyCasual(employee, "2031-04-04", "2031-04-07");

                manager.LogOn(Manager, Password);
                manager.Click("lnkBtnLeave");
                foreach (var answer in new[] { new[] { "Reject", "2031-03-07" }, new[] { "Approve", "2031-04-04" } })
                {
                    // Each request is opened from the manager's notifications grid by its start
                    // date and answered with a response text naming the action.
                    manager.Click(RowLink(Grid(manager.Html, "grdViewNotifications"), answer[1]));
                    manager.PostBack(new Dictionary<string, string> { { "LeaveProcess$txtResponse", "Answer: " + answer[0] }, { "LeaveProcess$btn" + answer[0], answer[0] } });
                }
                // With both answered, the manager's list is expected to be empty.
                Assert.Contains("No requests.", manager.Html);

                string html = employee.Click("lnkBtnLeave");
                // Both ranges come to 3 working days, but only the approved one is expected in the
                // used count, leaving 7 of 10.
                Assert.Contains("Casual C" + _branch + "</td><td>10</td><td>3</td><td>7</td>", html);
                Assert.Contains("2031-03-07", Grid(html, "gvRejectedLeaves"));
                Assert.Contains("2031-04-04", Grid(html, "gvLeaveHistory"));
                // The rejected leave's detail shows the manager's response and offers no approve
                // button.
                html = employee.Click(RowLink(Grid(html, "gvRejectedLeaves"), "2031-03-07"));
                Assert.Contains("Answer: Reject", html);
                Assert.DoesNotContain("btnApprove", html);

                // A new range over the whole approved leave is refused like one that starts in it.
                employee.Click(RowLink(employee.Click("lnkBtnLeave"), "Casual "));
                Assert.Contains("Leaves are already applied and approved", ChooseDates(employee, "2031-04-03", "2031-04-08"));
            }
        }

        [Fact]
        public void ChangePasswordTakesTheNewOneAndIgnoresAWrongOldOne()
        {
            using (var site = new SiteClient())
            {
                site.LogOn(Employee, Password);
                site.Click("lnkChangePassword");
                // A wrong old password must leave the stored hash matching the old password.
                site.PostBack(new Dictionary<string, string> { { "ChangePassword$txtOldPassword", "wrong" }, { "ChangePassword$txtNewPassword", "Other@1" }, { "ChangePassword$btnSubmit", "Change" } });
                Assert.Equal(1L, Scalar("SELECT count(*) FROM \"EmployeeInfo\" WHERE \"EmployeeId\" = @p0 AND \"Password\" = md5(@p1)", Employee, Password));
                string html = site.PostBack(new Dictionary<string, string> { { "ChangePassword$txtOldPassword", Password }, { "ChangePassword$txtNewPassword", "New@2" }, { "ChangePassword$btnSubmit", "Change" } });
                // The correct old password changes it, and the home page grid is expected back.
                Assert.Contains("EmployeeHome_gvDetails", html);
            }
            // A new session checks the result: the old password stays on the logon page, the new
            // one reaches home.
            using (var site = new SiteClient())
            {
                site.LogOn(Employee, Password);
                Assert.EndsWith("/LogOnNew.aspx", site.Url.AbsolutePath);
                site.LogOn(Employee, "New@2");
                Assert.EndsWith("/HomeNew.aspx", site.Url.AbsolutePath);
            }
        }

        [Fact]
        public void HelpDeskStoresTheMessage()
        {
            using (var site = new SiteClient())
            {
                site.LogOn(Employee, Password);
                site.Click("lnkBtnHelp");
                // The subject is the branch code, so the MailBox row counted belongs to this test;
                // the HTML body is expected as posted, from the employee's work email, with status
                // P.
                string html = site.PostBack(new Dictionary<string, string> { { "ContactUs$txtSubject", _branch }, { "ContactUs$txtMessage", "<p>Printer broken</p>" }, { "ContactUs$btnSubmit", "Send" } });
                Assert.Contains("Mail sent successfully", html);
                Assert.Equal(1L, Scalar("SELECT count(*) FROM \"MailBox\" WHERE \"Subject\" = @p0 AND \"From\" = @p1 AND \"Body\" = '<p>Printer broken</p>' AND \"Status\" = 'P'",
                    _branch, Employee + "@mail.example"));
            }
        }

        [Fact]
        public void AdminNotificationIsStoredForHisBranch()
        {
            using (var site = new SiteClient())
            {
                site.LogOn(Admin, Password);
                site.Click("lnkBtnNotify");
                string html = site.PostBack(new Dictionary<string, string> { { "Notify$txtSubject", "Closed" }, { "Notify$txtDescription", "Office closed" }, { "Notify$btnSubmit", "Send" } });
                Assert.Contains("Notification sent", html);
                // The notification is expected under the admin's own branch.
                Assert.Equal(1L, Scalar("SELECT count(*) FROM \"AI_RMBranchNotification\" WHERE \"BranchCode\" = @p0 AND \"Subject\" = 'Closed' AND \"Description\" = 'Office closed'", _branch));
            }
        }

        private void ApplyCasual(SiteClient site, string from, string to)
        {
            // Opens the casual row, picks the dates and submits to the manager, without checking
            // the page returned.
            site.Click(RowLink(site.Click("lnkBtnLeave"), "Casual "));
            ChooseDates(site, from, to);
            site.PostBack(new Dictionary<string, string> { { "AddNewLeaves$listApprovalOfficer", Manager }, { "AddNewLeaves$btnSubmit", "Submit" } });
        }

        /// <summary>
        /// The target of the first link after the given text in a grid row.
        /// </summary>
        private static string RowLink(string html, string text)
        {
            // Matches the text, the rest of its cell, then lazily the first __doPostBack call
            // after it, capturing the target between the HTML-encoded quotes. Singleline lets the
            // search cross lines, and with no match the result is an empty string. For example,
            // Casual C1</td><td><a
            // href="javascript:__doPostBack(&#39;g$ctl02$lnk&#39;,&#39;&#39;)"> gives g$ctl02$lnk.
            return Regex.Match(html, text + "[^<]*</td>.*?__doPostBack\\(&#39;([^&]+)&#39;", RegexOptions.Singleline).Groups[1].Value;
        }

        /// <summary>
        /// Types both dates; leaving the To box posts back and fills in the days.
        /// </summary>
        private static string ChooseDates(SiteClient site, string from, string to)
        {
            return site.PostBack(new Dictionary<string, string> { { "AddNewLeaves$txtLeaveFrom", from }, { "AddNewLeaves$txtLeaveTo", to }, { "__EVENTTARGET", "AddNewLeaves$txtLeaveTo" } });
        }

        private static string Grid(string html, string id)
        {
            // Takes the HTML from the grid's id up to the first closing table tag after it, or an
            // empty string if the grid is not on the page.
            return Regex.Match(html, "id=\"EmployeeHome_" + id + "\".*?</table>", RegexOptions.Singleline).Value;
        }

        /// <summary>
        /// Posts the page as the browser's Submit does: every input of the page and one file, as
        /// multipart form data.
        /// </summary>
        private static string PostWithFile(SiteClient site, IDictionary<string, string> fields, string fileField, string fileName, byte[] file)
        {
            var form = new Dictionary<string, string>();
            // Gathers every input of the current page, hidden state fields included, skipping
            // submit buttons and file boxes and decoding HTML entities in values; an input with no
            // value posts an empty string. Selects and text areas are not read, so their values
            // must come in fields.
            foreach (Match input in Regex.Matches(site.Html, "<input [^>]*>"))
            {
                string type = Regex.Match(input.Value, "type=\"([^\"]*)\"").Groups[1].Value;
                var name = Regex.Match(input.Value, "name=\"([^\"]*)\"");
                if (name.Success && type != "submit" && type != "file")
                    form[name.Groups[1].Value] = WebUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
            }
            // The given fields override page values with the same name.
            foreach (var field in fields)
                form[field.Key] = field.Value;
            using (var content = new MultipartFormDataContent())
            using (var client = new HttpClient(new HttpClientHandler { CookieContainer = site.Cookies }))
            {
                foreach (var field in form)
                    content.Add(new StringContent(field.Value), field.Key);
                content.Add(new ByteArrayContent(file), fileField, fileName);
                // Posts to the current page URL and blocks on the result; a non-success status
                // throws.
                var response = client.PostAsync(site.Url, content).Result;
                response.EnsureSuccessStatusCode();
                return response.Content.ReadAsStringAsync().Result;
            }
        }

        private static object Scalar(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Site"].ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("p" + i, (object)values[i] ?? DBNull.Value);
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        private static void Sql(string sql, params object[] values)
        {
            // Runs a statement and drops its scalar result.
            Scalar(sql, values);
        }
    }
}
