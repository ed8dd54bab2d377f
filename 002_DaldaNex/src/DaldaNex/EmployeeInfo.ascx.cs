/*
 * Fills a profile summary for the signed-in user on the first load of an authenticated page. Name,
 * nickname and days since joining come from the user record. Department, designation and grade
 * descriptions are found by code in the master lists, using the employee detail record. A link
 * then hands the host page the path of the detail control and asks it to load that control.
 */
using System;
using System.Web.UI.WebControls;
using AI_HrnPayrollModel;
using AI_HRnPayrollBusiness;
using AI_HrnPayrollModel.CommonUtilities;
namespace DaldaNex
{
    public class DynamicControlLoading_EmployeeInfo : BaseUserControl
    {
        protected Label lblDaysInOrganization;
        protected Label lblName;
        protected Label lblNickName;
        protected Label lblDepartment;
        protected Label lblDesignation;
        protected Label lblGrade;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Nothing is filled for an unauthenticated request, and the lookups run only on the
            // first load, so later postbacks do not query again.
            if (HMISBasePageInstance.IsAutecticated)
            {
                if (IsFirstLoad)
                {
                    var employeeBussiness = new AI_HRnPayrollBusiness.EmployeeBusiness();
                    // Both lookups use the login name and either may return null; each result
                    // guards only its own labels.
                    var userInfo = employeeBussiness.GetUserObjByUserName(this.Page.User.Identity.Name);
                    var empdetails = employeeBussiness.GetEmployeeDetailObjByUserName(this.Page.User.Identity.Name);
                    if (userInfo != null)
                    {
                        DateTime jdate;
                        // JoiningDate is turned into text and parsed back, so a null or unparsable
                        // value leaves the days label unchanged instead of throwing.
                        if (DateTime.TryParse(Convert.ToString(userInfo.JoiningDate), out jdate))
                            this.lblDaysInOrganization.Text = Extensions.DateDifferance(jdate.ToString(), DateTime.Now.ToString());

                        this.lblName.Text = userInfo.Name;
                        this.lblNickName.Text = userInfo.NickName;
                    }

                    if (empdetails != null)
                    {
                        // Each code is matched against its full master list; when no entry
                        // matches, the null-conditional yields null and the label shows nothing.
                        if (!string.IsNullOrEmpty(empdetails.DepartmentCode))
                            lblDepartment.Text = masterBusiness.GetDepartMents(false).Find(A => A.DepartmentCode == empdetails.DepartmentCode)?.Description;

                        if (!string.IsNullOrEmpty(empdetails.DesignationCode))
                            lblDesignation.Text = masterBusiness.GetDesignation(false).Find(A => A.DesignationCode == empdetails.DesignationCode)?.Description;

                        if (!string.IsNullOrEmpty(empdetails.GradeCode))
                            lblGrade.Text = masterBusiness.GetGrades(false).Find(A => A.GradeCode == empdetails.GradeCode)?.Description;
                    }
                }
            }
        }

        protected void lnkMore_Click(object sender, EventArgs e)
        {
            // The detail control's path is stored before LoadUserControl is called with the
            // current user name.
            HMISBasePageInstance.LastLoadedControl = "DynamicControlLoading/EmployeeDetail.ascx";
            HMISBasePageInstance.LoadUserControl(Convert.ToString(this.Page.User.Identity.Name));
        }
    }
}
