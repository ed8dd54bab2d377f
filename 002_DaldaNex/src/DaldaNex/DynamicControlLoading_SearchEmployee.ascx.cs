/*
 * Fills the designation and department lists on first load, searches employees by the trimmed text
 * boxes and the two selected values, and opens the employee detail screen when a result row raises
 * a command. The row's command argument becomes the parameter of that screen.
 */
using AI_HRnPayrollBusiness;
using System;
using System.Web.UI.WebControls;

namespace DaldaNex
{
    /// <summary>
    /// Search employees and open the detail of one
    /// </summary>
    public class DynamicControlLoading_SearchEmployee : BaseUserControl
    {
        protected TextBox txtFirstName;
        protected TextBox txtLastName;
        protected TextBox txtEmail;
        protected TextBox txtBloodGroup;
        protected TextBox txtPanNumber;
        protected DropDownList ddlDesignation;
        protected DropDownList ddlDepartMent;
        protected GridView gvSearchResult;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.IsFirstLoad)
            {
                this.ddlDesignation.DataSource = this.masterBusiness.GetDesignation(true);
                // These field names must match property names on the items GetDesignation returns,
                // or DataBind fails.
                this.ddlDesignation.DataValueField = "DesignationCode";
                this.ddlDesignation.DataTextField = "Description";
                this.ddlDesignation.DataBind();

                this.ddlDepartMent.DataSource = this.masterBusiness.GetDepartMents(true);
                // The same applies to the department items.
                this.ddlDepartMent.DataValueField = "DepartmentCode";
                this.ddlDepartMent.DataTextField = "Description";
                this.ddlDepartMent.DataBind();
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            this.gvSearchResult.DataSource = new EmployeeBusiness().GetAllEmployee(this.txtFirstName.Text.Trim(), this.txtLastName.Text.Trim(),
                this.txtEmail.Text.Trim(), this.txtBloodGroup.Text.Trim(), this.txtPanNumber.Text.Trim(),
                this.ddlDesignation.SelectedValue, this.ddlDepartMent.SelectedValue, 1, int.MaxValue);
            this.gvSearchResult.DataBind();
        }

        protected void gvSearchResult_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            HMISBasePageInstance.LastLoadedControl = "DynamicControlLoading/EmployeeDetail.ascx";
            // Any row command opens the detail screen, whatever its CommandName. A null argument
            // becomes an empty string, because Convert.ToString returns empty for null.
            HMISBasePageInstance.LoadUserControl(Convert.ToString(e.CommandArgument));
        }
    }
}
