using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// A saved salary statement of an employee for one month.
    /// </summary>
    public class SalaryTransactionTable
    {
        public string SalaryId { get; set; }
        public string EmployeeId { get; set; }
        public int? Month { get; set; }
        public int? Year { get; set; }
        public decimal? EmployeeCTC { get; set; }
        public decimal? EmployeeGrossSalary { get; set; }
        public decimal? EmployeeNetSalary { get; set; }
    }
}
