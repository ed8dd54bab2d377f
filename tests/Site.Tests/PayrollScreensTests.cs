/*
 * Drives the payroll screens of the running site through SiteClient and checks the results both in
 * the returned HTML and directly in PostgreSQL. Each test first calls NewBranch, which inserts a
 * fresh branch with its own salary codes, tax slab, financial year and four employees, so tests
 * never read each other's rows. Sql runs one parameterised script on a new connection and returns
 * its scalar. Open logs on and follows a menu link. Name, LinkTarget and Press read the rendered
 * control names and postback targets from the current page, so posted fields match what the page
 * rendered.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// The payroll screens: allowance and deduction rules, salary calculator, salary info. Each test
    /// makes its own branch (two salary codes, one tax slab, a financial year, an Admin, a Manager
    /// and two employees with salaries), since no screen of these creates them.
    /// </summary>
    public class PayrollScreensTests
    {
        /// <summary>
        /// Shared by every seeded employee: AddEmployee stores its md5 hash and Open logs on with
        /// it.
        /// </summary>
        private const string Password = "Admin@123";

        /// <summary>
        /// Codes made by NewBranch, each a fixed prefix plus the same eight-character suffix.
        /// </summary>
        private class Branch
        {
            public string Code, Basic, Hra, Slab, Fy, Admin, Manager, Emp1, Emp2;
        }

        private static Branch NewBranch()
        {
            // The first eight hex digits of a new GUID keep every test's codes unique, so repeated
            // runs against the same database do not collide with rows left by earlier runs.
            string s = Guid.NewGuid().ToString("N").Substring(0, 8);
            var b = new Branch
            {
                Code = "PB" + s, Basic = "BAS" + s, Hra = "HRA" + s, Slab = "PT" + s, Fy = "FY" + s,
                Admin = "adm" + s, Manager = "mgr" + s, Emp1 = "ea" + s, Emp2 = "eb" + s
            };
            Sql("INSERT INTO \"AI_MBranches\" (\"BranchCode\", \"Description\", \"ObsInd\") VALUES (@b, @b, 'N')", "b", b.Code);
            foreach (var code in new[] { b.Basic, b.Hra })
            {
                // The master row for the salary code; the next line links it to the branch, using
                // the salary code itself as the link code.
                Sql("INSERT INTO \"AI_MSalaryCode\" (\"SalaryCode\", \"Description\", \"ObsInd\", \"LastModifiedDate\") VALUES (@c, @c, 'N', now())", "c", code);
                // Positional VALUES, so this relies on the column order of AI_RMBranchSalary.
                Sql("INSERT INTO \"AI_RMBranchSalary\" VALUES (@c, @b, @c, 1, 'Y', 'N', 'test', now())", "c", code, "b", b.Code);
            }
            Sql("INSERT INTO \"AI_MPTSlab\" (\"PTSlabCode\", \"Description\", \"ObsInd\", \"LastModifiedDate\") VALUES (@c, 'Tax ' || @c, 'N', now())", "c", b.Slab);
            Sql("INSERT INTO \"AI_RMBranchPTSlab\" VALUES (@c, @b, @c, 1, 'Y', 'N', 'test', now())", "c", b.Slab, "b", b.Code);
            // The financial year runs from month 4 of one year to month 3 of the next,
            // positionally as in the link inserts above.
            Sql("INSERT INTO \"AI_RMFinancialYear\" VALUES (@f, @b, 4, 2025, 3, 2026, 'Y', 'N', 'test', now())", "f", b.Fy, "b", b.Code);
            AddEmployee(b, b.Admin, "Admin", null, null);
            AddEmployee(b, b.Manager, "Manager", null, null);
            // Emp1 reports to the Manager with a yearly salary of 120000, which the calculator
            // shows as 10000 a month. Emp2 has no manager and 240000, which is 20000 a month.
            // Admin and Manager get a null salary.
            AddEmployee(b, b.Emp1, "Employee", b.Manager, 120000m);
            AddEmployee(b, b.Emp2, "Employee", null, 240000m);
            return b;
        }

        private static void AddEmployee(Branch b, string id, string role, string managerId, decimal? salary)
        {
            // The password is hashed by md5 in SQL. A null managerId reaches the database as NULL
            // through Sql.
            Sql("INSERT INTO \"EmployeeInfo\" (\"EmployeeId\", \"Name\", \"FName\", \"LName\", \"EmployeeCode\", \"BranchCode\", \"ManagerId\", \"Password\", \"BankName\", \"BankAccountNo\", \"JoiningDate\", \"ObsInd\", \"LastModifiedDate\")" +
                " VALUES (@e, @e, 'F', 'L', 'C' || @e, @b, @m, md5(@p), 'Bank', '1', '2020-01-01', 'N', now())", "e", id, "b", b.Code, "m", managerId, "p", Password);
            Sql("INSERT INTO \"EmployeeDetail\" (\"EmployeeId\", \"Salary\", \"ObsInd\", \"LastModifiedDate\") VALUES (@e, @s, 'N', now())", "e", id, "s", salary);
            // The role is found by name with INSERT ... SELECT, so a role name missing from
            // AI_MRoles inserts nothing rather than failing.
            Sql("INSERT INTO \"EmployeeRole\" SELECT @e, \"RoleId\", 'N' FROM \"AI_MRoles\" WHERE \"RoleName\" = @r", "e", id, "r", role);
        }

        /// <summary>
        /// nameValues alternates parameter name and value, so it must have an even length. A null
        /// value is sent as DBNull. ExecuteScalar returns the first column of the first row, null
        /// for plain INSERT or UPDATE, and a long for count(*), hence the 5L and 1L in the asserts.
        /// One string may hold several statements separated by ';'.
        /// </summary>
        private static object Sql(string sql, params object[] nameValues)
        {
            using (var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Site"].ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                for (int i = 0; i < nameValues.Length; i += 2)
                    command.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1] ?? DBNull.Value);
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        /// <summary>Logs on and opens a screen from the menu.</summary>
        private static SiteClient Open(string user, string menuLink)
        {
            var site = new SiteClient();
            site.LogOn(user, Password);
            site.Click(menuLink);
            return site;
        }

        private static string Name(SiteClient site, string idEnd)
        {
            // Returns the whole name attribute ending in idEnd, naming-container prefix included,
            // or an empty string when no control matches.
            return Regex.Match(site.Html, "name=\"([^\"]*" + Regex.Escape(idEnd) + ")\"").Groups[1].Value;
        }

        private static string LinkTarget(SiteClient site, string idEnd, int index = 0)
        {
            // The page writes the postback target between HTML-encoded apostrophes (&#39;). index
            // picks the nth matching link, and too few matches throws.
            return Regex.Matches(site.Html, "__doPostBack\\(&#39;([^&]*" + Regex.Escape(idEnd) + ")&#39;")[index].Groups[1].Value;
        }

        private static void Press(SiteClient site, string key, Dictionary<string, string> fields)
        {
            // Finds the submit button whose value is the key, HTML-encoded so that a key such as
            // "<--" matches its rendered "&lt;--".
            string name = Regex.Match(site.Html, "type=\"submit\" name=\"([^\"]+)\" value=\"" + Regex.Escape(System.Net.WebUtility.HtmlEncode(key)) + "\"").Groups[1].Value;
            // Posts a copy of fields plus the button's own name and value, which is how the server
            // tells which button was pressed; the caller's dictionary stays unchanged.
            site.PostBack(new Dictionary<string, string>(fields) { { name, key } });
        }

        [Fact]
        public void AllowanceExpressionFromCalculatorKeysIsSavedAndAnUnreadableOneIsNot()
        {
            Branch b = NewBranch();
            using (var site = Open(b.Admin, "lnkAllowanceNDeduction"))
            {
                // Raises the postback of the decision list's second item with the value 0, and the
                // later posts repeat that value.
                site.PostBack(new Dictionary<string, string> { { "__EVENTTARGET", "Allowance$rdBtnDecision$1" }, { "Allowance$rdBtnDecision", "0" } });
                var fields = new Dictionary<string, string> { { "Allowance$ddlFinancialYear", b.Fy }, { "Allowance$ddlSalaryCode", b.Hra }, { "Allowance$rdBtnDecision", "0" } };
                // Builds GrossSalary*0.5, then "<--" removes the 5 and 4 is pressed, so the
                // display reads GrossSalary*0.4.
                foreach (var key in new[] { "GrossSalary", "*", "0", ".", "5", "<--", "4" })
                    Press(site, key, fields);
                Assert.Contains(">GrossSalary*0.4<", site.Html);
                Press(site, "Save", fields);
                // The join yields one row per mapper row of the saved partition. Five matches the
                // keys left after the backspace: GrossSalary, *, 0, . and 4.
                Assert.Equal(5L, Sql("SELECT count(*) FROM \"AI_RMSalaryPartition\" p JOIN \"AI_RMSalaryPartitionMapper\" m USING (\"BranchFinSalCode\")" +
                    " WHERE p.\"BranchCode\" = @b AND p.\"SalaryCode\" = @c AND p.\"Expression\" = 'GrossSalary*0.4'", "b", b.Code, "c", b.Hra));

                // C clears the expression, then an unbalanced GrossSalary*( is built.
                foreach (var key in new[] { "C", "GrossSalary", "*", "(" })
                    Press(site, key, fields);
                // Saving this expression makes the post fail, which SiteClient surfaces as
                // HttpRequestException.
                Assert.Throws<HttpRequestException>(() => Press(site, "Save", fields));
                // Only the partition from the first save exists for the branch.
                Assert.Equal(1L, Sql("SELECT count(*) FROM \"AI_RMSalaryPartition\" WHERE \"BranchCode\" = @b", "b", b.Code));
            }
            // With a rule in place the value grid shows its add row: a value slab for Basic.
            using (var site = Open(b.Admin, "lnkAllowanceNDeduction"))
            {
                // Posts the value grid's add link together with its footer fields, whose full
                // names are read from the page because they carry the grid's prefixes: Basic is
                // worth 3000 for amounts from 0 to 14999.
                site.PostBack(new Dictionary<string, string>
                {
                    { "__EVENTTARGET", LinkTarget(site, "lnkAdd") }, { "Allowance$ddlFinancialYear", b.Fy }, { Name(site, "ddlSalaryExpression"), b.Basic },
                    { Name(site, "txtftrFrom"), "0" }, { Name(site, "txtftrTo"), "14999" }, { Name(site, "txtftrValue"), "3000" }
                });
            }
            Assert.Equal(3000, Sql("SELECT \"Value\" FROM \"AI_RMSalaryPartition\" WHERE \"BranchCode\" = @b AND \"SalaryCode\" = @c AND \"To\" = 14999", "b", b.Code, "c", b.Basic));
        }

        [Fact]
        public void FirstDeductionSlabIsAddedFromTheGridFooterAndCalculated()
        {
            Branch b = NewBranch();
            // The branch has no rule yet: the footer row (the only add row) shows as the screen opens.
            using (var site = Open(b.Admin, "lnkDeduction"))
            {
                // Adds the first tax slab through the footer: 150 for amounts from 0 to 14999.
                site.PostBack(new Dictionary<string, string>
                {
                    { "__EVENTTARGET", LinkTarget(site, "lnkAdd") }, { "Deduction$ddlFinancialYear", b.Fy }, { Name(site, "ddlTaxExpression"), b.Slab },
                    { Name(site, "txtftrFrom"), "0" }, { Name(site, "txtftrTo"), "14999" }, { Name(site, "txtftrValue"), "150" }
                });
            }
            Assert.Equal(150, Sql("SELECT \"Value\" FROM \"AI_RMTaxPartition\" WHERE \"BranchCode\" = @b AND \"PTSlabCode\" = @c AND \"From\" = 0 AND \"To\" = 14999", "b", b.Code, "c", b.Slab));
            // Emp1 earns 10000 a month (120000 / 12), which falls in the 0 to 14999 slab, so the
            // tax cell shows 150. The three cells between stay empty because the branch has no
            // salary rule.
            using (var site = Open(b.Admin, "lnkbtnSalaryCalculator34"))
                Assert.Contains(">" + b.Emp1 + "</td><td>10000</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td>150</td>", site.Html);
        }

        [Fact]
        public void GeneratedSalarySlipsAreSavedWithTheirLines()
        {
            Branch b = NewBranch();
            // Basic by value slabs of the monthly gross, HRA by expression, the tax by slabs.
            Sql("INSERT INTO \"AI_RMSalaryPartition\" (\"BranchFinSalCode\", \"BranchCode\", \"FinancialCode\", \"SalaryCode\", \"From\", \"To\", \"Value\", \"Expression\", \"ObsInd\", \"LastModifiedDate\") VALUES" +
                " ('V1' || @b, @b, @f, @basic, 0, 14999, 3000, '', 'N', now()), ('V2' || @b, @b, @f, @basic, 15000, 99999, 6000, '', 'N', now()), ('E' || @b, @b, @f, @hra, 0, 0, 0, 'GrossSalary*0.4', 'N', now())",
                "b", b.Code, "f", b.Fy, "basic", b.Basic, "hra", b.Hra);
            // WITH ORDINALITY numbers the three tokens 1 to 3, giving each mapper row its Sequence
            // and a child code of 'E', the branch code and the number.
            Sql("INSERT INTO \"AI_RMSalaryPartitionMapper\" (\"BranchFinSalCodeChild\", \"BranchFinSalCode\", \"SalaryCode\", \"Sequence\", \"ArthematicValue\")" +
                " SELECT 'E' || @b || n, 'E' || @b, @hra, n, t FROM unnest(ARRAY['GrossSalary', '*', '0.4']) WITH ORDINALITY AS x(t, n)", "b", b.Code, "hra", b.Hra);
            // Tax is 150 up to 14999 and 200 from 15000 to 99999.
            Sql("INSERT INTO \"AI_RMTaxPartition\" (\"BranchPTCode\", \"BranchCode\", \"FinancialCode\", \"PTSlabCode\", \"From\", \"To\", \"Value\", \"Expression\", \"ObsInd\", \"LastModifiedDate\") VALUES" +
                " ('T1' || @b, @b, @f, @c, 0, 14999, 150, '', 'N', now()), ('T2' || @b, @b, @f, @c, 15000, 99999, 200, '', 'N', now())", "b", b.Code, "f", b.Fy, "c", b.Slab);
            using (var site = Open(b.Admin, "lnkbtnSalaryCalculator34"))
            {
                // The four items are the branch's Admin, Manager, Emp1 and Emp2.
                Assert.Contains("4 Items in 1 Pages", site.Html);
                // For 10000: Basic 3000 from the first slab, HRA 0.4 × 10000 = 4000, tax 150, and
                // the last cell 10000 − 150 = 9850.
                Assert.Contains(">" + b.Emp1 + "</td><td>10000</td><td>3000</td><td>4000</td><td>&nbsp;</td><td>150</td><td>9850</td>", site.Html);
                // For 20000: Basic 6000, HRA 8000, tax 200, and 20000 − 200 = 19800.
                Assert.Contains(">" + b.Emp2 + "</td><td>20000</td><td>6000</td><td>8000</td><td>&nbsp;</td><td>200</td><td>19800</td>", site.Html);
                var fields = new Dictionary<string, string> { { "SalaryCalculator$btnGenerate", "Generate salary slips" } };
                // Ticks the select box of every row on the page.
                foreach (Match check in Regex.Matches(site.Html, "name=\"([^\"]*chkSelect)\""))
                    fields[check.Groups[1].Value] = "on";
                site.PostBack(fields);
                Assert.Contains("Salary statement generated successfully", site.Html);
            }
            // The slip stores the monthly gross. The next query joins its lines, cast to int so
            // that 200.00 prints as 200, and sorts them ascending: tax 200, Basic 6000, HRA 8000.
            Assert.Equal(20000m, Sql("SELECT \"EmployeeGrossSalary\" FROM \"SalaryTransactionTable\" WHERE \"EmployeeId\" = @e", "e", b.Emp2));
            // One line per salary code and tax slab of the branch.
            Assert.Equal("200,6000,8000", Sql("SELECT string_agg(\"ArtematicValue\"::int::text, ',' ORDER BY \"ArtematicValue\") FROM \"SalaryTransactionTableChild\" c JOIN \"SalaryTransactionTable\" t USING (\"SalaryId\") WHERE t.\"EmployeeId\" = @e", "e", b.Emp2));
        }

        /// <summary>
        /// A saved slip stays when its regeneration fails: here the SuperAdmin regenerates it while a
        /// branch still links a salary code that was deleted, which has no column in the calculated table.
        /// </summary>
        [Fact]
        public void SavedSlipStaysWhenItsRegenerationFails()
        {
            Branch b = NewBranch();
            // A fresh employee with a yearly salary of 120000, so 10000 a month.
            string emp = "00" + b.Code;
            AddEmployee(b, emp, "Employee", null, 120000m);
            // Seeds a saved slip for the current month and year with one tax line of 150. It then
            // marks the HRA salary code obsolete while the branch's link to it stays active.
            Sql("INSERT INTO \"SalaryTransactionTable\" VALUES ('S' || @e, @e, date_part('month', now()), date_part('year', now()), 120000, 10000, 9850);" +
                "INSERT INTO \"SalaryTransactionTableChild\" VALUES ('SC' || @e, 'S' || @e, '', @c, 150);" +
                "UPDATE \"AI_MSalaryCode\" SET \"ObsInd\" = 'Y' WHERE \"SalaryCode\" = @h", "e", emp, "c", b.Slab, "h", b.Hra);
            // The SuperAdmin reaches the calculator through a different menu link than the Admin.
            using (var site = Open("superadmin", "lnkbtnSalaryCalculator"))
            {
                // The tempered (?!</tr>) stops the match from running past a row's end, so only
                // the employee's own row is taken and only its checkbox is ticked.
                string row = Regex.Match(site.Html, "<tr[^>]*>(?:(?!</tr>).)*>" + emp + "<", RegexOptions.Singleline).Value;
                site.PostBack(new Dictionary<string, string>
                {
                    { Regex.Match(row, "name=\"([^\"]*chkSelect)\"").Groups[1].Value, "on" }, { "SalaryCalculator$btnGenerate", "Generate salary slips" }
                });
            }
            // Runs only after the regeneration, so the link was still active while it ran.
            Sql("UPDATE \"AI_RMBranchSalary\" SET \"ObsInd\" = 'Y' WHERE \"SalaryCode\" = @h", "h", b.Hra);
            // string_agg over all of the employee's slips equals the seeded id alone, so the slip
            // was neither removed nor duplicated.
            Assert.Equal("S" + emp, Sql("SELECT string_agg(\"SalaryId\", ',') FROM \"SalaryTransactionTable\" WHERE \"EmployeeId\" = @e", "e", emp));
            // The seeded line is still there.
            Assert.Equal(1L, Sql("SELECT count(*) FROM \"SalaryTransactionTableChild\" WHERE \"SalaryId\" = 'S' || @e", "e", emp));
        }

        /// <summary>
        /// A user on the second page who views again after employees left, so that one page remains,
        /// sees that page.
        /// </summary>
        [Fact]
        public void ViewFromAPageThatNoLongerExistsShowsTheFirstPage()
        {
            Branch b = NewBranch();
            // Eight more employees give the branch twelve, which the pager splits into two pages.
            for (int i = 0; i < 8; i++)
                AddEmployee(b, "ec" + i + b.Code, "Employee", null, 120000m);
            using (var site = Open(b.Admin, "lnkbtnSalaryCalculator34"))
            {
                Assert.Contains("12 Items in 2 Pages", site.Html);
                // The pager's postback with argument 2 opens the second page.
                site.PostBack(new Dictionary<string, string> { { "__EVENTTARGET", "SalaryCalculator$AspNetPager1" }, { "__EVENTARGUMENT", "2" } });
                Assert.Contains(">" + b.Manager + "<", site.Html);
                // 'ec%' plus the branch code matches the eight added employees, and < 'ec4' keeps
                // ec0 to ec3, so four are marked obsolete and eight remain.
                Sql("UPDATE \"EmployeeInfo\" SET \"ObsInd\" = 'Y' WHERE \"EmployeeId\" LIKE 'ec%' || @b AND \"EmployeeId\" < 'ec4'", "b", b.Code);
                site.PostBack(new Dictionary<string, string> { { "SalaryCalculator$btn_View", "View" } });
                Assert.Contains("8 Items in 1 Pages", site.Html);
                // After View the grid shows the one remaining page, which includes the Admin.
                Assert.Contains(">" + b.Admin + "<", site.Html);
            }
        }

        [Fact]
        public void SalaryInfoShowsTheSlipInWordsToItsEmployeeAndReportsToTheManager()
        {
            Branch b = NewBranch();
            // The slip's monthly gross is 5000 and its net 4650.50; the child line is the tax of
            // 349.50, and 5000 − 349.50 = 4650.50.
            Sql("INSERT INTO \"SalaryTransactionTable\" VALUES ('S' || @e, @e, date_part('month', now()), date_part('year', now()), 120000, 5000, 4650.50)", "e", b.Emp1);
            Sql("INSERT INTO \"SalaryTransactionTableChild\" VALUES ('SC' || @e, 'S' || @e, '', @c, 349.50)", "e", b.Emp1, "c", b.Slab);
            using (var site = Open(b.Emp1, "lnkSalaryInfo"))
            {
                // The net of 4650.50 written in words.
                Assert.Contains("Four Thousand Six Hundred and Fifty Rupees and Fifty Paise", site.Html);
                // The slab description "Tax " plus the code appears in upper case.
                Assert.Contains("TAX " + b.Slab.ToUpperInvariant(), site.Html);
                site.Click(LinkTarget(site, "lnkPrint"));
                Assert.Contains("printInvoice('SalaryInfo_PrintScreen')", site.Html);
            }
            // The Manager sees Emp1, whose ManagerId is the Manager, but not Emp2, who has no
            // manager.
            using (var site = Open(b.Manager, "lnkSalaryInfo"))
            {
                Assert.Contains(">" + b.Emp1 + "<", site.Html);
                Assert.DoesNotContain(">" + b.Emp2 + "<", site.Html);
                site.Click(LinkTarget(site, "lnkView"));
                // Whitespace is removed first, so the NAME label and the employee's cell match
                // however the markup is laid out.
                Assert.Contains("NAME</td><td>" + b.Emp1, Regex.Replace(site.Html, "\\s+", ""));
            }
        }
    }
}
