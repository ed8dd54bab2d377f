/*
 * Checks MasterBusiness and RelationshipMaster: a designation is removed softly and comes back
 * when added again, a branch's links to departments, holidays, leaves and financial years can be
 * removed and added back, removing a branch takes its leave and financial-year rows, and leave
 * days between two dates leave out weekly days off and branch holidays. Codes are fixed and
 * AddOrUpdate calls update a code already present, so the tests also run over rows saved earlier;
 * the calendar test adds its days off and holidays only when its branch is new.
 */
using System;
using System.Linq;
using AI_HRnPayrollBusiness;
using Xunit;

// The tests share one database; run them one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Business.Tests
{
    public class MasterTests
    {
        [Fact]
        public void MasterRowIsAddedEditedRemovedAndListedByMasterFlag()
        {
            var master = new MasterBusiness();
            // Adding a new code returns the code; saving it again returns an empty string and
            // changes the description.
            Assert.Equal("DSG1", master.AddOrUpdateDesignation("DSG1", "Clerk"));
            Assert.Equal("", master.AddOrUpdateDesignation("DSG1", "Senior Clerk"));
            // GetDesignation(true) lists only rows still in use and false lists removed ones too,
            // as the assertions after DeleteDesignation show.
            Assert.Equal("Senior Clerk", master.GetDesignation(true).Single(d => d.DesignationCode == "DSG1").Description);

            master.DeleteDesignation("DSG1");
            Assert.DoesNotContain(master.GetDesignation(true), d => d.DesignationCode == "DSG1");
            // Removal only marks the row: it stays, with ObsInd "Y".
            Assert.Equal("Y", master.GetDesignation(false).Single(d => d.DesignationCode == "DSG1").ObsInd);

            master.AddOrUpdateDesignation("DSG1", "Clerk");
            // Adding a removed code again puts it back in the true list, so the add clears the
            // mark.
            Assert.Contains(master.GetDesignation(true), d => d.DesignationCode == "DSG1");
        }

        [Fact]
        public void BranchLinkIsAddedAndRemovedAndBranchRemovalTakesItsRows()
        {
            var master = new MasterBusiness();
            var relation = new RelationshipMaster();
            master.AddOrUpdateBranch("BRL", "Link branch");
            master.AddOrUpdateDepartment("DPL", "Accounts");
            master.AddOrUpdateLeaves("LVL", "Casual", "admin");

            relation.AddOrUpdateBranchDepartment("BRL", "DPL", "admin");
            // The link is listed with the department's description, taken from the department row.
            Assert.Equal("Accounts", relation.GetBranchDepartments("BRL").Single().Description);
            relation.DeleteBranchDepartment("BRL", "DPL", "admin");
            Assert.Empty(relation.GetBranchDepartments("BRL"));

            relation.AddOrUpdateBranchLeave("BRL", "LVL", "admin", 12, "Y", "N");
            relation.AddOrUpdateBrancFinancialYear("BRL", "FYL", "admin", 4, 3, 2024, 2025, "Y");
            Assert.Contains(relation.GetBranchLeaves(), l => l.BranchCode == "BRL");

            // The branch's leave and financial-year rows are reached through its navigation
            // collections and removed with it.
            master.DeleteBranch("BRL");
            Assert.DoesNotContain(master.GetBranches(true), b => b.BranchCode == "BRL");
            Assert.DoesNotContain(relation.GetBranchLeaves(), l => l.BranchCode == "BRL");
            Assert.DoesNotContain(relation.GetFinancialYears(), f => f.BranchCode == "BRL");
        }

        [Theory]
        [InlineData("department")]
        [InlineData("holiday")]
        [InlineData("leave")]
        [InlineData("financial year")]
        public void BranchLinkDeletedAndAddedAgainIsListedAgain(string link)
        {
            var master = new MasterBusiness();
            var relation = new RelationshipMaster();
            master.AddOrUpdateBranch("BRR", "Relink branch");
            master.AddOrUpdateDepartment("DPR", "Stores");
            master.AddOrUpdateHoliday("HDR", "Harvest", "admin");
            master.AddOrUpdateLeaves("LVR", "Earned", "admin");
            // Each case sets the same three calls for one kind of link; add and delete report
            // success as a bool.
            Func<bool> add, delete, listed;
            switch (link)
            {
                case "department":
                    add = () => relation.AddOrUpdateBranchDepartment("BRR", "DPR", "admin");
                    delete = () => relation.DeleteBranchDepartment("BRR", "DPR", "admin");
                    listed = () => relation.GetBranchDepartments("BRR").Any(d => d.DepartmentCode == "DPR");
                    break;
                case "holiday":
                    add = () => relation.AddOrUpdateBranchHoliday("BRR", "HDR", "admin", new DateTime(2024, 3, 1));
                    delete = () => relation.DeleteBranchHoliday("BRR", "HDR", "admin");
                    listed = () => relation.GetBranchHolidays().Any(h => h.BranchCode == "BRR" && h.HolidayCode == "HDR");
                    break;
                case "leave":
                    add = () => relation.AddOrUpdateBranchLeave("BRR", "LVR", "admin", 10, "Y", "N");
                    delete = () => relation.DeleteBranchLeave("BRR", "LVR", "admin");
                    listed = () => relation.GetBranchLeaves().Any(l => l.BranchCode == "BRR" && l.LeaveCode == "LVR");
                    break;
                default:
                    add = () => relation.AddOrUpdateBrancFinancialYear("BRR", "FYR", "admin", 4, 3, 2024, 2025, "Y");
                    delete = () => relation.DeleteBrancFinancialYear("BRR", "FYR", "admin");
                    listed = () => relation.GetFinancialYears().Any(f => f.BranchCode == "BRR" && f.FinancialCode == "FYR");
                    break;
            }

            Assert.True(add());
            Assert.True(delete());
            // A deleted link must drop out of its list.
            Assert.False(listed());
            // Adding the link again after its delete must succeed and list it once more, whether
            // the old row is revived or a new one is made.
            Assert.True(add());
            Assert.True(listed());
        }

        /// <summary>
        /// Worked days: 8 to 21 January 2024 runs Monday to Sunday, 14 days less four weekend days
        /// and the Wednesday holiday on the 10th, giving 9; 22 to 28 January is 7 days less
        /// Saturday and Sunday, and the holiday on Saturday the 27th is not taken off twice, giving
        /// 5. Both end dates count, and the result comes back as a two-digit string.
        /// </summary>
        [Theory]
        [InlineData("2024-01-08", "2024-01-21", "09")] // two weekends and a Wednesday holiday
        [InlineData("2024-01-22", "2024-01-28", "05")] // a holiday on a Saturday counts once
        public void LeaveDaysLeaveOutWeeklyDaysOffAndHolidays(string from, string to, string days)
        {
            var master = new MasterBusiness();
            var relation = new RelationshipMaster();
            // Only a new branch gets its calendar; an empty return means BRD was already saved,
            // with its days off and holidays.
            if (master.AddOrUpdateBranch("BRD", "Calendar branch") != "")
            {
                // Days off are stored as DayOfWeek numbers, Saturday 6 and Sunday 0.
                relation.AddBranchWeeklyHoliday("BRD", (int)DayOfWeek.Saturday, "admin");
                relation.AddBranchWeeklyHoliday("BRD", (int)DayOfWeek.Sunday, "admin");
                master.AddOrUpdateHoliday("HD1", "Festival", "admin");
                master.AddOrUpdateHoliday("HD2", "Founders day", "admin");
                relation.AddOrUpdateBranchHoliday("BRD", "HD1", "admin", new DateTime(2024, 1, 10));
                relation.AddOrUpdateBranchHoliday("BRD", "HD2", "admin", new DateTime(2024, 1, 27));
            }

            Assert.Equal(days, relation.DateDifferance(from, to, "BRD"));
        }
    }
}
