/*
 * Employee creation form. LoadData fills the role, branch, department, manager, designation and
 * grade lists on the first request. btnCreateuser_Click turns the entries into a membership
 * lookup, an employee save and role assignments. The roles that can be granted depend on the
 * signed-in user's role. A user with a session BranchCode is fixed to that branch, which is shown
 * as a label. A user without one picks a branch, and ddlBranch_SelectedIndexChanged reloads the
 * department and manager lists for it. Results appear by adding the base class's success or error
 * panel to plHolderMessage for that response.
 */
using System;

namespace DaldaNex
{
    public class DynamicControlLoading_AddUser : BaseUserControl
    {
        protected System.Web.UI.WebControls.TextBox txtUserName;
        protected System.Web.UI.WebControls.TextBox txtSalary;
        protected System.Web.UI.WebControls.TextBox txtNickName;
        protected System.Web.UI.WebControls.TextBox txtLastName;
        protected System.Web.UI.WebControls.TextBox txtIntial;
        protected System.Web.UI.WebControls.TextBox txtFirtName;
        protected System.Web.UI.WebControls.TextBox txtEmployeeCode;
        protected System.Web.UI.WebControls.RadioButton rdBtnMale;
        protected System.Web.UI.WebControls.RadioButton rdBtnFeMale;
        protected System.Web.UI.WebControls.PlaceHolder plHolderMessage;
        protected System.Web.UI.WebControls.TextBox Password;
        protected System.Web.UI.WebControls.ListBox listEmployeeRole;
        protected System.Web.UI.WebControls.Label lblBranch;
        protected System.Web.UI.WebControls.TextBox Email;
        protected System.Web.UI.WebControls.DropDownList ddlManager;
        protected System.Web.UI.WebControls.DropDownList ddlGrade;
        protected System.Web.UI.WebControls.DropDownList ddlDesignation;
        protected System.Web.UI.WebControls.DropDownList ddlDepartMent;
        protected System.Web.UI.WebControls.DropDownList ddlBranch;
        protected void Page_Load(object sender, EventArgs e)
        {
            // The lists are filled once; on postbacks their items and selections come back from
            // view state.
            if (this.IsFirstLoad)
                this.LoadData();
        }

        private void LoadData()
        {
            this.listEmployeeRole.DataValueField = "RoleName";
            this.listEmployeeRole.DataTextField = this.listEmployeeRole.DataValueField = "RoleName";

            // Admin and SuperAdmin may grant Admin, Manager and Employee, and Manager may grant
            // Manager and Employee. Any other role gets an empty list, so no roles can be
            // assigned.
            if (this.Page.User.IsInRole("Admin") || this.Page.User.IsInRole("SuperAdmin"))
            {
                this.listEmployeeRole.Items.Add(new System.Web.UI.WebControls.ListItem("Admin", "Admin"));
                this.listEmployeeRole.Items.Add(new System.Web.UI.WebControls.ListItem("Manager", "Manager"));
                this.listEmployeeRole.Items.Add(new System.Web.UI.WebControls.ListItem("Employee", "Employee"));
            }
            else if (this.Page.User.IsInRole("Manager"))
            {
                this.listEmployeeRole.Items.Add(new System.Web.UI.WebControls.ListItem("Manager", "Manager"));
                this.listEmployeeRole.Items.Add(new System.Web.UI.WebControls.ListItem("Employee", "Employee"));
            }

            this.listEmployeeRole.DataBind();

            // LoadDepartment ddlBranch
            if (string.IsNullOrEmpty(this.BranchCode))
            {
                // With no session branch, the user chooses from all branches. The department and
                // manager lists follow whichever branch is selected after binding.
                this.ddlBranch.DataSource = this.masterBusiness.GetBranches(true);
                this.ddlBranch.DataValueField = "BranchCode";
                this.ddlBranch.DataTextField = "Description";
                this.ddlBranch.DataBind();

                // After binding, SelectedIndex is -1 only when no branches came back. Otherwise
                // the first branch drives the initial department and manager lists.
                if (this.ddlBranch.SelectedIndex != -1)
                {
                    this.ddlDepartMent.DataSource = this.relationshipMaster.GetBranchDepartments(this.ddlBranch.SelectedValue);
                    this.ddlDepartMent.DataValueField = "DepartmentCode";
                    this.ddlDepartMent.DataTextField = "Description";
                    this.ddlDepartMent.DataBind();

                    // Managers use EmployeeId as both text and value, so the value later saved as
                    // ManagerId is that id.
                    this.ddlManager.DataSource = new AI_HRnPayrollBusiness.EmployeeBusiness().GetAllManagers(this.ddlBranch.SelectedValue);
                    this.ddlManager.DataValueField = "EmployeeId";
                    this.ddlManager.DataTextField = "EmployeeId";
                    this.ddlManager.DataBind();
                }
            }
            else
            {
                // The branch is fixed by the session, so the dropdown is hidden and the branch
                // description is shown instead.
                this.lblBranch.Text = this.BranchDescription;
                this.ddlBranch.Visible = false;

                this.ddlDepartMent.DataSource = this.relationshipMaster.GetBranchDepartments(this.BranchCode);
                this.ddlDepartMent.DataValueField = "DepartmentCode";
                this.ddlDepartMent.DataTextField = "Description";
                this.ddlDepartMent.DataBind();

                this.ddlManager.DataSource = new AI_HRnPayrollBusiness.EmployeeBusiness().GetAllManagers(this.BranchCode);
                this.ddlManager.DataValueField = "EmployeeId";
                this.ddlManager.DataTextField = "EmployeeId";
                this.ddlManager.DataBind();
            }

            // Designation
            this.ddlDesignation.DataSource = this.masterBusiness.GetDesignation(true);
            this.ddlDesignation.DataValueField = "DesignationCode";
            this.ddlDesignation.DataTextField = "Description";
            this.ddlDesignation.DataBind();

            // Grade
            this.ddlGrade.DataSource = this.masterBusiness.GetGrades(true);
            this.ddlGrade.DataValueField = "GradeCode";
            this.ddlGrade.DataTextField = "Description";
            this.ddlGrade.DataBind();
        }

