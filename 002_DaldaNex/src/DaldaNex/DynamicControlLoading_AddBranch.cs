/*
 * Branch maintenance grid. It lists branches from the business layer and turns the grid's edit,
 * update, cancel, delete and footer "AddNew" events into AddOrUpdateBranch and DeleteBranch calls.
 * Every handler ends by calling BindBranchDetails, because the grid does not reload its data by
 * itself after a change.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using AI_HrnPayrollModel;

namespace DaldaNex
{
    public class DynamicControlLoading_AddBranch : BaseUserControl
    {
        protected GridView gvDetails;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request binds. On postbacks the grid keeps its rows from view state
            // until a handler rebinds it.
            if (this.IsFirstLoad)
                this.BindBranchDetails();
        }

        protected void BindBranchDetails()
        {
            List<AI_MBranches> branches = this.masterBusiness.GetBranches(true);

            if (branches != null && branches.Count>0)
            {
                this.gvDetails.DataSource = branches;
            }
            else
            {
                // With no branches, one empty AI_MBranches row is bound so the grid still renders
                // its footer with the add fields. An empty GridView would not show that footer.
                branches = new List<AI_MBranches>();
                branches.Add(new AI_MBranches());
                this.gvDetails.DataSource = branches;
            }

            this.gvDetails.DataBind();
        }

        protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
        {
            this.gvDetails.EditIndex = e.NewEditIndex;
            this.BindBranchDetails();
        }

        protected void gvDetails_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // The code comes from the row's DataKeys, so BranchCode must be one of the grid's data
            // key names. Only the description is taken from the edit row.
            string branchCode = this.gvDetails.DataKeys[e.RowIndex].Values["BranchCode"].ToString();
            TextBox txtDescription = (TextBox)this.gvDetails.Rows[e.RowIndex].FindControl("txtDescription");

            this.masterBusiness.AddOrUpdateBranch(branchCode, txtDescription.Text);

            // Setting -1 leaves edit mode before the grid is rebound.
            this.gvDetails.EditIndex = -1;

            this.BindBranchDetails();
        }

        protected void gvDetails_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            this.gvDetails.EditIndex = -1;
            this.BindBranchDetails();
        }

        protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            string branchCode = this.gvDetails.DataKeys[e.RowIndex].Values["BranchCode"].ToString();
            this.masterBusiness.DeleteBranch(branchCode);

            this.BindBranchDetails();
        }

        protected void gvDetails_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("AddNew"))
            {
                TextBox txtftrBranchname = (TextBox)this.gvDetails.FooterRow.FindControl("txtftrBranchname");
                TextBox txtftrDescription = (TextBox)this.gvDetails.FooterRow.FindControl("txtftrDescription");

                // Footer values are trimmed, and the same upsert call serves both new and existing
                // codes.
                this.masterBusiness.AddOrUpdateBranch(txtftrBranchname.Text.Trim(), txtftrDescription.Text.Trim());
                this.BindBranchDetails();
            }
        }
    }
}
