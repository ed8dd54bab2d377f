/*
 * Drives the Settings grids of the running site, logged on as the SuperAdmin or a seeded Admin:
 * rows are added through the grid footer and edited or deleted through each row's links. Results
 * are then read back from PostgreSQL with Value. Codes come from NewCode, so runs never collide.
 * Name and Target resolve controls by the id after the last '$', and Row isolates the one table
 * row holding a code so that a link is taken from that row. Deleting is expected to set ObsInd to
 * 'Y', not remove the row.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// The Settings screens through the running site: each adds two rows from the grid's footer,
    /// edits one and deletes the other, and the grid and the database must agree after each step.
    /// </summary>
    public class SettingsScreensTests
    {
        /// <summary>
        /// Each case gives the menu link, the footer code field, extra footer fields as id=value
        /// pairs separated by ';' with {branch} substituted, the table and code column, the footer
        /// value field with the value sent, the edit field with the edited value, and the column
        /// both values must reach.
        /// </summary>
        [Theory]
        [InlineData("lnkBtnAddBranch", "txtftrBranchname", "", "AI_MBranches", "BranchCode", "txtftrDescription", "Desc", "txtDescription", "Edited", "Description")]
        [InlineData("lnkBtnAddDepartment", "txtftrDepartment", "ddlBranchCode={branch}", "AI_MDepartments", "DepartmentCode", "txtftrDescription", "Desc", "txtDescription", "Edited", "Description")]
        [InlineData("lnkBtnAddDesignation", "txtftrDesignationname", "", "AI_MDesignations", "DesignationCode", "txtftrDescription", "Desc", "txtDescription", "Edited", "Description")]
        [InlineData("lnkBtnAddGrade", "txtftrGradename", "", "AI_MGrades", "GradeCode", "txtftrDescription", "Desc", "txtDescription", "Edited", "Description")]
        [InlineData("lnkBtnAddHolidays", "txtftrHoliday", "ddlBranchCode={branch};txtrfvHolidayDate=2030-01-01", "AI_MHolidays", "HolidayCode", "txtftrDescription", "<b>Desc</b>", "txtDescription", "Edited", "Description")]
        [InlineData("lnkBtnAddLeaves", "txtftrLeave", "ddlBranchCode={branch};txtrfvDays=5", "AI_MLeaveTypes", "LeaveCode", "txtftrDescription", "Desc", "txtDescription", "Edited", "Description")]
        [InlineData("lnkBtnAddSalary", "txtftrSalaryname", "ddlBranchCode={branch};txtftrSequenceNo=1", "AI_MSalaryCode", "SalaryCode", "txtftrDescription", "Desc", "txtDescription", "Edited", "Description")]
        [InlineData("lnkBtnAddTaxSlab", "txtftrPTSlabname", "ddlBranchCode={branch};txtftrSequenceNo=1", "AI_MPTSlab", "PTSlabCode", "txtftrDescription", "Desc", "txtDescription", "Edited", "Description")]
        [InlineData("lnkAddFinancialYear", "txtftFinancialCode", "ddlBranchCode={branch};DdEndMonth=3", "AI_RMFinancialYear", "FinancialCode", "DdStartMonth", "4", "DdEditStartMonth", "7", "StartMonth")]
        public void AddEditAndDeleteRows(string menu, string codeField, string extras, string table, string codeColumn,
            string valueField, string value, string editField, string editValue, string valueColumn)
        {
            // A new branch: the SuperAdmin belongs to none, so rows added for it show in the grid.
            string kept = NewCode(), deleted = NewCode(), branch = NewCode();
            // Execute always binds @a as well; a null is sent as DBNull.
            Execute("INSERT INTO \"AI_MBranches\" VALUES (@b, @b, 'N')", branch, null);
            using (var site = new SiteClient())
            {
                site.LogOn("superadmin", "Admin@123");
                // Opened after another grid screen, as a user moves from one screen to the next.
                site.Click(menu == "lnkBtnAddGrade" ? "lnkBtnAddBranch" : "lnkBtnAddGrade");
                site.Click(menu);
                foreach (string code in new[] { kept, deleted })
                {
                    // For example, "ddlBranchCode={branch};txtrfvDays=5" becomes two fields keyed
                    // by their full control names.
                    var fields = extras.Replace("{branch}", branch).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(f => f.Split('='))
                        .ToDictionary(f => Name(site, f[0]), f => f[1]);
                    fields[Name(site, codeField)] = code;
                    fields[Name(site, valueField)] = value;
                    fields["__EVENTTARGET"] = Target(site.Html, "lnkAdd");
                    site.PostBack(fields);
                    // The new row shows in the grid, and the stored column equals the value
                    // exactly, markup included for the holiday case.
                    Assert.Contains(code, site.Html);
                    Assert.Equal(value, Value(table, codeColumn, code, valueColumn));
                }

                // Edit is taken from the kept row's own links. Update is then the first update
                // link on the page.
                site.Click(Target(Row(site.Html, kept), "lnkEdit"));
                site.PostBack(new Dictionary<string, string> { { Name(site, editField), editValue }, { "__EVENTTARGET", Target(site.Html, "lnkUpdate") } });
                Assert.Contains(editValue, Row(site.Html, kept));
                Assert.Equal(editValue, Value(table, codeColumn, kept, valueColumn));

                site.Click(Target(Row(site.Html, deleted), "lnkDelete"));
                Assert.DoesNotContain(deleted, site.Html);
                // The deleted row leaves the grid but stays in the table with ObsInd 'Y', while
                // the kept row stays 'N'.
                Assert.Equal("Y", Value(table, codeColumn, deleted, "ObsInd"));
                Assert.Equal("N", Value(table, codeColumn, kept, "ObsInd"));
            }
        }

        /// <summary>
        /// A holiday date that cannot be read is refused: a new holiday is not added and an edited
        /// one keeps its date.
        /// </summary>
        [Fact]
        public void HolidayWithUnreadableDateIsNotSaved()
        {
            // Two holidays are added one after the other: the first with an empty date, the second
            // with a readable one.
            string branch = NewCode(), refused = NewCode(), kept = NewCode();
            Execute("INSERT INTO \"AI_MBranches\" VALUES (@b, @b, 'N')", branch, null);
            using (var site = new SiteClient())
            {
                site.LogOn("superadmin", "Admin@123");
                site.Click("lnkBtnAddHolidays");
                foreach (var holiday in new[] { new[] { refused, "" }, new[] { kept, "2030-01-01" } })
                    site.PostBack(new Dictionary<string, string> { { Name(site, "ddlBranchCode"), branch }, { Name(site, "txtftrHoliday"), holiday[0] },
                        { Name(site, "txtrfvHolidayDate"), holiday[1] }, { "__EVENTTARGET", Target(site.Html, "lnkAdd") } });
                // Value returns an empty string when no row exists or the column is NULL, so the
                // refused holiday has no dated link row.
                Assert.Equal("", Value("AI_RMBranchHoliday", "HolidayCode", refused, "HolidayDate"));
                string date = Value("AI_RMBranchHoliday", "HolidayCode", kept, "HolidayDate");
                Assert.NotEqual("", date);

                site.Click(Target(Row(site.Html, kept), "lnkEdit"));
                // The date is cleared on edit, and the assert below expects the stored date to
                // remain.
                site.PostBack(new Dictionary<string, string> { { Name(site, "txtHolidayDate"), "" }, { "__EVENTTARGET", Target(site.Html, "lnkUpdate") } });
                Assert.Equal(date, Value("AI_RMBranchHoliday", "HolidayCode", kept, "HolidayDate"));
            }
        }

        /// <summary>
        /// An Admin sees and adds only rows of the Admin's own branch: the footer's branch list is
        /// locked on it. The SuperAdmin, who belongs to no branch, sees the row too.
        /// </summary>
        [Fact]
        public void AdminAddsLeaveTypeToOwnBranchOnly()
        {
            // The Admin id is in lower case, and the leave code is new.
            string branch = NewCode(), admin = "adm" + NewCode().ToLowerInvariant(), leave = NewCode();
            // The Admin gets a branch, a stored password hash that the log-on below must accept, a
            // detail row and role R2.
            Execute("INSERT INTO \"AI_MBranches\" VALUES (@b, @b, 'N');" +
                "INSERT INTO \"EmployeeInfo\" (\"EmployeeId\", \"Name\", \"BranchCode\", \"Password\", \"ObsInd\") VALUES (@a, @a, @b, '0e7517141fb53f21ee439b355b5a1d0a', 'N');" +
                "INSERT INTO \"EmployeeDetail\" (\"EmployeeId\", \"ObsInd\") VALUES (@a, 'N');" +
                "INSERT INTO \"EmployeeRole\" (\"EmployeeId\", \"RoleId\", \"ObsInd\") VALUES (@a, 'R2', 'N');", branch, admin);
            using (var site = new SiteClient())
            {
                site.LogOn(admin, "Admin@123");
                site.Click("lnkBtnAddLeaves");
                // The branch list is disabled, either by attribute or by the aspNetDisabled class.
                Assert.Matches("ddlBranchCode\"[^>]*(disabled=|aspNetDisabled)", site.Html);
                Assert.Contains("<option selected=\"selected\" value=\"" + branch + "\"", site.Html);
                // No branch is posted, yet the link row below must carry the Admin's branch.
                site.PostBack(new Dictionary<string, string> { { Name(site, "txtftrLeave"), leave }, { "__EVENTTARGET", Target(site.Html, "lnkAdd") } });
                Assert.Contains(leave, site.Html);
            }
            Assert.Equal(branch, Value("AI_RMBranchLeaves", "LeaveCode", leave, "BranchCode"));
            using (var site = new SiteClient())
            {
                site.LogOn("superadmin", "Admin@123");
                // Click returns the new page's HTML, and the SuperAdmin sees the Admin's leave
                // type too.
                Assert.Contains(leave, site.Click("lnkBtnAddLeaves"));
            }
        }

        /// <summary>
        /// A leave type, salary code, tax slab, holiday or department linked to two branches:
        /// deleting one branch's row keeps it for the other, whose row can then be deleted too;
        /// deleting the last row removes it.
        /// </summary>
        [Theory]
        [InlineData("lnkBtnAddLeaves", "AI_MLeaveTypes", "LeaveCode", "AI_RMBranchLeaves", "BranchLeaveCode", "Days", "5")]
        [InlineData("lnkBtnAddSalary", "AI_MSalaryCode", "SalaryCode", "AI_RMBranchSalary", "SalaryBranchCode", "SequenceNo", "1")]
        [InlineData("lnkBtnAddTaxSlab", "AI_MPTSlab", "PTSlabCode", "AI_RMBranchPTSlab", "TaxBranchCode", "SequenceNo", "1")]
        [InlineData("lnkBtnAddHolidays", "AI_MHolidays", "HolidayCode", "AI_RMBranchHoliday", "BranchHolCode", "HolidayDate", "2030-01-01")]
        [InlineData("lnkBtnAddDepartment", "AI_MDepartments", "DepartmentCode", "AI_RMBranchDepartment", "DepBranchCode", "LastModifiedBy", "superadmin")]
        public void DeletingOneBranchesRowKeepsItForTheOther(string menu, string table, string codeColumn, string linkTable, string linkColumn, string column, string value)
        {
            // The branch codes name the links too; the shared code is the first branch's code in lower case.
            string deleted = NewCode(), kept = NewCode(), code = deleted.ToLowerInvariant();
            // Two branches share one master row whose code is the first branch code in lower case.
            // Each link row takes its branch's code as its link code and sets the screen's
            // required column.
            Execute("INSERT INTO \"AI_MBranches\" VALUES (@b, @b, 'N'), (@a, @a, 'N');" +
                "INSERT INTO \"" + table + "\" (\"" + codeColumn + "\", \"Description\", \"ObsInd\") VALUES (lower(@b), 'Shared', 'N');" +
                "INSERT INTO \"" + linkTable + "\" (\"" + linkColumn + "\", \"BranchCode\", \"" + codeColumn + "\", \"ObsInd\", \"" + column + "\") VALUES (@b, @b, lower(@b), 'N', '" + value + "'), (@a, @a, lower(@b), 'N', '" + value + "')",
                deleted, kept);
            using (var site = new SiteClient())
            {
                site.LogOn("superadmin", "Admin@123");
                site.Click(menu);
                // The footer's branch list names every branch, so the rows are found by their branch cell.
                site.Click(Target(Row(site.Html, "<td>" + deleted + "</td>"), "lnkDelete"));
                Assert.Equal("Y", Value(linkTable, linkColumn, deleted, "ObsInd"));
                // The master row stays active while another branch still links it.
                Assert.Equal("N", Value(table, codeColumn, code, "ObsInd"));

                site.Click(Target(Row(site.Html, "<td>" + kept + "</td>"), "lnkDelete"));
                Assert.Equal("Y", Value(linkTable, linkColumn, kept, "ObsInd"));
                // Once the last link is deleted, the master row is marked obsolete too.
                Assert.Equal("Y", Value(table, codeColumn, code, "ObsInd"));
            }
        }

        /// <summary>
        /// A financial year that started before this year keeps its years when it is edited.
        /// </summary>
        [Fact]
        public void EditingPastFinancialYearKeepsItsYears()
        {
            string code = NewCode();
            // Seeded for branch HO, with both years before the current one.
            Execute("INSERT INTO \"AI_RMFinancialYear\" (\"FinancialCode\", \"BranchCode\", \"StartMonth\", \"StartYear\", \"EndMonth\", \"EndYear\", \"ObsInd\")" +
                " VALUES (@b, 'HO', 4, 2019, 3, 2020, 'N')", code, null);
            using (var site = new SiteClient())
            {
                site.LogOn("superadmin", "Admin@123");
                site.Click("lnkAddFinancialYear");
                site.Click(Target(Row(site.Html, code), "lnkEdit"));
                // Edits and updates without changing a field, so only the code's own handling
                // could change the years.
                site.Click(Target(site.Html, "lnkUpdate"));
            }
            Assert.Equal("2019", Value("AI_RMFinancialYear", "FinancialCode", code, "StartYear"));
            Assert.Equal("2020", Value("AI_RMFinancialYear", "FinancialCode", code, "EndYear"));
        }

        private static string NewCode()
        {
            // "T" plus ten upper-case hex digits of a new GUID, eleven characters in all.
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpperInvariant();
        }

        private static string Name(SiteClient site, string id)
        {
            // The '$' before the id means "txtDescription" cannot match "$txtftrDescription".
            // Returns an empty string when absent; two absent extras would then collide as
            // duplicate keys in ToDictionary.
            return Regex.Match(site.Html, "name=\"([^\"]*\\$" + id + ")\"").Groups[1].Value;
        }

        private static string Target(string html, string id)
        {
            // Takes only the first matching link on the given HTML.
            return Regex.Match(html, "__doPostBack\\(&#39;([^&]*\\$" + id + ")&#39;").Groups[1].Value;
        }

        private static string Row(string html, string code)
        {
            // Single throws unless exactly one row contains the text, so the text must be unique
            // on the page.
            return Regex.Matches(html, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().Single(m => m.Value.Contains(code)).Value;
        }

        private static string Value(string table, string codeColumn, string code, string column)
        {
            // Table and column names are joined into the SQL, and only the code is a parameter. A
            // missing row or a NULL gives an empty string through Convert.ToString.
            using (var connection = Open())
            using (var command = new NpgsqlCommand("SELECT \"" + column + "\" FROM \"" + table + "\" WHERE \"" + codeColumn + "\" = @code", connection))
            {
                command.Parameters.AddWithValue("code", code);
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        private static void Execute(string sql, string branch, string admin)
        {
            using (var connection = Open())
            using (var command = new NpgsqlCommand(sql, connection))
            {
                command.Parameters.AddWithValue("b", branch);
                command.Parameters.AddWithValue("a", (object)admin ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns an already open connection, which the caller disposes.
        /// </summary>
        private static NpgsqlConnection Open()
        {
            var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Site"].ConnectionString);
            connection.Open();
            return connection;
        }
    }
}
