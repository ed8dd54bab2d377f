/*
 * Department maintenance grid that shows branch-department links and keeps two stores in step: the
 * department master through masterBusiness and the branch link through relationshipMaster. A user
 * tied to a branch sees only that branch's links, while a user with an empty BranchCode sees all
 * of them. Updates and footer adds write the department first and then the link, stamped with the
 * signed-in user name. Deletes remove the link first, and remove the department only when no link
 * to it remains. RowDataBound fills the footer's branch list, which the add command reads.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using AI_HrnPayrollModel;
using AI_HRnPayrollBusiness;

namespace DaldaNex
{
    public class DynamicControlLoading_AddDepartment : BaseUserControl
    {
        private const string grdColumnBranchCode = "BranchCode";
        private const string grdColumnDepartmentCode = "DepartmentCode";
        protected GridView gvDetails;
        public DynamicControlLoading_AddDepartment()
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.IsFirstLoad)
                this.BindDepartMentDetails();
        }
        protected void BindDepartMentDetails()
        {
            List<RMBranchDepartmentDTO> brDepartment = null;

            // An empty code means no branch restriction. Otherwise the full list is fetched and
            // filtered in memory to rows whose BranchCode equals the user's.
            if (string.IsNullOrEmpty(this.BranchCode))
                brDepartment = this.relationshipMaster.GetBranchDepartments();
            else
                brDepartment = this.relationshipMaster.GetBranchDepartments().FindAll(A => A.BranchCode == this.BranchCode);

            if (brDepartment != null && brDepartment.Count > 0)
            {
                this.gvDetails.DataSource = brDepartment;
            }
            else
            {
                // A single blank row keeps the grid visible when nothing matches, and with it the
                // footer add row.
                brDepartment = new List<RMBranchDepartmentDTO>();
                brDepartment.Add(new RMBranchDepartmentDTO());
                this.gvDetails.DataSource = brDepartment;
            }

            this.gvDetails.DataBind();
        }

        protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
        {
            this.gvDetails.EditIndex = e.NewEditIndex;
            this.BindDepartMentDetails();
        }

        protected void gvDetails_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            TextBox txtDescription = (TextBox)this.gvDetails.Rows[e.RowIndex].FindControl("txtDescription");

            // Only the description comes from the edit row. Both codes come from the row's data
            // keys, so they cannot be changed here.
            this.masterBusiness.AddOrUpdateDepartment(
           Convert.ToString(this.gvDetails.DataKeys[e.RowIndex].Values[grdColumnDepartmentCode]),
           txtDescription.Text);

            this.relationshipMaster.AddOrUpdateBranchDepartment(
                Convert.ToString(this.gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]),
                Convert.ToString(this.gvDetails.DataKeys[e.RowIndex].Values[grdColumnDepartmentCode]),
                this.Page.User.Identity.Name);

            this.gvDetails.EditIndex = -1;
            this.BindDepartMentDetails();
        }

        protected void gvDetails_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            this.gvDetails.EditIndex = -1;
            this.BindDepartMentDetails();
        }

        protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            this.relationshipMaster.DeleteBranchDepartment(
                Convert.ToString(this.gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]),
                Convert.ToString(this.gvDetails.DataKeys[e.RowIndex].Values[grdColumnDepartmentCode]),
                this.Page.User.Identity.Name);

            // Runs after the link delete so the removed link is not counted. Example: department D
            // is linked to branches B1 and B2. Deleting the B1 row leaves the B2 link, so D is
            // kept. Deleting B2 afterwards leaves no link, so D itself is deleted.
            if (!this.relationshipMaster.GetBranchDepartments().Exists(A => A.DepartmentCode == Convert.ToString(this.gvDetails.DataKeys[e.RowIndex].Values[grdColumnDepartmentCode])))
                this.masterBusiness.DeleteDepartment(
              Convert.ToString(this.gvDetails.DataKeys[e.RowIndex].Values[grdColumnDepartmentCode]));

            this.BindDepartMentDetails();
        }

        protected void gvDetails_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("AddNew"))
            {
                TextBox txtftrDepartmentCode = (TextBox)this.gvDetails.FooterRow.FindControl("txtftrDepartment");
                TextBox txtftrDesc = (TextBox)this.gvDetails.FooterRow.FindControl("txtftrDescription");
                DropDownList ddlBranchCode = this.gvDetails.FooterRow.FindControl("ddlBranchCode") as DropDownList;

                // The department is saved even when no branch is linked. A DropDownList reports
                // SelectedIndex -1 only when it has no items, so a populated list always links to
                // its selected branch.
                this.masterBusiness.AddOrUpdateDepartment(txtftrDepartmentCode.Text, txtftrDesc.Text);

                if (ddlBranchCode.SelectedIndex != -1)
                    this.relationshipMaster.AddOrUpdateBranchDepartment(ddlBranchCode.SelectedValue, txtftrDepartmentCode.Text, this.Page.User.Identity.Name);

                this.BindDepartMentDetails();
            }
        }

        protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                // Only the footer row holds the branch dropdown; other row types are left alone.
                DropDownList branchCodeDropdown = e.Row.FindControl("ddlBranchCode") as DropDownList;

                List<AI_MBranches> branchList = masterBusiness.GetBranches(true);

                if (branchList != null)
                {
                    branchCodeDropdown.DataSource = branchList;
                    branchCodeDropdown.DataTextField = "Description";
                    branchCodeDropdown.DataValueField = grdColumnBranchCode;
                    branchCodeDropdown.DataBind();

                    // For Admin users, the user's own branch is preselected and the list is
                    // disabled. When no item has that value, FindByValue returns null and the list
                    // stays editable.
                    if (this.Page.User.IsInRole("Admin"))
                    {
                        var item = branchCodeDropdown.Items.FindByValue(this.BranchCode);

                        if (item != null)
                        {
                            branchCodeDropdown.SelectedIndex = branchCodeDropdown.Items.IndexOf(item);
                            branchCodeDropdown.Enabled = false;
                        }
                    }
                }
            }
        }
    }
}
