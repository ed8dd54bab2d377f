/*
 * Checks the salary run from setup to report: a branch gets salary and PT codes with slab rules
 * and expression rules, two employees are saved, and EmployeeSalaries must give each figure in its
 * own bracketed column, for one branch and for all branches, then show a saved statement instead
 * of the calculation. Rules for a second branch, BRX, show that one branch's HRA rule does not
 * reach another branch's employees. The MathParser tests pin the arithmetic formulas get and the
 * input that is rejected.
 */
using System;
using System.Data;
using System.Linq;
using AI_HrnPayrollModel;
using AI_HrnPayrollModel.CommonUtilities;
using AI_HRnPayrollBusiness;
using Xunit;

namespace Business.Tests
{
    public class SalaryTests
    {
        [Fact]
        public void GrossSalaryIsSplitIntoAllowancesAndDeductionsAreTaken()
        {
            var master = new MasterBusiness();
            var relation = new RelationshipMaster();
            var business = new EmployeeBusiness();
            master.AddOrUpdateBranch("BRS", "Salary branch");
            master.AddOrUpdateBranch("BRX", "Other branch");
            master.AddOrUpdateSlaryCodes("BASIC", "Basic", "admin");
            master.AddOrUpdateSlaryCodes("HRA", "House rent", "admin");
            master.AddOrUpdateSlaryCodes("DA", "Dearness", "admin");
            master.AddOrUpdatePTSlabs("PT1", "Professional tax", "admin");
            master.AddOrUpdatePTSlabs("PT2", "Welfare fund", "admin");
            relation.AddOrUpdateBrancFinancialYear("BRS", "FYS", "admin", 4, 3, 2024, 2025, "Y");
            relation.AddOrUpdateBranchSalary("BRS", "BASIC", "admin", "Y", 1);
            relation.AddOrUpdateBranchSalary("BRS", "HRA", "admin", "Y", 2);
            relation.AddOrUpdateBranchSalary("BRS", "DA", "admin", "Y", 3);
            // The same codes in another branch.
            relation.AddOrUpdateBranchSalary("BRX", "HRA", "admin", "Y", 1);
            relation.AddOrUpdateBranchPTSlab("BRX", "PT1", "admin", "Y", 1);
            relation.AddOrUpdateBranchPTSlab("BRS", "PT1", "admin", "Y", 1);
            relation.AddOrUpdateBranchPTSlab("BRS", "PT2", "admin", "Y", 2);

            // BASIC by value slabs of the monthly gross.
            relation.AddOrUpdateBranchSalaryPartition("BSV1", "BRS", "FYS", "BASIC", "admin", 0, 9999, 3000, string.Empty);
            // Slabs are compared with the monthly gross: 10000 falls in 10000 to 99999 and gets
            // 5000, while 5000 falls in 0 to 9999 and gets 3000.
            relation.AddOrUpdateBranchSalaryPartition("BSV2", "BRS", "FYS", "BASIC", "admin", 10000, 99999, 5000, string.Empty);
            // HRA by expression: 10% of the monthly gross plus 500, its tokens saved as the Allowance screen saves them.
            SaveExpression(relation, "BRS", "HRA", "GrossSalary", "*", "0.1", "+", "500");
            // Another branch's HRA rule is not this branch's.
            SaveExpression(relation, "BRX", "HRA", "GrossSalary", "*", "0.5");
            // DA by expression: 10% of BASIC, its first token standing for the salary code BASIC.
            SaveExpression(relation, "BRS", "DA", "BASIC", "*", "0.1");
            // PT1 by deduction slabs, PT2 by an expression on PT1.
            relation.AddOrUpdateBranchTaxPartition("BPT1", "BRS", "FYS", "PT1", "admin", 0, 7500, 100, string.Empty);
            // PT1 slabs also go by the gross: 10000 is above 7500 and gives 200, 5000 gives 100;
            // PT2 then takes half of that, 100 and 50.
            relation.AddOrUpdateBranchTaxPartition("BPT2", "BRS", "FYS", "PT1", "admin", 7501, 99999, 200, string.Empty);
            relation.AddOrUpdateBranchTaxPartition("BPT3", "BRS", "FYS", "PT2", "admin", 0, 0, 0, "PT1*0.5");
            string[] tokens = { "PT1", "*", "0.5" };
            // One mapper row per token, coded BPTC0 to BPTC2 at positions 1 to 3, tied to
            // partition BPT3 and code PT2.
            for (int i = 0; i < tokens.Length; i++)
                relation.AddOrUpdateTaxPartitionMapper("BPTC" + i, "BPT3", i + 1, "PT2", tokens[i]);
            EmployeeTests.SaveEmployee("E400", "BRS", "Salaried", 120000);
            EmployeeTests.SaveEmployee("E401", "BRS", "Salaried", 60000);

            int total;
            DataRow[] rows = business.EmployeeSalaries("BRS", 1, 2024, 1, 10, out total).Rows.Cast<DataRow>().ToArray();
            // E400: gross 120000/12 = 10000, BASIC 5000, HRA 10000*0.1+500 = 1500, PT1 200, PT2
            // 100; net is the gross less the deductions only, 10000-200-100 = 9700, with no
            // allowance added on top.
            Assert.Equal(new[] { "E400", "10000", "5000", "1500", "200", "100", "9700" }, Figures(rows[0]));
            Assert.Equal(new[] { "E401", "5000", "3000", "1000", "100", "50", "4850" }, Figures(rows[1]));
            // DA is 10% of each employee's BASIC: 5000 gives 500 and 3000 gives 300.
            Assert.Equal(new[] { "500", "300" }, rows.Select(r => Convert.ToString(r["[DA]"])));
            // Every employee's figures, taken from the rules of the employee's own branch.
            DataRow all = business.EmployeeSalaries(1, 2024, 1, 1000, out total).Rows.Cast<DataRow>().Single(r => Convert.ToString(r["[Employee Name]"]) == "E401");
            // E401's HRA stays 1000 although BRX's HRA rule takes half the gross, so each branch's
            // rules are kept apart.
            Assert.Equal(new[] { "E401", "5000", "3000", "1000", "100", "50", "4850" }, Figures(all));

            // A saved statement is reported instead of the calculation.
            business.AddOrUpdateSalaryTransaction(new SalaryTransactionTable { SalaryId = "SL1", EmployeeId = "E400", Month = 1, Year = 2024, EmployeeGrossSalary = 10000, EmployeeNetSalary = 9500 });
            business.AddOrUpdateSalaryChildTransaction(new SalaryTransactionTableChild { SalaryChildId = "SLC1", SalaryId = "SL1", SalaryCode = "", PTSlabCode = "PT1", ArtematicValue = 300 });
            // Rows[0] is E400, the employee with the saved statement: the child's 300 replaces the
            // computed PT1 of 200, and the saved net of 9500 replaces 9700.
            DataRow row = business.EmployeeSalaries("BRS", 1, 2024, 1, 10, out total).Rows[0];
            Assert.Equal(300, Convert.ToDouble(row["[PT1]"]));
            Assert.Equal(9500, Convert.ToDouble(row["[Employee Net Salary]"]));
        }

