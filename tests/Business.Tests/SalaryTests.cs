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
            master.AddOrUpdateSlaryCodes("BASIC", "Basic", "admin");
            master.AddOrUpdateSlaryCodes("HRA", "House rent", "admin");
            master.AddOrUpdatePTSlabs("PT1", "Professional tax", "admin");
            relation.AddOrUpdateBrancFinancialYear("BRS", "FYS", "admin", 4, 3, 2024, 2025, "Y");
            relation.AddOrUpdateBranchSalary("BRS", "BASIC", "admin", "Y", 1);
            relation.AddOrUpdateBranchSalary("BRS", "HRA", "admin", "Y", 2);
            relation.AddOrUpdateBranchPTSlab("BRS", "PT1", "admin", "Y", 1);

            // HRA by expression: 10% of the monthly gross plus 500, its tokens saved as the Allowance screen saves them.
            relation.AddOrUpdateBranchSalaryPartition("BSC1", "BRS", "FYS", "HRA", "admin", 0, 0, 0, "GrossSalary*0.1+500");
            string[] tokens = { "GrossSalary", "*", "0.1", "+", "500" };
            for (int i = 0; i < tokens.Length; i++)
                relation.AddOrUpdateSalaryPartitionMapper("BSCC" + i, "BSC1", i + 1, "HRA", tokens[i]);
            relation.AddOrUpdateBranchTaxPartition("BPT1", "BRS", "FYS", "PT1", "admin", 0, 0, 0, "200");
            relation.AddOrUpdateTaxPartitionMapper("BPTC1", "BPT1", 1, "PT1", "200");
            EmployeeTests.SaveEmployee("E400", "BRS", "Salaried", 120000);

            int total;
            DataRow row = business.EmployeeSalaries("BRS", 1, 2024, 1, 10, out total).Rows.Cast<DataRow>().Single();
            Assert.Equal("E400", row["[Employee Name]"]);
            Assert.Equal(10000, Convert.ToDouble(row["[Employee Gross Salary]"]));
            Assert.Equal(1500, Convert.ToDouble(row["[HRA]"]));
            Assert.Equal(200, Convert.ToDouble(row["[PT1]"]));
            Assert.Equal(9800, Convert.ToDouble(row["[Employee Net Salary]"]));

            // A saved statement is reported instead of the calculation.
            business.AddOrUpdateSalaryTransaction(new SalaryTransactionTable { SalaryId = "SL1", EmployeeId = "E400", Month = 1, Year = 2024, EmployeeGrossSalary = 10000, EmployeeNetSalary = 9700 });
            business.AddOrUpdateSalaryChildTransaction(new SalaryTransactionTableChild { SalaryChildId = "SLC1", SalaryId = "SL1", SalaryCode = "", PTSlabCode = "PT1", ArtematicValue = 300 });
            row = business.EmployeeSalaries("BRS", 1, 2024, 1, 10, out total).Rows.Cast<DataRow>().Single();
            Assert.Equal(300, Convert.ToDouble(row["[PT1]"]));
            Assert.Equal(9700, Convert.ToDouble(row["[Employee Net Salary]"]));
        }

        [Theory]
        [InlineData("10000*0.4", 4000)]
        [InlineData("2+3*4", 14)]
        [InlineData("(2+3)*4-10/4", 17.5)]
        [InlineData("-5+ 2", -3)]
        public void MathParserEvaluatesFormulas(string expression, double expected)
        {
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
            Assert.Throws<FormatException>(() => new MathParser().Parse(expression, true));
        }
    }
}