        protected void btnCreateuser_Click(object sender, EventArgs e)
        {
            // False when any validator on the page failed; nothing is saved in that case.
            if (this.Page.IsValid)
            {
                System.Web.Security.MembershipUser userDetail = null;

                try
                {
                    // Passing false looks the user up without marking them online. A non-null
                    // result means the name is taken, which the else branch below reports.
                    userDetail = System.Web.Security.Membership.GetUser(this.txtUserName.Text.Trim(), false);
                }
                catch (System.Web.Security.MembershipCreateUserException exp)
                {
                    exp.Data.Clear();
                    this.ltrError.Text = "User name already present";
                    this.plHolderMessage.Controls.Add(this.pnlError);
                }

                if (userDetail == null)
                {
                    try
                    {
                        var employeeBusiness = new AI_HRnPayrollBusiness.EmployeeBusiness();

                        // Common Details
                        var userInfo = new AI_HrnPayrollModel.EmployeeInfo();

                        // The trimmed user name serves as both EmployeeId and Name. The same value
                        // is used as the membership user name for the role calls below.
                        userInfo.EmployeeId = this.txtUserName.Text.Trim();
                        userInfo.EmployeeCode = this.txtEmployeeCode.Text.Trim();
                        userInfo.WEmail = this.Email.Text;
                        // The record stores the result of GetMD5Hash rather than the entered text.
                        userInfo.Password = AI_HrnPayrollModel.CommonUtilities.Utilities.GetMD5Hash(this.Password.Text);

                        userInfo.Name = this.txtUserName.Text.Trim();
                        userInfo.Initial = this.txtIntial.Text.Trim();
                        userInfo.FName = this.txtFirtName.Text.Trim();
                        userInfo.LName = this.txtLastName.Text.Trim();

                        // The joining and last-modified dates share one timestamp.
                        userInfo.JoiningDate = userInfo.LastModifiedDate = System.DateTime.Now;

                        userInfo.ObsInd = "N";
                        userInfo.NickName = this.txtNickName.Text.Trim();

                        // A session branch takes precedence. Otherwise the dropdown counts only
                        // when an entry after the first is selected, so index 0 leaves BranchCode
                        // unset. The same SelectedIndex > 0 rule applies to the manager,
                        // department, designation and grade lists below.
                        if (!string.IsNullOrEmpty(this.BranchCode))
                            userInfo.BranchCode = this.BranchCode;
                        else if (this.ddlBranch.SelectedIndex > 0)
                            userInfo.BranchCode = this.ddlBranch.SelectedValue;

                        // If neither button is checked, Gender stays unset.
                        if (this.rdBtnMale.Checked)
                            userInfo.Gender = "M";
                        else if (this.rdBtnFeMale.Checked)
                            userInfo.Gender = "F";

                        if (this.ddlManager.SelectedIndex > 0)
                            userInfo.ManagerId = this.ddlManager.SelectedValue;

                        // Employee Detail
                        var employeeDetail = new AI_HrnPayrollModel.EmployeeDetail();

                        employeeDetail.EmployeeId = this.txtUserName.Text.Trim();

                        if (this.ddlDepartMent.SelectedIndex > 0)
                            employeeDetail.DepartmentCode = this.ddlDepartMent.SelectedValue;
                        if (this.ddlDesignation.SelectedIndex > 0)
                            employeeDetail.DesignationCode = this.ddlDesignation.SelectedValue;
                        if (this.ddlGrade.SelectedIndex > 0)
                            employeeDetail.GradeCode = this.ddlGrade.SelectedValue;

                        employeeDetail.LastModifiedBy = this.Page.User.Identity.Name;
                        employeeDetail.LastModifiedDate = System.DateTime.Now;

                        // The salary text goes through ConvertToDouble and then to decimal. What
                        // empty or non-numeric text yields depends on ConvertToDouble.
                        employeeDetail.Salary = Convert.ToDecimal(AI_HrnPayrollModel.CommonUtilities.Extensions.ConvertToDouble(this.txtSalary.Text));
                        employeeDetail.ObsInd = "N";

                        // Saves the employee record and its detail in one call. An exception here
                        // skips role assignment and shows the error panel.
                        employeeBusiness.AddOrUpdateFullUser(userInfo, employeeDetail);

                        // Add Role to user
                        if (this.listEmployeeRole != null && this.listEmployeeRole.SelectedIndex != -1)
                        {
                            // Each selected role gets its own AddUserToRoles call. A failure
                            // partway leaves the earlier roles assigned and jumps to the catch
                            // below.
                            foreach (System.Web.UI.WebControls.ListItem item in this.listEmployeeRole.Items)
                                if (item.Selected)
                                    System.Web.Security.Roles.AddUserToRoles(this.txtUserName.Text.Trim(), new string[] { item.Value });
                        }

                        this.ltrSuccess.Text = "User account was created sucessfully";
                        this.plHolderMessage.Controls.Add(this.pnlSuccess);
                    }
                    catch (System.Exception exp)
                    {
                        // Shows the inner exception's message when there is one, otherwise the
                        // outer message.
                        if (exp.InnerException != null)
                            this.ltrError.Text = exp.InnerException.Message;
                        else
                            this.ltrError.Text = exp.Message;

                        this.plHolderMessage.Controls.Add(this.pnlError);
                    }
                }
                else
                {
                    this.ltrError.Text = "User name already present";
                    this.plHolderMessage.Controls.Add(this.pnlError);
                }
            }
        }

        protected void ddlBranch_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears each list and adds a "[Select]" entry with an empty value before binding.
            // Whether that entry survives DataBind depends on the list's AppendDataBoundItems
            // setting. If it stays at index 0, the SelectedIndex > 0 checks on save treat it as no
            // choice.
            this.ddlDepartMent.Items.Clear();
            this.ddlDepartMent.Items.Add(new System.Web.UI.WebControls.ListItem("[Select]", string.Empty));

            this.ddlDepartMent.DataSource = this.relationshipMaster.GetBranchDepartments(this.ddlBranch.SelectedValue);
            this.ddlDepartMent.DataValueField = "DepartmentCode";
            this.ddlDepartMent.DataTextField = "Description";
            this.ddlDepartMent.DataBind();

            this.ddlManager.Items.Clear();
            this.ddlManager.Items.Add(new System.Web.UI.WebControls.ListItem("[Select]", string.Empty));

            this.ddlManager.DataSource = new AI_HRnPayrollBusiness.EmployeeBusiness().GetAllManagers(this.ddlBranch.SelectedValue);
            this.ddlManager.DataValueField = "EmployeeId";
            this.ddlManager.DataTextField = "EmployeeId";
            this.ddlManager.DataBind();
        }
    }
}
