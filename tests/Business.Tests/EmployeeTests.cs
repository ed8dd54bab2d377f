/*
 * Checks EmployeeBusiness through fixed employee ids: a second save under the same id updates the
 * info and detail rows, paging counts the whole branch list, the search matches names and narrows
 * with further filters, and a leave with its approvers and attachment is listed while pending and
 * changed in place when given again. SaveEmployee is also used by SalaryTests, so both files
 * create employees the same way.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AI_HrnPayrollModel;
using AI_HRnPayrollBusiness;
using RenroTec;
using RenroTec.Repositories;
using Xunit;

namespace Business.Tests
{
    public class EmployeeTests
    {
        /// <summary>
        /// Both rows share the id, which also serves as Name, so salary reports show the id under
        /// Employee Name; Salary is yearly, as SalaryTests gives 120000 and expects a monthly gross
        /// of 10000.
        /// </summary>
        internal static void SaveEmployee(string employeeId, string branchCode, string firstName, decimal? salary)
        {
            new EmployeeBusiness().AddOrUpdateFullUser(
                new EmployeeInfo { EmployeeId = employeeId, Name = employeeId, FName = firstName, LName = "Tester", BranchCode = branchCode, ObsInd = "N" },
                new EmployeeDetail { EmployeeId = employeeId, BloodGroup = "O+", PanNo = "PAN" + employeeId, Salary = salary, ObsInd = "N" });
        }

        [Fact]
        public void EmployeeIsSavedUpdatedAndFoundByUserName()
        {
            var business = new EmployeeBusiness();
            SaveEmployee("E100", "HO", "Asha", 60000);
            // Same id again: the lookups below must see the later first name and salary, so this
            // updates rather than adds.
            SaveEmployee("E100", "HO", "Asha Rani", 72000);

            EmployeeInfo info = business.GetUserObjByUserName("E100");
            Assert.Equal("Asha Rani", info.FName);
            Assert.Equal(72000, business.GetEmployeeDetailObjByUserName("E100").Salary);
            // An unknown user name gives null, not an exception.
            Assert.Null(business.GetUserObjByUserName("nobody"));
        }

        [Fact]
        public void EmployeePagesCountTheWholeList()
        {
            foreach (var id in new[] { "E201", "E202", "E203" })
                SaveEmployee(id, "BRP", "Page", null);

            int total;
            // Page 2 of size 2 skips two rows and keeps the third, while total still counts all
            // three; the test expects E203 to sort last within BRP.
            var page = new EmployeeBusiness().GetAllEmployeeInfo("BRP", 2, 2, out total);
            Assert.Equal(3, total);
            Assert.Equal("E203", page.Single().EmployeeId);
        }

        [Fact]
        public void EmployeeSearchFindsByName()
        {
            SaveEmployee("E300", "HO", "Quinton", null);
            var business = new EmployeeBusiness();

            // Lower-case "quin" must find first name "Quinton", so the name match ignores case.
            DataTable found = business.GetAllEmployee("quin", null, null, null, null, null, null, 1, 10);
            Assert.Equal("E300", found.Rows.Cast<DataRow>().Single()["EmployeeId"]);
            // With "AB-" added as the fourth filter the same search finds nothing, so filters
            // narrow the name match instead of widening it.
            Assert.Equal(0, business.GetAllEmployee("quin", null, null, "AB-", null, null, null, 1, 10).Rows.Count);
        }

        [Fact]
        public void PendingLeaveIsListedWithItsLeaveTypeAndApprovers()
        {
            new MasterBusiness().AddOrUpdateLeaves("LVP", "Sick leave", "admin");
            SaveEmployee("E500", "HO", "Leaver", null);
            var business = new EmployeeBusiness();
            var leave = new EmployeeLeaf { LeaveId = "LV500", FromEmployeeId = "E500", LeaveCode = "LVP", LFrom = new DateTime(2024, 2, 1), LTo = new DateTime(2024, 2, 2), LeaveValue = 2, ObsInd = "N" };
            business.AddLeaveInfo(leave, new List<EmployeeLeaveProcess>
            {
                new EmployeeLeaveProcess { LeaveProcessId = "LP1", LeaveId = "LV500", ToEmployeeId = "superadmin", Status = "P", ObsInd = "N" },
                new EmployeeLeaveProcess { LeaveProcessId = "LP2", LeaveId = "LV500", ToEmployeeId = "E100", Status = "P", ObsInd = "N" }
            }, new List<EmployeeLeaveAttachment> { new EmployeeLeaveAttachment { LeaveAttachmentId = "LA500", LeaveId = "LV500", AttachmentName = "note.txt" } });

            // The pending row carries the leave type's description and the approver ids joined by
            // commas in process-row order, LP1's approver first; status "R" finds nothing while
            // both are pending.
            EmployeePRLeaves pending = business.GetEmployeeApprovePendingOrRejectedLeaves("E500", "HO", "P").Single();
            Assert.Equal("Sick leave", pending.Description);
            Assert.Equal("superadmin,E100", pending.ToEmployeeId);
            Assert.Empty(business.GetEmployeeApprovePendingOrRejectedLeaves("E500", "HO", "R"));

            // The same leave given again with new values changes the leave, its process row and its attachment.
            business.AddLeaveInfo(new EmployeeLeaf { LeaveId = "LV500", FromEmployeeId = "E500", LeaveCode = "LVP", LFrom = new DateTime(2024, 2, 1), LTo = new DateTime(2024, 2, 5), LeaveValue = 5, ObsInd = "N" },
                new List<EmployeeLeaveProcess> { new EmployeeLeaveProcess { LeaveProcessId = "LP1", LeaveId = "LV500", ToEmployeeId = "superadmin", Status = "R", Response = "Not now", ObsInd = "N" } },
                new List<EmployeeLeaveAttachment> { new EmployeeLeaveAttachment { LeaveAttachmentId = "LA500", LeaveId = "LV500", AttachmentName = "letter.txt" } });
            // LP1 now shows the second call's values, the leave's new end date and value as well
            // as its own status and response, so that call updates each existing row by its id.
            EmployeeLeaveProcessDTO changed = business.GetLeaveProcessDetails("LP1");
            Assert.Equal(new DateTime(2024, 2, 5), changed.LTo);
            Assert.Equal(5, changed.LeaveValue);
            Assert.Equal("R", changed.Status);
            Assert.Equal("Not now", changed.Response);
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
                Assert.Equal("letter.txt", new EmployeeLeaveAttachmentRepository(uow).FindBy(a => a.LeaveAttachmentId == "LA500").Single().AttachmentName);
        }
    }
}
