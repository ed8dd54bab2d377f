/*
 * Builds per-employee allowance and deduction formula strings from branch salary codes and PT
 * slabs, and looks up active employees, roles and managers. Both calculators load the employee's
 * detail and info records and take a twelfth of the annual Salary as the monthly gross. For each
 * code they then either concatenate mapper tokens or take the value of the slab whose range holds
 * that gross, and finally put the gross in place of the GrossSalary placeholder. Deduction tokens
 * that name a PT slab are expanded recursively through calculateDeduction. Each lookup opens its
 * own unit of work from GetUOW.GetUOWInstance and keeps only rows whose ObsInd is N, and every
 * RelationshipMaster is created fresh, so no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AI_HrnPayrollModel;
using Bellanor.Common.DataAccess;
using System.Data.SqlClient;
using System.Data;
using RenroTec;
using RenroTec.Repositories;

namespace AI_HRnPayrollBusiness
{
    public partial class EmployeeBusiness
    {
        /// <summary>
        /// Builds one allowance formula per salary code, keyed by SalaryCode. An empty branchCode
        /// takes the salary codes of the employee's own branch. Returns an empty dictionary when the user has no
        /// detail or info record, or when no salary codes match.
        /// </summary>
        private Dictionary<string, string> AllowanceCalculator(string userId, string branchCode)
        {
            // Both records must exist, and each of these calls opens its own unit of work, so this
            // costs two separate queries.
            EmployeeDetail empDetail = GetEmployeeDetailObjByUserName(userId);
            EmployeeInfo empInfo = GetUserObjByUserName(userId);

            Dictionary<string, string> dictionaryAllowance = new Dictionary<string, string>();
            if (empDetail != null && empInfo != null)
            {
                RelationshipMaster objAI_MapperBusiness = new RelationshipMaster();
                List<RMBranchSalaryDTO> objAI_MSalaryCodeColl = null;
                // An empty branchCode means the codes of the employee's own branch are used.
                if (string.IsNullOrEmpty(branchCode))
                {
                    objAI_MSalaryCodeColl = objAI_MapperBusiness.GetBranchSalary().FindAll(P => P.BranchCode == empInfo.BranchCode);
                }
                else
                {
                    objAI_MSalaryCodeColl = objAI_MapperBusiness.GetBranchSalary().FindAll(P => P.BranchCode == branchCode);
                }

                if (objAI_MSalaryCodeColl.Count > 0)
                {
                    foreach (RMBranchSalaryDTO objAI_MSalaryCode in objAI_MSalaryCodeColl)
                    {
                        string expression = string.Empty;
                        // grossSalary starts at 0, so an employee without a positive Salary still
                        // gets an entry for every code, holding an empty formula.
                        decimal? grossSalary = 0;
                        if (empDetail.Salary > 0 && empDetail.Salary != null)
                        {
                            // Salary is annual and the monthly gross is a twelfth of it: 120000
                            // gives 10000, which serves both as the slab lookup key and as the
                            // text put in place of GrossSalary. A null Salary fails the > 0
                            // comparison above.
                            grossSalary = empDetail.Salary / 12;
                            if (grossSalary > 0)
                            {
                                RelationshipMaster RelationshipMaster = new RelationshipMaster();
                                // Only the plain partitions of this salary code in its branch
                                // take part; arithmetic-expression and theoretical-basic ones are
                                // skipped.
                                List<AI_RMSalaryPartitionDTO> RMSalaryPartitionColl = RelationshipMaster.GetSalaryPartitions().FindAll(P => (!P.isArithmeticExpression && !P.isTheoreticalBasic && P.SalaryCode == objAI_MSalaryCode.SalaryCode && P.BranchCode == objAI_MSalaryCode.BranchCode));
                                // If any of them carries an expression, every one's mapper list
                                // is applied in Sequence order, appending onto the same formula.
                                // Otherwise the value of the slab whose From..To range holds the
                                // monthly gross is used.
                                if (RMSalaryPartitionColl.Find(A => !string.IsNullOrEmpty(A.Expression)) != null)
                                {
                                    foreach (AI_RMSalaryPartitionDTO objRMSalaryPartition in RMSalaryPartitionColl)
                                    {
                                        var listRMSalaryPartitionMapper = RelationshipMaster.GetSalaryPartitionMapper(objRMSalaryPartition.BranchFinSalCode).OrderBy(A => A.Sequence).ToList();
                                        // Mapper expansion is given empInfo.BranchCode, the
                                        // employee's own branch, even when a different branchCode
                                        // was passed in.
                                        calculateAllowance(listRMSalaryPartitionMapper, grossSalary, ref expression, empDetail.Salary, empInfo.BranchCode);
                                    }
                                }
                                else
                                {
                                    // Find returns the first partition in list order whose
                                    // inclusive range holds the monthly gross. With 10000, a slab
                                    // of 5000..15000 matches; when none matches, the formula stays
                                    // empty.
                                    AI_RMSalaryPartitionDTO objRMSalaryPartition = RMSalaryPartitionColl.Find(P => P.From <= grossSalary && grossSalary <= P.To);
                                    if (objRMSalaryPartition != null)
                                    {
                                        expression = expression + System.Convert.ToString(objRMSalaryPartition.Value);
                                    }
                                }
                            }
                        }
                        // Replace swaps every GrossSalary placeholder for the monthly gross as
                        // text, formatted by Convert.ToString in the current culture.
                        // Dictionary.Add throws ArgumentException unless each SalaryCode occurs
                        // once in the branch's list.
                        dictionaryAllowance.Add(objAI_MSalaryCode.SalaryCode, expression.Replace("GrossSalary", System.Convert.ToString(grossSalary)));
                    }
                }
            }
            return dictionaryAllowance;
        }

        /// <summary>
        /// Appends mapper tokens, in the order given, onto expression. A token equal to a PT slab
        /// code is expanded: if that slab's rules carry an expression, each rule's own mapper list
        /// is expanded by calling this method again. Otherwise the value of the rule whose From..To
        /// range holds component is appended. Any other token, such as an operator or the
        /// GrossSalary placeholder, is copied as it stands. For tokens GrossSalary, * and S, where
        /// slab S has value 200 for 5000..15000 and component is 10000, the result is
        /// GrossSalary*200.
        /// </summary>
        private void calculateDeduction(List<AI_RMTaxPartitionMapper> listRMTaxPartitionMapper, decimal? component, ref string expression, decimal? grossSalary, string branchCode)
        {
            RelationshipMaster objAI_MapperBusiness = new RelationshipMaster();
            List<RMBranchPTSlabDTO> objAI_MPTSlabColl = null;
            // An empty branchCode lets slab codes of every branch count as tokens; a token's rules
            // are still taken from branchCode's own only.
            if (string.IsNullOrEmpty(branchCode))
                objAI_MPTSlabColl = objAI_MapperBusiness.GetBranchPTSlab();
            else
                objAI_MPTSlabColl = objAI_MapperBusiness.GetBranchPTSlab().FindAll(P => P.BranchCode == branchCode);

            // With no slab rows at all, expression is left unchanged, and not even the literal
            // tokens are appended.
            if (objAI_MPTSlabColl.Count > 0)
            {

                foreach (AI_RMTaxPartitionMapper obj in listRMTaxPartitionMapper)
                {
                    // A token counts as a slab code only by exact, case-sensitive equality with
                    // PTSlabCode.
                    if (objAI_MPTSlabColl.Find(P => P.PTSlabCode == obj.ArthematicValue) != null)
                    {

                        RelationshipMaster RelationshipMaster = new RelationshipMaster();
                        // The rules of the slab that the token names, in the employee's branch.
                        List<AI_RMTaxPartitionDTO> RMTaxPartitionColl = RelationshipMaster.GetTaxPartitions().FindAll(P => (!P.isArithmeticExpression && !P.isTheoreticalBasic && P.PTSlabCode == obj.ArthematicValue && P.BranchCode == branchCode));
                        if (RMTaxPartitionColl.Find(A => !string.IsNullOrEmpty(A.Expression)) != null)
                        {
                            foreach (AI_RMTaxPartitionDTO objAI_MTaxPartition in RMTaxPartitionColl)
                            {
                                List<AI_RMTaxPartitionMapper> listMTaxPartitionMapper = RelationshipMaster.GetTaxPartitionMapper(objAI_MTaxPartition.BranchPTCode).OrderBy(A => A.Sequence).ToList();
                                // The nested call shares the same expression, component and
                                // branchCode, so the expanded text lands where the token that
                                // named the slab stood.
                                calculateDeduction(listMTaxPartitionMapper, component, ref expression, grossSalary, branchCode);

                            }
                        }
                        else
                        {
                            // When no rule's range holds the component, the token adds nothing to
                            // the formula.
                            AI_RMTaxPartitionDTO objAI_MTaxPartition = RMTaxPartitionColl.Find(P => P.From <= component && component <= P.To);
                            if (objAI_MTaxPartition != null)
                            {
                                try
                                {
                                    expression = expression + System.Convert.ToString(objAI_MTaxPartition.Value);
                                }
                                catch (Exception ex)
                                {
                                    // On failure the formula is reset to the value of the slab whose
                                    // From..To range holds the component, and any text built so far is dropped.
                                    ex.Data.Clear();
                                    expression = System.Convert.ToString(objAI_MTaxPartition.Value);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-slab tokens are appended with no separator, so spacing comes only
                        // from the tokens themselves.
                        expression = expression + obj.ArthematicValue;
                    }
                }
            }
        }
        /// <summary>
        /// Builds one deduction formula per PT slab code, keyed by PTSlabCode, in the same way
        /// AllowanceCalculator does for salary codes, except that slab-code tokens in the mapper
        /// lists are expanded through calculateDeduction. An empty branchCode selects the
        /// employee's own branch. Missing detail or info records give an empty dictionary.
        /// </summary>
        private Dictionary<string, string> DeductionCalculator(string userId, string branchCode)
        {
            EmployeeDetail empDetail = GetEmployeeDetailObjByUserName(userId);
            EmployeeInfo empInfo = GetUserObjByUserName(userId);

            Dictionary<string, string> dictionaryDeduction = new Dictionary<string, string>();
            if (empDetail != null && empInfo != null)
            {
                RelationshipMaster objAI_MapperBusiness = new RelationshipMaster();
                List<RMBranchPTSlabDTO> objAI_MPTSlabColl = null;
                if (string.IsNullOrEmpty(branchCode))
                    objAI_MPTSlabColl = objAI_MapperBusiness.GetBranchPTSlab().FindAll(P => P.BranchCode == empInfo.BranchCode);
                else
                    objAI_MPTSlabColl = objAI_MapperBusiness.GetBranchPTSlab().FindAll(P => P.BranchCode == branchCode);

                if (objAI_MPTSlabColl.Count > 0)
                {
                    foreach (RMBranchPTSlabDTO objAI_MPTSlab in objAI_MPTSlabColl)
                    {
                        string expression = string.Empty;
                        decimal? grossSalary = 0;
                        if (empDetail != null)
                        {
                            if (empDetail.Salary > 0 && empDetail.Salary != null)
                            {
                                // The monthly gross is also passed on as the component, so nested
                                // slab ranges are compared against it, for example 10000 for an
                                // annual 120000.
                                grossSalary = empDetail.Salary / 12;
                                if (grossSalary > 0)
                                {
                                    RelationshipMaster RelationshipMaster = new RelationshipMaster();
                                    List<AI_RMTaxPartitionDTO> RMTaxPartitionColl = RelationshipMaster.GetTaxPartitions().FindAll(P => (!P.isArithmeticExpression && !P.isTheoreticalBasic && P.PTSlabCode == objAI_MPTSlab.PTSlabCode && P.BranchCode == objAI_MPTSlab.BranchCode));
                                    if (RMTaxPartitionColl.Find(A => !string.IsNullOrEmpty(A.Expression)) != null)
                                    {
                                        foreach (AI_RMTaxPartitionDTO objAI_MTaxPartition in RMTaxPartitionColl)
                                        {
                                            List<AI_RMTaxPartitionMapper> listMTaxPartitionMapper = RelationshipMaster.GetTaxPartitionMapper(objAI_MTaxPartition.BranchPTCode).OrderBy(A => A.Sequence).ToList();
                                            // Passing empInfo.BranchCode limits nested token
                                            // matching and rule lookup to the employee's own
                                            // branch, whatever branchCode was given.
                                            calculateDeduction(listMTaxPartitionMapper, grossSalary, ref expression, empDetail.Salary, empInfo.BranchCode);
                                        }
                                    }
                                    else
                                    {
                                        AI_RMTaxPartitionDTO objAI_MTaxPartition = RMTaxPartitionColl.Find(P => P.From <= grossSalary && grossSalary <= P.To);
                                        if (objAI_MTaxPartition != null)
                                        {
                                            expression = expression + System.Convert.ToString(objAI_MTaxPartition.Value);
                                        }
                                    }
                                }
                            }
                        }
                        // Each PTSlabCode must occur once in the selected slabs, or Add throws
                        // ArgumentException.
                        dictionaryDeduction.Add(objAI_MPTSlab.PTSlabCode, expression.Replace("GrossSalary", System.Convert.ToString(grossSalary)));
                    }
                }
            }
            return dictionaryDeduction;
        }

        /// <summary>
        /// Once userId resolves to an active record, this returns every active employee, not only
        /// that user's manager; when it does not resolve, it returns null. The in-memory FindAll
        /// repeats the ObsInd filter that FindBy already applied.
        /// </summary>
        public List<EmployeeInfo> GetEmployeeManager(string userId)
        {
            using (IUnitOfWork _uow = GetUOW.GetUOWInstance)
            {
                EmployeeInfoRepository _empRepository = new EmployeeInfoRepository(_uow);
                EmployeeInfo empObj = GetUserObjByUserName(userId);

                if (empObj != null)
                    return _empRepository.FindBy(D => D.ObsInd == "N").ToList().FindAll(P => (P.ObsInd == "N"));

                return null;
            }
        }

        /// <summary>
        /// Returns the active employees who hold the role named Manager and whose BranchCode equals
        /// branchCode. The result is an empty list, never null, when nothing matches.
        /// </summary>
        public List<EmployeeInfo> GetAllManagers(string branchCode)
        {
            List<EmployeeInfo> savedEmployees = new List<EmployeeInfo>();
            using (IUnitOfWork _uow = GetUOW.GetUOWInstance)
            {
                EmployeeRoleRepository _empRoleRepository = new EmployeeRoleRepository(_uow);
                RoleRepository _roleRepository = new RoleRepository(_uow);

                var roleid = string.Empty;
                // The role is matched by exact name, and when several roles share it,
                // FirstOrDefault takes one of them.
                AI_MRoles _obj = _roleRepository.FindBy(A => A.RoleName == "Manager").FirstOrDefault();
                if (_obj != null)
                    roleid = _obj.RoleId;

                List<EmployeeRole> _objRole = _empRoleRepository.FindBy(A => A.RoleId == roleid && A.ObsInd == "N").ToList();

                if (_objRole != null && _objRole.Count > 0)
                {
                    // Distinct ensures that an employee with several active Manager role rows is
                    // added only once.
                    var employeeList = _objRole.Select(A => A.EmployeeId).Distinct();

                    foreach (var empId in employeeList)
                    {
                        // The EmployeeId is passed where a user name is expected, so it is matched
                        // against EmployeeInfo.Name, at one query per manager.
                        EmployeeInfo empObj = GetUserObjByUserName(empId);

                        if (empObj != null && empObj.BranchCode == branchCode)
                        {
                            savedEmployees.Add(empObj);
                        }
                    }
                }

                return savedEmployees;
            }
        }

        /// <summary>
        /// Keeps only the roles whose ObsInd is N, read in a unit of work that is disposed before
        /// the list is returned.
        /// </summary>
        public List<AI_MRoles> GetAllRoles()
        {
            using (IUnitOfWork _uow = GetUOW.GetUOWInstance)
            {
                RoleRepository _roleRepository = new RoleRepository(_uow);
                return _roleRepository.FindBy(D => D.ObsInd == "N").ToList();
            }
        }

        /// <summary>
        /// Lists every active detail row across all employees, with no filter by branch.
        /// </summary>
        public List<EmployeeDetail> GetAllEmployeeDetails()
        {
            using (IUnitOfWork _uow = GetUOW.GetUOWInstance)
            {
                EmployeeDetailsRepository _detailsRepository = new EmployeeDetailsRepository(_uow);
                return _detailsRepository.FindBy(D => D.ObsInd == "N").ToList();
            }
        }
        /// <summary>
        /// Returns the active detail row of the employee, or null when there is none.
        /// </summary>
        public EmployeeDetail GetEmployeeDetailObjByUserName(string employeeId)
        {
            using (IUnitOfWork _uow = GetUOW.GetUOWInstance)
            {
                EmployeeDetailsRepository _detailsRepository = new EmployeeDetailsRepository(_uow);
                return _detailsRepository.FindBy(D => (D.ObsInd == "N" && D.EmployeeId == employeeId)).FirstOrDefault();
            }
        }
        /// <summary>
        /// Returns the first active employee whose Name equals userName, or null when there is
        /// none. Callers here pass both user names and employee ids to it.
        /// </summary>
        public EmployeeInfo GetUserObjByUserName(string userName)
        {
            using (IUnitOfWork _uow = GetUOW.GetUOWInstance)
            {
                EmployeeInfoRepository _empRepository = new EmployeeInfoRepository(_uow);
                return _empRepository.FindBy(D => (D.ObsInd == "N" && D.Name == userName)).FirstOrDefault();
            }
        }
    }
}
