/*
 * Drives the employee screens of the running site through a site client logged on as the super
 * admin or as a new employee, and checks both the returned HTML and the rows written to the
 * database. A static constructor adds one branch with its department, designation, grade and
 * manager, which every test shares; each test adds its own user under a fresh random name. Sql
 * runs setup and check queries against the site's connection string, and the AddEmployee and
 * OpenDetail helpers chain the clicks and postbacks each screen needs.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Npgsql;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// Employee screens through the running site: add employee, search, detail (edit, delete, read-only).
    /// </summary>
    public class EmployeeScreensTests
    {
        /// <summary>
        /// Logon of the existing super admin account, and the password given to every employee the
        /// tests add.
        /// </summary>
        private const string SuperAdmin = "superadmin";
        private const string SuperAdminPassword = "Admin@123";
        private const string Password = "Pass@123";

        // A new branch, which the SuperAdmin picks on Add Employee, with a department, designation, grade and a manager.
        private static readonly string Key = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Static, so there is one set of these names per test run; the random key keeps them apart
        /// from rows left by earlier runs.
        /// </summary>
        private static readonly string Branch = "B" + Key, Department = "D" + Key, Designation = "DS" + Key, Grade = "G" + Key, Manager = "mgr" + Key;

        static EmployeeScreensTests()
        {
            // Runs once, before the first test of the class, with all inserts in one command. The
            // manager is an employee of the new branch with role R3; the tests pick him on Add
            // Employee and expect his id as the new employee's ManagerId.
            Sql("INSERT INTO \"AI_MBranches\" VALUES (@b, @b, 'N');" +
                "INSERT INTO \"AI_MDepartments\" VALUES (@d, @d, 'N');" +
                "INSERT INTO \"AI_RMBranchDepartment\" (\"DepBranchCode\", \"BranchCode\", \"DepartmentCode\", \"ObsInd\") VALUES (@d, @b, @d, 'N');" +
                "INSERT INTO \"AI_MDesignations\" VALUES (@ds, @ds, 'N');" +
                "INSERT INTO \"AI_MGrades\" VALUES (@g, @g, 'N');" +
                "INSERT INTO \"EmployeeInfo\" (\"EmployeeId\", \"Name\", \"FName\", \"Gender\", \"BranchCode\", \"ObsInd\") VALUES (@m, @m, @m, 'M', @b, 'N');" +
                "INSERT INTO \"EmployeeRole\" VALUES (@m, 'R3', 'N');",
                "b", Branch, "d", Department, "ds", Designation, "g", Grade, "m", Manager);
        }

        private static object Sql(string sql, params string[] nameValues)
        {
            using (var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Site"].ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                for (int i = 0; i < nameValues.Length; i += 2)
                    command.Parameters.AddWithValue(nameValues[i], nameValues[i + 1]);
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        private static SiteClient LogOn(string userName, string password)
        {
            // Returns the client after the logon; the caller disposes it.
            var site = new SiteClient();
            site.LogOn(userName, password);
            return site;
        }

        private static Dictionary<string, string> CreateFields(string userName, string role)
        {
            // Keys are the control names as the Add Employee form posts them; role is the text of
            // the role list entry, and the email is the user name plus a fixed domain.
            return new Dictionary<string, string>
            {
                { "AddUser$txtUserName", userName }, { "AddUser$Password", Password }, { "AddUser$Email", userName + "@mail.example" },
                { "AddUser$ddlBranch", Branch }, { "AddUser$txtFirtName", "F" + userName }, { "AddUser$txtLastName", "Tester" }, { "AddUser$Gender", "rdBtnMale" },
                { "AddUser$ddlDepartMent", Department }, { "AddUser$ddlDesignation", Designation }, { "AddUser$ddlGrade", Grade },
                { "AddUser$ddlManager", Manager }, { "AddUser$txtSalary", "25000" }, { "AddUser$listEmployeeRole", role },
                { "AddUser$btnCreateuser", "Create" }
            };
        }

        /// <summary>
        /// Adds an employee through the Add Employee screen. The site client posts only the fields given,
        /// and Mono refuses a post without the gender radio group, so later jobs start a new session.
        /// </summary>
        private static string AddEmployee(SiteClient site, string userName, string role)
        {
            // Opens Add Employee, then posts a branch change with the branch list as event target,
            // as picking a branch in the browser would, before the create post.
            site.Click("lnkbtnAddUser");
            site.PostBack(new Dictionary<string, string> { { "__EVENTTARGET", "AddUser$ddlBranch" }, { "AddUser$ddlBranch", Branch }, { "AddUser$Gender", "rdBtnMale" } });
            return site.PostBack(CreateFields(userName, role));
        }

        private static void AddEmployee(string userName, string role)
        {
            // Uses a super admin session of its own and expects the success text on the page
            // returned.
            using (var site = LogOn(SuperAdmin, SuperAdminPassword))
                Assert.Contains("User account was created sucessfully", AddEmployee(site, userName, role));
        }

        /// <summary>Searches by first name and opens the detail of the single row found.</summary>
        private static string OpenDetail(SiteClient site, string userName)
        {
            site.Click("lnkBtnSearchAddition");
            site.PostBack(new Dictionary<string, string> { { "SearchEmployee$txtFirstName", "F" + userName }, { "SearchEmployee$btnSearch", "Search" } });
            // The unique first name leaves one result, whose view link is the one in row ctl02.
            return site.Click("SearchEmployee$gvSearchResult$ctl02$lnkView");
        }

        private static string NewUserName()
        {
            // A "u" plus ten hex digits keeps user names apart across tests and runs.
            return "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        [Fact]
        public void AddedAdminLogsOnToAdminMenu()
        {
            string userName = NewUserName();
            AddEmployee(userName, "Admin");

            // The expected text joins branch, manager, department, designation, grade, salary and
            // role id with bars, and the Admin choice is expected to be stored as R2. In
            // PostgreSQL || with a null gives null, so any missing value fails the match instead
            // of leaving an empty part.
            Assert.Equal(Branch + "|" + Manager + "|" + Department + "|" + Designation + "|" + Grade + "|25000|R2", Sql(
                "SELECT i.\"BranchCode\" || '|' || i.\"ManagerId\" || '|' || d.\"DepartmentCode\" || '|' || d.\"DesignationCode\" || '|' || d.\"GradeCode\"" +
                " || '|' || d.\"Salary\" || '|' || r.\"RoleId\" FROM \"EmployeeInfo\" i JOIN \"EmployeeDetail\" d USING (\"EmployeeId\")" +
                " JOIN \"EmployeeRole\" r USING (\"EmployeeId\") WHERE i.\"EmployeeId\" = @u", "u", userName));

            using (var site = LogOn(userName, Password))
            {
                // An Admin's menu is expected to show the upload and salary links but not the add
                // branch link.
                Assert.Contains("id=\"lnkUploadFile\"", site.Html);
                Assert.Contains("id=\"lnkSalaryInfo\"", site.Html);
                Assert.DoesNotContain("id=\"lnkBtnAddBranch\"", site.Html);
            }
        }

        [Fact]
        public void ExistingUserNameIsRefused()
        {
            string userName = NewUserName();
            using (var site = LogOn(SuperAdmin, SuperAdminPassword))
            {
                AddEmployee(site, userName, "Employee");
                // The same session posts the create form again with the same name, which must be
                // refused.
                Assert.Contains("User name already present", site.PostBack(CreateFields(userName, "Employee")));
            }
        }

        [Fact]
        public void SearchByDepartmentFirstNameAndEmailOpensDetail()
        {
            string userName = NewUserName();
            AddEmployee(userName, "Employee");
            using (var site = LogOn(SuperAdmin, SuperAdminPassword))
            {
                site.Click("lnkBtnSearchAddition");
                // Searching by the new department lists the new user but not the super admin.
                string html = site.PostBack(new Dictionary<string, string> { { "SearchEmployee$ddlDepartMent", Department }, { "SearchEmployee$btnSearch", "Search" } });
                Assert.Contains(userName + "@mail.example", html);
                Assert.DoesNotContain("superadmin@mail.example", html);
                // The department list is cleared so this search goes by first name alone.
                html = site.PostBack(new Dictionary<string, string> { { "SearchEmployee$ddlDepartMent", "" }, { "SearchEmployee$txtFirstName", "F" + userName }, { "SearchEmployee$btnSearch", "Search" } });
                Assert.Contains(userName + "@mail.example", html);
                // Only part of the email is given, and the user is still expected in the results.
                html = site.PostBack(new Dictionary<string, string> { { "SearchEmployee$txtEmail", userName + "@mail" }, { "SearchEmployee$btnSearch", "Search" } });
                Assert.Contains("F" + userName, html);

                html = site.Click("SearchEmployee$gvSearchResult$ctl02$lnkView");
                Assert.Contains("value=\"F" + userName + "\" name=\"EmployeeDetail$txtFirtName\"", html);
            }
        }

        [Fact]
        public void DetailEditIsSavedAndKeepsBranchPanAndPin()
        {
            string userName = NewUserName();
            AddEmployee(userName, "Employee");
            // PAN and PIN are set in the database because the edit post below does not send them;
            // the save must keep them.
            Sql("UPDATE \"EmployeeDetail\" SET \"PanNo\" = 'PAN1', \"PinCode\" = '560001' WHERE \"EmployeeId\" = @u", "u", userName);
            using (var site = LogOn(SuperAdmin, SuperAdminPassword))
            {
                OpenDetail(site, userName);
                // Blood group, salary and the role list change; first name, email and gender are
                // sent again with their current values.
                string html = site.PostBack(new Dictionary<string, string>
                {
                    { "EmployeeDetail$Email", userName + "@mail.example" }, { "EmployeeDetail$txtFirtName", "F" + userName },
                    { "EmployeeDetail$Gender", "rdBtnMale" }, { "EmployeeDetail$txtBloodGroup", "O+" }, { "EmployeeDetail$txtSalary", "30000" },
                    { "EmployeeDetail$listEmployeeRole", "Manager" }, { "EmployeeDetail$btnCreateuser", "Save" }
                });
                Assert.Contains("User account was updated sucessfully", html);
            }
            // The branch is expected unchanged although the post did not send it.
            Assert.Equal("O+|30000|PAN1|560001|" + Branch, Sql("SELECT \"BloodGroup\" || '|' || \"Salary\" || '|' || \"PanNo\" || '|' || \"PinCode\" || '|' || \"BranchCode\"" +
                " FROM \"EmployeeDetail\" JOIN \"EmployeeInfo\" USING (\"EmployeeId\") WHERE \"EmployeeId\" = @u", "u", userName));
            // The Employee role, unticked for Manager, is taken away.
            Assert.Equal("R3", Sql("SELECT string_agg(\"RoleId\", ',') FROM \"EmployeeRole\" WHERE \"EmployeeId\" = @u AND \"ObsInd\" = 'N'", "u", userName));
        }

        [Fact]
        public void DeleteRemovesEmployeeAndReturnsToSearch()
        {
            string userName = NewUserName();
            AddEmployee(userName, "Employee");
            using (var site = LogOn(SuperAdmin, SuperAdminPassword))
            {
                OpenDetail(site, userName);
                // Gender is sent along with the delete, as on Add Employee.
                site.PostBack(new Dictionary<string, string> { { "EmployeeDetail$Gender", "rdBtnMale" }, { "EmployeeDetail$btnDelete", "Delete" } });
                // After the delete the page is expected to show the search form again.
                Assert.Contains("id=\"SearchEmployee_btnSearch\"", site.Html);

                string html = site.PostBack(new Dictionary<string, string> { { "SearchEmployee$txtFirstName", "F" + userName }, { "SearchEmployee$btnSearch", "Search" } });
                Assert.Contains("No employee found", html);
            }
        }

        /// <summary>
        /// An employee whose department, designation or grade is no longer in its list still gets
        /// the home page with the profile.
        /// </summary>
        [Theory]
        [InlineData("DepartmentCode")]
        [InlineData("DesignationCode")]
        [InlineData("GradeCode")]
        public void ProfileShowsWhenACodeIsMissingFromItsList(string column)
        {
            string userName = NewUserName();
            // Writes the employee straight to the database with an md5 password, then points the
            // given column at a code made of gone plus the user name, which no list holds. The
            // column name is spliced in from the theory data.
            Sql("INSERT INTO \"EmployeeInfo\" (\"EmployeeId\", \"Name\", \"BranchCode\", \"Password\", \"ObsInd\") VALUES (@u, @u, @b, md5(@p), 'N');" +
                "INSERT INTO \"EmployeeDetail\" (\"EmployeeId\", \"DepartmentCode\", \"DesignationCode\", \"GradeCode\", \"ObsInd\") VALUES (@u, @d, @ds, @g, 'N');" +
                "UPDATE \"EmployeeDetail\" SET \"" + column + "\" = 'gone' || @u WHERE \"EmployeeId\" = @u;" +
                "INSERT INTO \"EmployeeRole\" VALUES (@u, 'R4', 'N');",
                "u", userName, "b", Branch, "p", Password, "d", Department, "ds", Designation, "g", Grade);
            using (var site = LogOn(userName, Password))
            {
                // A successful logon is judged by the path of the page reached.
                Assert.EndsWith("/HomeNew.aspx", site.Url.AbsolutePath);
                Assert.Contains("id=\"EmployeeInfo_lblName\">" + userName + "<", site.Html);
            }
        }

        [Fact]
        public void EmployeeSeesOwnDetailReadOnly()
        {
            string userName = NewUserName();
            AddEmployee(userName, "Employee");
            using (var site = LogOn(userName, Password))
            {
                // The employee opens his own detail from the home page's more link.
                string html = site.Click("EmployeeInfo$lnkMore");
                // Fields are expected to come disabled, and neither save nor delete is rendered.
                Assert.Contains("value=\"F" + userName + "\" name=\"EmployeeDetail$txtFirtName\" disabled=\"disabled\"", html);
                Assert.DoesNotContain("EmployeeDetail$btnCreateuser", html);
                Assert.DoesNotContain("EmployeeDetail$btnDelete", html);
            }
        }
    }
}
