/*
 * Edits one employee, whose identifier Param is read and written through the host page
 * HMISBasePageInstance. On first load, LoadData fills the lookup lists (branch, department,
 * manager, designation, grade, roles) and the form fields from the stored employee and detail
 * records. Users in neither Admin nor SuperAdmin get a disabled panel and no save or delete
 * buttons. btnCreateuser_Click builds EmployeeInfo and EmployeeDetail from the form, saves both
 * with AddOrUpdateFullUser, then brings ASP.NET role membership in line with the role list and
 * shows a success or error panel. A branch change reloads departments and managers. Delete removes
 * the user and switches the host page to the employee search control.
 */
using AI_HRnPayrollBusiness;
using AI_HrnPayrollModel;
using AI_HrnPayrollModel.CommonUtilities;
using System;
using System.Collections.Generic;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DaldaNex
{
    /// <summary>
    /// Employee Detail
    /// </summary>
    public class DynamicControlLoading_EmployeeDetail : BaseUserControl, ICustomParams
    {
        #region attributes

        /// <summary>
        /// view state param
        /// </summary>
        private const string viewStateParam = "viewStateParam";

        #endregion attributes

        #region controls

        protected Panel pnlEmployeeDetails;
        protected Button btnCreateuser;
        protected Button btnDelete;
        protected ListBox listEmployeeRole;
        protected DropDownList ddlBranch;
        protected DropDownList ddlDepartMent;
        protected DropDownList ddlManager;
        protected Label lblBranch;
        protected DropDownList ddlDesignation;
        protected DropDownList ddlGrade;
        protected RadioButton rdBtnMale;
        protected RadioButton rdBtnFeMale;
        protected TextBox Email;
        protected TextBox txtFirtName;
        protected TextBox txtLastName;
        protected TextBox txtUserName;
        protected TextBox txtIntial;
        protected TextBox txtNickName;
        protected TextBox txtBankAccountNo;
        protected TextBox txtBankName;
        protected TextBox txtEmployeeCode;
        protected TextBox txtAddress;
        protected TextBox txtBloodGroup;
        protected TextBox txtFatherName;
        protected TextBox txtMobileNumber;
        protected TextBox txtPEMail;
        protected TextBox txtSalary;
        protected PlaceHolder plHolderMessage;

        #endregion controls

        #region Events

        /// <summary>
        /// Handles the Load event of the Page control.
        /// When page Is first load, data are bind to dropdownlist
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event args</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsFirstLoad)
            {
                this.LoadData();

                // Only users outside both SuperAdmin and Admin get the read-only view; a
                // Manager-only user can see the form but cannot save or delete.
                if (this.Page.User.IsInRole("SuperAdmin") == false && this.Page.User.IsInRole("Admin") == false)
                {
                    this.pnlEmployeeDetails.Enabled = false;
                    this.btnCreateuser.Visible = this.btnDelete.Visible = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the employee id.
        /// store the Employee Unique Id, while loading this page
        /// </summary>
        public string Param
        {
            get
            {
                // The value is not held by this control; it is passed through to the host page.
                return HMISBasePageInstance.Param;
            }
            set
            {
                HMISBasePageInstance.Param = value;
            }
        }

        /// <summary>
        /// Handles the Click event of the btnCreateuser control.
        /// assign employees assigned role
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event args</param>
        protected void btnCreateuser_Click(object sender, EventArgs e)
        {
            // When validators fail, nothing is saved and no message is added.
            if (!Page.IsValid)
            {
                return;
            }
            else
            {
                try
                {
                    // update employee information
                    EmployeeBusiness eb = new EmployeeBusiness();
                    EmployeeInfo empInfo = new EmployeeInfo();

                    empInfo.EmployeeId = this.Param;
                    empInfo.WEmail = this.Email.Text;
                    empInfo.Name = txtUserName.Text.Trim();
                    empInfo.Initial = txtIntial.Text.Trim();
                    empInfo.FName = txtFirtName.Text.Trim();
                    empInfo.LName = txtLastName.Text.Trim();
                    // Both dates are set to the current time on every save.
                    empInfo.JoiningDate = empInfo.LastModifiedDate = DateTime.Now;
                    empInfo.ObsInd = "N";
                    empInfo.NickName = txtNickName.Text.Trim();

                    // The branch is chosen in this order: the control's own BranchCode, then a
                    // ddlBranch choice past index 0, then the stored employee's branch. Index 0
                    // counts as no choice.
                    if (!string.IsNullOrEmpty(this.BranchCode))
                        empInfo.BranchCode = this.BranchCode;
                    else if (this.ddlBranch.SelectedIndex > 0)
                        empInfo.BranchCode = ddlBranch.SelectedValue;
                    else
                        empInfo.BranchCode = eb.GetUserObjByUserName(this.Param).BranchCode;

                    // If neither radio button is checked, Gender is left unset.
                    if (rdBtnMale.Checked)
                        empInfo.Gender = "M";
                    else if (rdBtnFeMale.Checked)
                        empInfo.Gender = "F";

                    // As with the branch, index 0 in these lists counts as no choice and leaves
                    // the field unset.
                    if (ddlManager.SelectedIndex > 0)
                        empInfo.ManagerId = ddlManager.SelectedValue;

                    empInfo.BankAccountNo = txtBankAccountNo.Text;
                    empInfo.BankName = txtBankName.Text;
                    empInfo.EmployeeCode = txtEmployeeCode.Text;

                    EmployeeDetail empDetail = new EmployeeDetail();

                    empDetail.EmployeeId = this.Param;

                    if (ddlDepartMent.SelectedIndex > 0)
                        empDetail.DepartmentCode = ddlDepartMent.SelectedValue;

                    if (ddlDesignation.SelectedIndex > 0)
                        empDetail.DesignationCode = ddlDesignation.SelectedValue;

                    if (ddlGrade.SelectedIndex > 0)
                        empDetail.GradeCode = ddlGrade.SelectedValue;

                    empDetail.LastModifiedBy = this.Page.User.Identity.Name;
                    empDetail.LastModifiedDate = DateTime.Now;

                    // The salary text goes through the ConvertToDouble extension and is then
                    // turned into a decimal.
                    empDetail.Salary = Convert.ToDecimal(txtSalary.Text.ConvertToDouble());
                    empDetail.Address1 = txtAddress.Text;
                    empDetail.BloodGroup = txtBloodGroup.Text;
                    empDetail.FatherName = txtFatherName.Text;
                    empDetail.MNumber = txtMobileNumber.Text.ConvertToLong();
                    empDetail.PEmail = txtPEMail.Text;
                    empDetail.ObsInd = "N";

                    // PanNo and PinCode are not on this form, so they are copied from the stored
                    // detail to keep them. When no stored detail exists, the fallback is empDetail
                    // itself and both keep their defaults.
                    EmployeeDetail storedDetail = eb.GetEmployeeDetailObjByUserName(this.Param) ?? empDetail;
                    empDetail.PanNo = storedDetail.PanNo;
                    empDetail.PinCode = storedDetail.PinCode;

                    eb.AddOrUpdateFullUser(empInfo, empDetail);

                    // Role sync runs only when at least one role is selected, so clearing every
                    // selection leaves memberships untouched. For each listed role, the user is
                    // added if the role is selected and missing, and removed if it is unselected
                    // and present. Roles not in the list are never touched. Membership is keyed by
                    // the username text box, not by Param.
                    if (this.listEmployeeRole != null && this.listEmployeeRole.SelectedIndex != -1)
                    {
                        foreach (ListItem item in this.listEmployeeRole.Items)
                            if (item.Selected && !System.Web.Security.Roles.IsUserInRole(this.txtUserName.Text.Trim(), item.Value))
                                System.Web.Security.Roles.AddUserToRoles(this.txtUserName.Text.Trim(), new string[]{ item.Value });
                            else if (!item.Selected && System.Web.Security.Roles.IsUserInRole(this.txtUserName.Text.Trim(), item.Value))
                                System.Web.Security.Roles.RemoveUserFromRoles(this.txtUserName.Text.Trim(), new string[]{ item.Value });
                    }

                    this.ltrSuccess.Text = "User account was updated sucessfully";
                    this.plHolderMessage.Controls.Add(pnlSuccess);
                }
                catch (Exception ex)
                {
                    // The inner exception's message is shown in preference to the outer one.
                    if (ex.InnerException != null)
                        this.ltrError.Text = ex.InnerException.Message;
                    else
                        this.ltrError.Text = ex.Message;
                    
                    this.plHolderMessage.Controls.Add(pnlError);
                }
            }
        }

        #endregion Events

        #region private methods

        /// <summary>
        /// Loads the data.
        /// When load, get employee details and fill the form controls
        /// </summary>
        private void LoadData()
        {
            // If no employee is found, the lists stay unbound and the form stays empty.
            EmployeeInfo employee = new EmployeeBusiness().GetUserObjByUserName(this.Param);

            string branchCode = string.Empty;

            if (employee != null)
            {
                branchCode = employee.BranchCode;
                this.listEmployeeRole.DataValueField = "RoleName";
                this.listEmployeeRole.DataTextField = this.listEmployeeRole.DataValueField = "RoleName";

                // The offered roles depend on the viewer: Admin or SuperAdmin see three, Manager
                // sees two, anyone else sees none.
                if (this.Page.User.IsInRole("Admin") || this.Page.User.IsInRole("SuperAdmin"))
                {
                    listEmployeeRole.Items.Add(new ListItem("Admin", "Admin"));
                    listEmployeeRole.Items.Add(new ListItem("Manager", "Manager"));
                    listEmployeeRole.Items.Add(new ListItem("Employee", "Employee"));
                }
                else if (this.Page.User.IsInRole("Manager"))
                {
                    listEmployeeRole.Items.Add(new ListItem("Manager", "Manager"));
                    listEmployeeRole.Items.Add(new ListItem("Employee", "Employee"));
                }

                this.listEmployeeRole.DataBind();

                // An empty Name skips the role lookup. Stored roles that appear in the list are
                // preselected; others are ignored.
                string[] rol = string.IsNullOrEmpty(employee.Name) ? null : System.Web.Security.Roles.GetRolesForUser(employee.Name);

                if (rol != null && rol.Length > 0)
                {
                    foreach (string r in rol)
                    {
                        ListItem li = listEmployeeRole.Items.FindByValue(r);
                        if (li != null)
                            li.Selected = true;
                    }
                }

                // The branch drop-down is used only when the employee has no stored branch.
                // Otherwise a label shows the branch description, and departments and managers
                // come from the stored branch.
                if (string.IsNullOrEmpty(branchCode))
                {
                    ddlBranch.DataSource = this.masterBusiness.GetBranches(true);

                    ddlBranch.DataValueField = "BranchCode";
                    ddlBranch.DataTextField = "Description";

                    ddlBranch.DataBind();

                    // get departments for branch 
                    if (ddlBranch.SelectedIndex != -1)
                    {
                        ddlDepartMent.DataSource = this.relationshipMaster.GetBranchDepartments(ddlBranch.SelectedValue);

                        ddlDepartMent.DataValueField = "DepartmentCode";
                        ddlDepartMent.DataTextField = "Description";

                        ddlDepartMent.DataBind();

                        ddlManager.DataSource = new EmployeeBusiness().GetAllManagers(ddlBranch.SelectedValue);
                        ddlManager.DataValueField = "EmployeeId";
                        ddlManager.DataTextField = "EmployeeId";
                        ddlManager.DataBind();
                    }
                }
                else
                {
                    

                    this.lblBranch.Text = this.masterBusiness.GetBranches(false).Find(A => A.BranchCode == branchCode).Description;

                    ddlBranch.Visible = false;
                    
                    ddlDepartMent.DataSource = this.relationshipMaster.GetBranchDepartments(branchCode);
                    ddlDepartMent.DataValueField = "DepartmentCode";
                    ddlDepartMent.DataTextField = "Description";
                    ddlDepartMent.DataBind();

                    ddlManager.DataSource = new EmployeeBusiness().GetAllManagers(branchCode);
                    ddlManager.DataValueField = "EmployeeId";
                    ddlManager.DataTextField = "EmployeeId";
                    ddlManager.DataBind();
                }

                this.ddlDesignation.DataSource = this.masterBusiness.GetDesignation(true);
                this.ddlDesignation.DataValueField = "DesignationCode";
                this.ddlDesignation.DataTextField = "Description";
                this.ddlDesignation.DataBind();

                this.ddlGrade.DataSource = this.masterBusiness.GetGrades(true);
                this.ddlGrade.DataValueField = "GradeCode";
                this.ddlGrade.DataTextField = "Description";
                this.ddlGrade.DataBind();

                if (employee.Gender == "M")
                    this.rdBtnMale.Checked = true;
                else if (employee.Gender == "F")
                    this.rdBtnFeMale.Checked = true;

                this.Email.Text = employee.WEmail;
                this.txtFirtName.Text = employee.FName;
                this.txtLastName.Text = employee.LName;
                this.txtUserName.Text = employee.Name;
                this.txtIntial.Text = employee.Initial;
                this.txtNickName.Text = employee.NickName;
                this.txtBankAccountNo.Text = employee.BankAccountNo;
                this.txtBankName.Text = employee.BankName;
                this.txtEmployeeCode.Text = employee.EmployeeCode;


                // When the stored manager is not in the list, FindByValue returns null and IndexOf
                // gives -1, so no item is matched. The department, designation and grade lines
                // below follow the same pattern.
                ddlManager.SelectedIndex = ddlManager.Items.IndexOf(ddlManager.Items.FindByValue(employee.ManagerId));

                EmployeeDetail empDetail = new EmployeeBusiness().GetEmployeeDetailObjByUserName(this.Param);

                if (empDetail != null)
                {
                    ddlDepartMent.SelectedIndex = ddlDepartMent.Items.IndexOf(ddlDepartMent.Items.FindByValue(empDetail.DepartmentCode));
                    ddlDesignation.SelectedIndex = ddlDesignation.Items.IndexOf(ddlDesignation.Items.FindByValue(empDetail.DesignationCode));
                    ddlGrade.SelectedIndex = ddlGrade.Items.IndexOf(ddlGrade.Items.FindByValue(empDetail.GradeCode));

                    txtAddress.Text = empDetail.Address1;
                    txtBloodGroup.Text = empDetail.BloodGroup;
                    txtFatherName.Text = empDetail.FatherName;
                    // A missing mobile number or salary is shown as "0" because of
                    // GetValueOrDefault.
                    txtMobileNumber.Text = empDetail.MNumber.GetValueOrDefault().ToString();
                    txtPEMail.Text = empDetail.PEmail;
                    // The salary round-trips through a string and the ConvertToDecimal extension
                    // before it is displayed.
                    txtSalary.Text = Convert.ToString(empDetail.Salary.GetValueOrDefault().ToString().ConvertToDecimal());
                }
            }
        }

        #endregion private methods

        /// <summary>
        /// Handles the SelectedIndexChanged event of the ddlBranch control.
        /// Get departments for selected branch.
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event args</param>
        protected void ddlBranch_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The lists are cleared first so that entries from the previous branch do not remain.
            // A placeholder with an empty value is inserted; whether it survives DataBind depends
            // on the list's AppendDataBoundItems setting.
            ddlDepartMent.Items.Clear();

            ddlDepartMent.Items.Add(new ListItem("[Select]", string.Empty));

            ddlDepartMent.DataSource = this.relationshipMaster.GetBranchDepartments(ddlBranch.SelectedValue);

            ddlDepartMent.DataValueField = "DepartmentCode";
            ddlDepartMent.DataTextField = "Description";

            ddlDepartMent.DataBind();

            #region [Manager get List]
            ddlManager.Items.Clear();
            ddlManager.Items.Add(new ListItem("[Select]", string.Empty));
            ddlManager.DataSource = new EmployeeBusiness().GetAllManagers(ddlBranch.SelectedValue);
            ddlManager.DataValueField = "EmployeeId";
            ddlManager.DataTextField = "EmployeeId";
            ddlManager.DataBind();
            #endregion



        }

        /// <summary>
        /// Handles the Click event of the btnDelete control.
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event args</param>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // The user is deleted by Param and the current user's name, after which the host page
            // loads the search control instead of this form.
            new EmployeeBusiness().DeleteUser(this.Param, this.Page.User.Identity.Name);

            HMISBasePageInstance.LastLoadedControl = "DynamicControlLoading/SearchEmployee.ascx";
            HMISBasePageInstance.LoadUserControl();
        }

        public DynamicControlLoading_EmployeeDetail()
        {
        }
    }
}
