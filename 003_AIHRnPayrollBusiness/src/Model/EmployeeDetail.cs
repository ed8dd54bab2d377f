/*
 * Extra personal and job details of one employee. It shares EmployeeId as its key with
 * EmployeeInfo in the context, so each employee has at most one detail row.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// Personal and job details of an employee; Salary is the yearly amount.
    /// </summary>
    public class EmployeeDetail
    {
        public string EmployeeId { get; set; }
        public string FatherName { get; set; }
        public string Address1 { get; set; }
        public string PinCode { get; set; }
        public string Country { get; set; }
        public string MaritalStatus { get; set; }
        public string BloodGroup { get; set; }
        public string PanNo { get; set; }
        public string PEmail { get; set; }
        public long? MNumber { get; set; }
        public string DepartmentCode { get; set; }
        public string DesignationCode { get; set; }
        public string GradeCode { get; set; }
        /// <summary>
        /// Yearly amount per the class summary; it is nullable, so an employee without one reads as
        /// null, not 0.
        /// </summary>
        public decimal? Salary { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
