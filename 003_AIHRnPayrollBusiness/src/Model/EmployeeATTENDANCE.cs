/*
 * One attendance record of one employee for one date, keyed by EmployeeATTENDANCEId. Sign-in and
 * sign-out times are kept as text, and ObsInd N or Y marks the record active or removed.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// An employee's attendance on one day.
    /// </summary>
    public class EmployeeATTENDANCE
    {
        public string EmployeeATTENDANCEId { get; set; }
        public string EmployeeId { get; set; }
        public DateTime? ATTENDANCEDATE { get; set; }
        public string ATTENDANCESTATUS { get; set; }
        public string SIGNIN { get; set; }
        public string SIGNOUT { get; set; }
        public string REMARKS { get; set; }
        public string REQUESTID { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
