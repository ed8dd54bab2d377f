/*
 * Pages through active employee records and builds a monthly salary table with one row per
 * employee. Columns are laid out first, from branch or master salary codes and PT slab codes,
 * between fixed name, gross, other-pay and net columns. For each employee on the page, a stored
 * salary transaction for that month and year fills the row from its header and child lines.
 * Without one, the row is computed: yearly salary divided by twelve gives gross, allowance and
 * deduction expressions are evaluated with MathParser, and deductions are subtracted to give net.
 * calculateAllowance builds such an expression text by walking salary partitions recursively.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RenroTec;
using RenroTec.Repositories;
using AI_HrnPayrollModel;
using AI_HrnPayrollModel.CommonUtilities;

namespace AI_HRnPayrollBusiness
{
    public partial class EmployeeBusiness
    {
        protected Bellanor.Common.DataAccess.BaseDataAccess _dataAccess;
        protected string connectionString;

        /// <summary>
        /// Return : Return list of Employee list.
        /// </summary>
        /// <returns></returns>
        public List<EmployeeInfo> GetAllEmployeeInfo(int pageNum, int pageSize, out int totalCount)
        {
            // The unit of work is disposed at the end of the using block, so ToList must run the
            // query before the method returns.
            using (IUnitOfWork uow = RenroTec.GetUOW.GetUOWInstance)
            {
                var reposity = new RenroTec.Repositories.EmployeeInfoRepository(uow);
                // The enum member's name gives "N", the same value the other overloads compare as
                // a literal, so only non-obsolete employees are paged.
                IQueryable<EmployeeInfo> data = reposity.FindBy(D => D.ObsInd == ConstEnums.WorkflowActionInd.N.ToString());
                // Results are ordered by EmployeeId before the page is cut, and totalCount is
                // filled by PagedResult.
                return reposity.PagedResult<String>(data, pageNum, pageSize, A => A.EmployeeId, true, out totalCount).ToList();
            }
        }

        /// <summary>
        /// Return : Return list of active employees of the given branch.
        /// </summary>
        /// <returns></returns>
        public List<EmployeeInfo> GetAllEmployeeInfo(string BranchCode, int pageNum, int pageSize, out int totalCount)
        {
            using (IUnitOfWork uow = RenroTec.GetUOW.GetUOWInstance)
            {
                var reposity = new RenroTec.Repositories.EmployeeInfoRepository(uow);

                IQueryable<EmployeeInfo> data = reposity.FindBy(D => D.ObsInd == "N" && D.BranchCode == BranchCode);

                return reposity.PagedResult<String>(data, pageNum, pageSize, A => A.EmployeeId, true, out totalCount).ToList();
            }
        }

        public List<EmployeeInfo> GetAllEmployeeInfo(string BranchCode, string ManagerId, int pageNum, int pageSize, out int totalCount)
        {
            using (IUnitOfWork uow = RenroTec.GetUOW.GetUOWInstance)
            {
                var reposity = new RenroTec.Repositories.EmployeeInfoRepository(uow);
                IQueryable<EmployeeInfo> data;
                // A null or empty ManagerId drops the manager filter, so the whole branch is paged
                // exactly as in the two-argument overload.
                if (string.IsNullOrEmpty(ManagerId))
                {
                    data = reposity.FindBy(D => D.ObsInd == "N" && D.BranchCode == BranchCode);
                }
                else
                {
                    data = reposity.FindBy(D => D.ObsInd == "N" && D.BranchCode == BranchCode && D.ManagerId == ManagerId);
                }
                return reposity.PagedResult<String>(data, pageNum, pageSize, A => A.EmployeeId, true, out totalCount).ToList();
            }
        }

        /// <summary>
        /// Calculating allowance.
        /// </summary>
        /// <param name="listRMSalaryPartitionMappe">Allowances.</param>
        /// <param name="component">Calculated result.</param>
        /// <param name="expression">Calculation expression.</param>
        /// <param name="grossSalary">Gross salary.</param>
        /// <param name="branchCode">Branch code</param>
        private void calculateAllowance(List<AI_RMSalaryPartitionMapper> listRMSalaryPartitionMappe, decimal? component, ref string expression, decimal? grossSalary, string branchCode)
        {
            // Appends to expression through ref and never resets it, so recursive calls and later
            // mappers all add to the same text in list order.
            RelationshipMaster rm = new RelationshipMaster();
            List<RMBranchSalaryDTO> rmbsD = null;
            // An empty branchCode makes any branch's salary code count as expandable; otherwise
            // only codes of that branch count.
            if (string.IsNullOrEmpty(branchCode)) { rmbsD = rm.GetBranchSalary(); } else { rmbsD = rm.GetBranchSalary().FindAll(A => A.BranchCode == branchCode); }
            // With no branch salary codes at all, the expression is left untouched, even for plain
            // operator tokens.
            if (rmbsD.Count > 0)
            {
                foreach (AI_RMSalaryPartitionMapper obj in listRMSalaryPartitionMappe)
                {
                    // A token that names a branch salary code is expanded through its
                    // partitions, while any other mapper contributes its ArthematicValue text
                    // directly, in list order.
                    if (rmbsD.Find(A => A.SalaryCode == obj.ArthematicValue) != null)
                    {
                        RelationshipMaster relationshipMaster = new RelationshipMaster();
                        List<AI_RMSalaryPartitionDTO> listRMSalaryPartition = relationshipMaster.GetSalaryPartitions().FindAll(A => A.SalaryCode == obj.ArthematicValue && A.BranchCode == branchCode);
                        // If any partition of the code carries an Expression, every partition is
                        // expanded through its own mapper list, sorted by Sequence, by recursing
                        // into this method.
                        if (listRMSalaryPartition.Find(A => !string.IsNullOrEmpty(A.Expression)) != null)
                        {
                            foreach (AI_RMSalaryPartitionDTO rMSalaryPartition in listRMSalaryPartition)
                            {
                                List<AI_RMSalaryPartitionMapper> listPartitionMapper = relationshipMaster.GetSalaryPartitionMapper(rMSalaryPartition.BranchFinSalCode).OrderBy(A => A.Sequence).ToList();
                                // Example: mappers "BASIC", "*", "0.4" where BASIC has one slab
                                // 0..50000 with value 20000 and component is 30000 give
                                // "20000*0.4".
                                calculateAllowance(listPartitionMapper, component, ref expression, grossSalary, branchCode);
                            }
                        }
                        else
                        {
                            // Only the slab whose From..To range holds the component supplies a
                            // value; when none does, nothing is appended for this code.
                            AI_RMSalaryPartitionDTO rMSalaryPartition = listRMSalaryPartition.Find(A => A.From <= component && component <= A.To);

                            if (rMSalaryPartition != null)
                            {
                                try
                                {
                                    // On an exception the expression is replaced by the slab value
                                    // alone, losing the text built so far.
                                    expression += Convert.ToString(rMSalaryPartition.Value);
                                }
                                catch (Exception ee) { ee.Data.Clear(); expression = Convert.ToString(rMSalaryPartition.Value); }
                            }
                        }
                    }
                    else
                    {
                        expression += obj.ArthematicValue;
                    }
                }
            }
        }

        /// <summary>
        /// Get employee salaries.
        /// </summary>
        /// <param name="BranchCode">Branch Id.</param>
        /// <param name="month">Month.</param>
        /// <param name="year">Year.</param>
        /// <returns>Calculate employee's salaries.</returns>
        public DataTable EmployeeSalaries(string BranchCode, int month, int year, int pageNum, int pageSize, out int totalCount)
        {
            // Column names include the square brackets, so every later lookup and assignment must
            // use the same bracketed form.
            DataTable dtReturnSet = new DataTable();
            dtReturnSet.Columns.Add(new DataColumn("[Employee Name]", typeof(String)));
            dtReturnSet.Columns.Add(new DataColumn("[Employee Gross Salary]", typeof(String)));

            RelationshipMaster rmb = new RelationshipMaster();
            List<RMBranchSalaryDTO> rmbsD = rmb.GetBranchSalary().FindAll(A => A.BranchCode == BranchCode);
            if (rmbsD.Count > 0)
            {
                // One column per branch salary code. DataColumnCollection.Add throws on a repeated
                // name, so the codes must be distinct from each other and from the fixed columns.
                rmbsD.ForEach(A => dtReturnSet.Columns.Add(new DataColumn("[" + A.SalaryCode + "]", typeof(String))));
            }

            // Addtional coulmn
            dtReturnSet.Columns.Add(new DataColumn("[Employee Other Pay]", typeof(String)));

            // PTSlab

            List<RMBranchPTSlabDTO> PTSlabRMB = rmb.GetBranchPTSlab().FindAll(A => A.BranchCode == BranchCode);
            if (PTSlabRMB.Count > 0)
            {
                // PT slab columns share the same namespace as salary code columns; a PT slab code
                // equal to a salary code would also make Add throw.
                PTSlabRMB.ForEach(A => dtReturnSet.Columns.Add(new DataColumn("[" + A.PTSlabCode + "]", typeof(String))));
            }

            // Addtional coulmn
            dtReturnSet.Columns.Add(new DataColumn("[Employee Net Salary]", typeof(String)));


            // Only the requested page of branch employees is processed, and totalCount is passed
            // straight back to the caller.
            List<EmployeeInfo> listEmployeeInfo = GetAllEmployeeInfo(BranchCode, pageNum, pageSize, out totalCount);
            if (listEmployeeInfo != null)
            {
                foreach (EmployeeInfo EI in listEmployeeInfo)
                {
                    // A stored transaction for the month and year takes precedence over
                    // recalculating from the employee's current details.
                    SalaryTransactionTable STT = GetSalaryTransactionTable(EI.EmployeeId, month, year);
                    if (STT == null)
                    {
                        // GetEmployeeSalary adds its own row to the table, or none if the employee
                        // has no detail record.
                        GetEmployeeSalary(EI.EmployeeId, ref dtReturnSet, BranchCode);
                    }
                    else
                    {
                        DataRow row = dtReturnSet.NewRow();
                        // The name column holds the employee id, not a display name.
                        row["[Employee Name]"] = STT.EmployeeId;
                        // Null gross or net amounts are shown as 0.
                        row["[Employee Gross Salary]"] = Convert.ToString(STT.EmployeeGrossSalary ?? 0).ConvertToDouble();
                        row["[Employee Net Salary]"] = Convert.ToString(STT.EmployeeNetSalary ?? 0).ConvertToDouble();

                        List<SalaryTransactionTableChild> listSTTC = GetSalaryTransactionTableChild(STT.SalaryId);
                        if (listSTTC != null && listSTTC.Count > 0)
                        {
                            foreach (SalaryTransactionTableChild STTC in listSTTC)
                            {
                                // A child line fills its PT slab column when one exists, otherwise
                                // its salary code column. A line matching neither is dropped, and
                                // a line matching both fills only the PT slab cell.
                                if (dtReturnSet.Columns.IndexOf("[" + STTC.PTSlabCode + "]") != -1)
                                    row["[" + STTC.PTSlabCode + "]"] = Convert.ToString(STTC.ArtematicValue ?? 0).ConvertToDouble();
                                else if (dtReturnSet.Columns.IndexOf("[" + STTC.SalaryCode + "]") != -1)
                                    row["[" + STTC.SalaryCode + "]"] = Convert.ToString(STTC.ArtematicValue ?? 0).ConvertToDouble();
                            }
                        }
                        // The row is added only after all child values are set, so cells with no
                        // matching child line stay empty.
                        dtReturnSet.Rows.Add(row);
                    }
                }
            }
            return dtReturnSet;
        }

        /// <summary>
        /// Get all employee salaries.
        /// </summary>
        /// <param name="month">Month.</param>
        /// <param name="year">Year.</param>
        /// <returns>Calculate all employee's salaries.</returns>
        public DataTable EmployeeSalaries(int month, int year, int pageNum, int pageSize, out int totalCount)
        {
            DataTable dtReturnSet = new DataTable();
            dtReturnSet.Columns.Add(new DataColumn("[Employee Name]", typeof(String)));
            dtReturnSet.Columns.Add(new DataColumn("[Employee Gross Salary]", typeof(String)));
            MasterBusiness mb = new MasterBusiness();
            // Columns come from the master salary code list rather than one branch's list, so
            // every employee's codes can find a column.
            List<AI_MSalaryCode> listMsalaryCode = mb.GetSalaryCodes(true);
            if (listMsalaryCode.Count > 0)
            {
                listMsalaryCode.ForEach(A => dtReturnSet.Columns.Add(new DataColumn("[" + A.SalaryCode + "]", typeof(String))));
            }

            // Addtional coulmn
            dtReturnSet.Columns.Add(new DataColumn("[Employee Other Pay]", typeof(String)));
            // PTSlab
            List<AI_MPTSlab> itemsToAdd = mb.GetPTSlabs(true);
            if (itemsToAdd.Count > 0)
            {
                itemsToAdd.ForEach(A => dtReturnSet.Columns.Add(new DataColumn("[" + A.PTSlabCode + "]", typeof(String))));
            }

            // Addtional coulmn
            dtReturnSet.Columns.Add(new DataColumn("[Employee Net Salary]", typeof(String)));
            // Every active employee is paged regardless of branch.
            List<EmployeeInfo> listEmployeeInfo = GetAllEmployeeInfo(pageNum, pageSize, out totalCount);
            if (listEmployeeInfo != null)
            {
                foreach (EmployeeInfo EI in listEmployeeInfo)
                {
                    SalaryTransactionTable STT = GetSalaryTransactionTable(EI.EmployeeId, month, year);
                    if (STT == null)
                    {
                        // An empty branch code makes the calculation take the rules of the
                        // employee's own branch.
                        GetEmployeeSalary(EI.EmployeeId, ref dtReturnSet, string.Empty);
                    }
                    else
                    {
                        DataRow row = dtReturnSet.NewRow();
                        row["[Employee Name]"] = STT.EmployeeId;
                        row["[Employee Gross Salary]"] = Convert.ToString(STT.EmployeeGrossSalary ?? 0).ConvertToDouble();
                        row["[Employee Net Salary]"] = Convert.ToString(STT.EmployeeNetSalary ?? 0).ConvertToDouble();

                        List<SalaryTransactionTableChild> listSTTC = GetSalaryTransactionTableChild(STT.SalaryId);
                        if (listSTTC != null && listSTTC.Count > 0)
                        {
                            foreach (SalaryTransactionTableChild STTC in listSTTC)
                            {
                                if (dtReturnSet.Columns.IndexOf("[" + STTC.PTSlabCode + "]") != -1)
                                    row["[" + STTC.PTSlabCode + "]"] = Convert.ToString(STTC.ArtematicValue ?? 0).ConvertToDouble();
                                else if (dtReturnSet.Columns.IndexOf("[" + STTC.SalaryCode + "]") != -1)
                                    row["[" + STTC.SalaryCode + "]"] = Convert.ToString(STTC.ArtematicValue ?? 0).ConvertToDouble();
                            }
                        }
                        dtReturnSet.Rows.Add(row);
                    }
                }
            }
            return dtReturnSet;
        }

        /// <summary>
        /// Return : Get employee calculated salaries.
        /// </summary>
        /// <param name="userId">Selected employee Id.</param>
        /// <param name="dtReturnValue">Calculate all allowance and deduction values.</param>
        private void GetEmployeeSalary(string userId, ref DataTable dtReturnValue, string BranchCode)
        {
            // With no detail record no row is added, so a page can yield fewer rows than
            // employees.
            EmployeeDetail EmployeeDetailObj = GetEmployeeDetailObjByUserName(userId);
            if (EmployeeDetailObj != null)
            {
                DataRow calculatedSalaryRow = dtReturnValue.NewRow();

                decimal? employeeGrossSalary = new decimal(0);

                // A null, zero or negative salary leaves gross at 0.
                if (EmployeeDetailObj.Salary > 0 && EmployeeDetailObj.Salary != null)
                {
                    // Example: a salary of 600000 gives a gross of 50000 per month.
                    employeeGrossSalary = EmployeeDetailObj.Salary / 12;
                }

                calculatedSalaryRow["[Employee Name]"] = EmployeeDetailObj.EmployeeId;

                calculatedSalaryRow["[Employee Gross Salary]"] = Convert.ToString(employeeGrossSalary).ConvertToDecimal();


                // The dictionary maps a salary code to expression text, and each result goes to
                // the column of that code.
                Dictionary<String, String> allowancesCalculated = AllowanceCalculator(userId, BranchCode);

                if (allowancesCalculated != null)
                {
                    if (allowancesCalculated.Count > 0)
                    {
                        MathParser m = new MathParser();
                        foreach (String code in allowancesCalculated.Keys)
                        {
                            try
                            {
                                // A parse failure or a code with no column throws, is caught, and
                                // leaves that cell empty. Allowances never change the net salary.
                                calculatedSalaryRow["[" + code + "]"] = m.Parse(allowancesCalculated[code], true).ToString();
                            }
                            catch (Exception ee) { ee.Data.Clear(); }

                        }
                    }
                }
                Dictionary<String, String> deductionCalculated = DeductionCalculator(userId, BranchCode);
                // Net starts at gross, and each deduction is subtracted from it.
                Double netSalary = Convert.ToString(employeeGrossSalary).ConvertToDouble();
                if (deductionCalculated != null)
                {
                    if (deductionCalculated.Count > 0)
                    {
                        MathParser m = new MathParser();
                        foreach (String code in deductionCalculated.Keys)
                        {
                            try
                            {
                                // Example: a gross of 50000 with deductions "200" and "6000" gives
                                // a net of 43800.
                                Double deductionValue = m.Parse(deductionCalculated[code], true);
                                netSalary =  netSalary - deductionValue;
                                // The subtraction happens before this assignment, so a deduction
                                // whose code has no column still lowers net even though its cell
                                // write throws. A deduction that fails to parse is not subtracted.
                                calculatedSalaryRow["[" + code + "]"] = Convert.ToString(deductionValue);
                            }
                            catch (Exception ee) { ee.Data.Clear(); }

                        }
                    }
                }
                // Net is stored as a double, while the allowance and deduction cells get string
                // text.
                calculatedSalaryRow["[Employee Net Salary]"] = netSalary;

                dtReturnValue.Rows.Add(calculatedSalaryRow);
            }
        }
    }
}