        /// <summary>
        /// Saves an expression rule under FYS: a partition coded branch plus salary code, such as
        /// BRSHRA, with zero slab bounds and value and the joined text GrossSalary*0.1+500, then
        /// one mapper row per token, BRSHRA0 to BRSHRA4 at positions 1 to 5.
        /// </summary>
        private static void SaveExpression(RelationshipMaster relation, string branchCode, string salaryCode, params string[] tokens)
        {
            string code = branchCode + salaryCode;
            relation.AddOrUpdateBranchSalaryPartition(code, branchCode, "FYS", salaryCode, "admin", 0, 0, 0, string.Concat(tokens));
            for (int i = 0; i < tokens.Length; i++)
                relation.AddOrUpdateSalaryPartitionMapper(code + i, code, i + 1, salaryCode, tokens[i]);
        }

        /// <summary>
        /// Reads the columns in the order the assertions list them; each column name carries its
        /// square brackets.
        /// </summary>
        private static string[] Figures(DataRow row)
        {
            return new[] { "Employee Name", "Employee Gross Salary", "BASIC", "HRA", "PT1", "PT2", "Employee Net Salary" }
                .Select(column => Convert.ToString(row["[" + column + "]"])).ToArray();
        }

        [Theory]
        [InlineData("10000*0.4", 4000)]
        [InlineData("2+3*4", 14)]
        [InlineData("(2+3)*4-10/4", 17.5)]
        [InlineData("-5+ 2", -3)]
        public void MathParserEvaluatesFormulas(string expression, double expected)
        {
            // Compared to 6 decimal places; the cases check precedence (2+3*4 = 14), brackets and
            // division ((2+3)*4-10/4 = 20-2.5 = 17.5), and a leading minus with a space (-5+ 2 =
            // -3).
            Assert.Equal(expected, new MathParser().Parse(expression, true), 6);
        }

        [Theory]
        [InlineData("")]
        [InlineData("10000*")]
        [InlineData("(2+3")]
        [InlineData("GrossSalary*0.4")]
        [InlineData("2 3")]
        public void MathParserRejectsWhatItCannotRead(string expression)
        {
            // Empty text, a dangling operator, an unclosed bracket, a name and two numbers with no
            // operator between them all throw FormatException, so names must become numbers before
            // a formula reaches the parser.
            Assert.Throws<FormatException>(() => new MathParser().Parse(expression, true));
        }
    }
}
