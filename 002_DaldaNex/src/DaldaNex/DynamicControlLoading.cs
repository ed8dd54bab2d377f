/*
 * Three grid editors, each a BaseUserControl, read records through masterBusiness and
 * relationshipMaster and write user edits back through them. Every handler ends by rebinding its
 * grid from a fresh read, so the grid shows stored data after each edit, cancel, delete or add.
 * The leave and slab editors filter by this.BranchCode when it is set; grades are listed without a
 * branch filter. When nothing comes back, one blank item is bound so the footer row with the
 * AddNew inputs still renders. Edit mode lives only in gvDetails.EditIndex, which is set before a
 * rebind and reset to -1 after a save or cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using AI_HrnPayrollModel;
using AI_HrnPayrollModel.CommonUtilities;
using System.Web.UI;
using System.Web.UI.WebControls;
using AI_HRnPayrollBusiness;

namespace DaldaNex
{
    #region Leaves Definition

    /// <summary>
    /// Grid editor for leave types linked to branches. Each save writes the leave master first and
    /// then the branch link, and each delete removes them in the reverse order, the master only
    /// when no other branch links to it.
    /// </summary>
    public class DynamicControlLoading_AddLeaves : BaseUserControl
    {
        /// <summary>
        /// These are the names of the grid's data keys. grdColumnBranchCode is also the footer
        /// dropdown's value field, so branch items are read through a BranchCode property.
        /// </summary>
        private const string grdColumnLeaveCode = "LeaveCode";
        private const string grdColumnBranchCode = "BranchCode";

        /// <summary>
        /// Bound to the GridView with the same ID in the control's markup; every handler below
        /// reads rows, data keys and the footer row from it.
        /// </summary>
        protected GridView gvDetails;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The grid binds here only when IsFirstLoad is true; on later posts, each event
            // handler rebinds after making its own change.
            if (IsFirstLoad)
                BindLeaveDetails();
        }

        protected void BindLeaveDetails()
        {
            List<RMBranchLeaveDTO> _lstLeave = null;
            // An empty BranchCode lists the leave links of all branches. Otherwise the full list
            // is read and filtered in memory; for example, BranchCode B1 keeps only rows whose
            // BranchCode equals B1 exactly.
            if (string.IsNullOrEmpty(this.BranchCode))
                _lstLeave = relationshipMaster.GetBranchLeaves();
            else
                _lstLeave = relationshipMaster.GetBranchLeaves().FindAll(A => A.BranchCode == this.BranchCode);

            if (_lstLeave != null && _lstLeave.Count > 0)
            {
                gvDetails.DataSource = _lstLeave;
            }
            else
            {
                // A GridView with no rows hides its footer. One blank RMBranchLeaveDTO is
                // therefore bound to keep the footer and its AddNew inputs on screen; that row's
                // fields hold default values.
                _lstLeave = new List<RMBranchLeaveDTO>();
                _lstLeave.Add(new RMBranchLeaveDTO { });
                gvDetails.DataSource = _lstLeave;
            }

            gvDetails.DataBind();
        }

        protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex before the rebind makes the chosen row render with its edit
            // template.
            gvDetails.EditIndex = e.NewEditIndex;
            BindLeaveDetails();
        }

        protected void gvDetails_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Controls are found by ID in the edited row's template, so these IDs must match the
            // markup.
            TextBox txtDescription = (TextBox)gvDetails.Rows[e.RowIndex].FindControl("txtDescription");
            TextBox txtDays = (TextBox)gvDetails.Rows[e.RowIndex].FindControl("txtDays");

            CheckBox chkIsPaidLeave = gvDetails.Rows[e.RowIndex].FindControl("chkIsPaidLeave") as CheckBox;
            CheckBox chkSupporting = gvDetails.Rows[e.RowIndex].FindControl("chkSupporting") as CheckBox;

            // TryParse leaves iDays at 0 when the text is not a whole number, so blank, "abc" and
            // "2.5" are all saved as 0 days.
            Int32 iDays; Int32.TryParse(txtDays.Text.Trim(), out iDays);

            // Both saves use the row's stored LeaveCode key rather than an input. An edit can
            // change the description, days and flags, but not which leave or branch the row points
            // to. The master is written before the branch link.
            masterBusiness.AddOrUpdateLeaves(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnLeaveCode]), txtDescription.Text,this.Page.User.Identity.Name);
            // Checkbox states are stored as "Y" or "N", the form that RowDataBound reads back.
            relationshipMaster.AddOrUpdateBranchLeave(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]), Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnLeaveCode]), this.Page.User.Identity.Name, iDays, chkIsPaidLeave.Checked ? "Y" : "N", chkSupporting.Checked ? "Y" : "N");
            // Resetting EditIndex to -1 returns every row to its view template on the rebind.
            gvDetails.EditIndex = -1;
            BindLeaveDetails();
        }

        protected void gvDetails_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gvDetails.EditIndex = -1;
            BindLeaveDetails();
        }

        protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The branch link is removed before the leave master it points to; the master stays
            // while another branch still links to it.
            relationshipMaster.DeleteBranchLeave (Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]),Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnLeaveCode]),this.Page.User.Identity.Name);
            // The check runs on a list read after the link was deleted. Example: leave SL is
            // linked to B1 and B2. Deleting the B1 row leaves the B2 link, so SL stays; deleting
            // B2 afterwards finds no link, and SL is removed.
            if (!relationshipMaster.GetBranchLeaves().Exists(A => A.LeaveCode == Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnLeaveCode])))
                masterBusiness.DeleteLeave(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnLeaveCode]));
            BindLeaveDetails();
        }

        protected void gvDetails_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // This handler acts only on the AddNew command; other command names pass through it
            // without effect.
            if (e.CommandName.Equals("AddNew"))
            {
                // New values come from the footer row, whose control IDs must match these strings.
                TextBox txtLeaveCode = (TextBox)gvDetails.FooterRow.FindControl("txtftrLeave");
                TextBox txtDescription = (TextBox)gvDetails.FooterRow.FindControl("txtftrDescription");
                TextBox txtDays = (TextBox)gvDetails.FooterRow.FindControl("txtrfvDays");
                CheckBox chkIsPaidLeaveAdd = gvDetails.FooterRow.FindControl("chkIsPaidLeaveAdd") as CheckBox;
                CheckBox chkSupportingAdd = gvDetails.FooterRow.FindControl("chkSupportingeAdd") as CheckBox;

                Int32 iDays; Int32.TryParse(txtDays.Text.Trim(), out iDays);


                DropDownList ddlBranchCode = (gvDetails.FooterRow.FindControl("ddlBranchCode") as DropDownList);
                // The leave master is saved whether or not a branch is chosen. The grid lists only
                // branch links, so a leave saved without one does not appear in it.
                masterBusiness.AddOrUpdateLeaves(txtLeaveCode.Text, txtDescription.Text, this.Page.User.Identity.Name);

                // A DropDownList reports SelectedIndex -1 only when it has no items, as when
                // GetBranches returned null or an empty list.
                if (ddlBranchCode.SelectedIndex != -1)
                    relationshipMaster.AddOrUpdateBranchLeave(ddlBranchCode.SelectedValue, txtLeaveCode.Text, this.Page.User.Identity.Name, iDays, chkIsPaidLeaveAdd.Checked ? "Y" : "N", chkSupportingAdd.Checked ? "Y" : "N");

                BindLeaveDetails();
            }
        }

        protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // The footer dropdown is refilled from GetBranches(true) on every bind; it shows each
            // branch's Description and posts its BranchCode.
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                DropDownList ddlBranchCode = (e.Row.FindControl("ddlBranchCode") as DropDownList);
                List<AI_MBranches> _lstBranches = masterBusiness.GetBranches(true);
                if (_lstBranches != null)
                {
                    ddlBranchCode.DataSource = _lstBranches;
                    ddlBranchCode.DataTextField = "Description";
                    ddlBranchCode.DataValueField = grdColumnBranchCode;
                    ddlBranchCode.DataBind();
                    //Admin
                    if (Page.User.IsInRole("Admin"))
                    {
                        // For users in the Admin role, the dropdown is preselected to
                        // this.BranchCode and locked, but only when that code is among the items.
                        // Otherwise it stays on its first item and can be changed.
                        ListItem Item = ddlBranchCode.Items.FindByValue(this.BranchCode);
                        if (Item != null)
                        {
                            ddlBranchCode.SelectedIndex = ddlBranchCode.Items.IndexOf(Item);
                            ddlBranchCode.Enabled = false;
                        }
                    }
                }
            }
            else if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // A data row renders either its view template or its edit template, so each
                // checkbox is looked up under both IDs and whichever exists is used.
                CheckBox chkIsPaidLeave = e.Row.FindControl("chkIsPaidLeaveView") as CheckBox;
                if (chkIsPaidLeave == null)
                    chkIsPaidLeave = e.Row.FindControl("chkIsPaidLeave") as CheckBox;

                CheckBox chkSupporting = e.Row.FindControl("chkSupporting") as CheckBox;
                if (chkSupporting == null)
                    chkSupporting = e.Row.FindControl("chkSupportingView") as CheckBox;

                // DataItem is available while the row is being bound, so the flags are applied
                // here from the bound DTO.
                RMBranchLeaveDTO currentRow = e.Row.DataItem as RMBranchLeaveDTO;
                if (currentRow != null)
                {
                    // Only the exact string "Y" checks the box. Null, empty, "N" or a lowercase
                    // "y" leave it unchecked, as on the blank placeholder row.
                    if (!string.IsNullOrEmpty(currentRow.isPaidLeave) && currentRow.isPaidLeave == "Y")
                        chkIsPaidLeave.Checked = true;
                    else
                        chkIsPaidLeave.Checked = false;

                    if (!string.IsNullOrEmpty(currentRow.SupportingDocRequired) && currentRow.SupportingDocRequired == "Y")
                        chkSupporting.Checked = true;
                    else
                        chkSupporting.Checked = false;
                }
            }
        }
    }

    #endregion

    #region Grades

    /// <summary>
    /// Grid editor for grades, which have no branch link. Adds and edits both go through
    /// AddOrUpdateGrade, and a delete removes the grade directly.
    /// </summary>
    public class DynamicControlLoading_AddGrades : BaseUserControl
    {
        private const string grdColumnGradeCode = "GradeCode";

        protected GridView gvDetails;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsFirstLoad)
                BindGradeDetails();
        }

        protected void BindGradeDetails()
        {
            List<AI_MGrades> _lstGrade = masterBusiness.GetGrades(true);
            // Grades are listed without any BranchCode filter. A null or empty result is replaced
            // by one blank AI_MGrades so the footer stays visible.
            if (_lstGrade == null || _lstGrade.Count == 0)
            {
                _lstGrade = new List<AI_MGrades>();
                _lstGrade.Add(new AI_MGrades { });
            }

            gvDetails.DataSource = _lstGrade;
            gvDetails.DataBind();
        }

        protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
        {
            gvDetails.EditIndex = e.NewEditIndex;
            BindGradeDetails();
        }

        protected void gvDetails_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            TextBox txtDescription = (TextBox)gvDetails.Rows[e.RowIndex].FindControl("txtDescription");
            // The grade code comes from the row's data key, so only the description can change.
            // Unlike on the add path, the description is saved untrimmed here.
            masterBusiness.AddOrUpdateGrade(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnGradeCode]), txtDescription.Text);
            gvDetails.EditIndex = -1;
            BindGradeDetails();
        }

        protected void gvDetails_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gvDetails.EditIndex = -1;
            BindGradeDetails();
        }

        protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            masterBusiness.DeleteGrade(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnGradeCode]));
            BindGradeDetails();
        }

        protected void gvDetails_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("AddNew"))
            {
                TextBox txtGradeCode = (TextBox)gvDetails.FooterRow.FindControl("txtftrGradename");
                TextBox txtDescription = (TextBox)gvDetails.FooterRow.FindControl("txtftrDescription");

                // Code and description are trimmed before saving; for example, " G1 " is stored as
                // "G1".
                masterBusiness.AddOrUpdateGrade(txtGradeCode.Text.Trim(), txtDescription.Text.Trim());
                BindGradeDetails();
            }
        }
    }

    #endregion

    #region Tax Slabs

    /// <summary>
    /// Grid editor for PT slabs linked to branches, following the leave editor's pattern. The
    /// master is saved before the branch link, the link is deleted before the master, and the
    /// master is removed only when no branch still links to it. Each branch link also carries a
    /// salary-slip flag and a sequence number.
    /// </summary>
    public class DynamicControlLoading_AddTaxSlab : BaseUserControl
    {
        private const string grdColumnPTSlabCode = "PTSlabCode";
        private const string grdColumnBranchCode = "BranchCode";

        protected GridView gvDetails;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsFirstLoad)
                BindPTSlabDetails();
        }

        protected void BindPTSlabDetails()
        {
            List<RMBranchPTSlabDTO> _lstPTSlabs = null;
            // An empty BranchCode lists slabs for all branches; otherwise the list is filtered in
            // memory to the current branch.
            if (String.IsNullOrEmpty(this.BranchCode))
                _lstPTSlabs = relationshipMaster.GetBranchPTSlab();
            else
                _lstPTSlabs = relationshipMaster.GetBranchPTSlab().FindAll(A => A.BranchCode == this.BranchCode);


            if (_lstPTSlabs != null && _lstPTSlabs.Count > 0)
            {
                gvDetails.DataSource = _lstPTSlabs;
            }
            else
            {
                // A blank RMBranchPTSlabDTO keeps the footer row on screen when nothing is found.
                _lstPTSlabs = new List<RMBranchPTSlabDTO>();
                _lstPTSlabs.Add(new RMBranchPTSlabDTO { });
                gvDetails.DataSource = _lstPTSlabs;
            }

            gvDetails.DataBind();
        }

        protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
        {
            gvDetails.EditIndex = e.NewEditIndex;
            BindPTSlabDetails();
        }

        protected void gvDetails_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // The slab code is taken from the row's data key, so an edit keeps the row on the same
            // slab and branch.
            string sPTSlabCode = gvDetails.DataKeys[e.RowIndex].Values[grdColumnPTSlabCode].ToString();
            TextBox txtDescription = (TextBox)gvDetails.Rows[e.RowIndex].FindControl("txtDescription");
            TextBox txtSequenceNo = (TextBox)gvDetails.Rows[e.RowIndex].FindControl("txtSequenceNo");
            CheckBox chkSalarySlip = (CheckBox)gvDetails.Rows[e.RowIndex].FindControl("chkSalarySlip");

            masterBusiness.AddOrUpdatePTSlabs(sPTSlabCode, txtDescription.Text, this.Page.User.Identity.Name);


            // The branch link stores the salary-slip flag as "Y" or "N", along with the sequence
            // number that ConvertToInt produces from the text box.
            relationshipMaster.AddOrUpdateBranchPTSlab(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]), Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnPTSlabCode]), this.Page.User.Identity.Name, chkSalarySlip.Checked ? "Y" : "N",txtSequenceNo.Text.ConvertToInt());
            gvDetails.EditIndex = -1;
            BindPTSlabDetails();
        }

        protected void gvDetails_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gvDetails.EditIndex = -1;
            BindPTSlabDetails();
        }

        protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            relationshipMaster.DeleteBranchPTSlab(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]), Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnPTSlabCode]), this.Page.User.Identity.Name);
            // As with leaves, the Exists check reads the links after the deletion, so a slab still
            // linked to another branch keeps its master record.
            if (!relationshipMaster.GetBranchPTSlab().Exists(A => A.PTSlabCode == Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnPTSlabCode])))
                masterBusiness.DeletePTSlab(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnPTSlabCode]));
            BindPTSlabDetails();
        }

        protected void gvDetails_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("AddNew"))
            {
                TextBox txtPTSlabCode = (TextBox)gvDetails.FooterRow.FindControl("txtftrPTSlabname");
                TextBox txtDescription = (TextBox)gvDetails.FooterRow.FindControl("txtftrDescription");
                TextBox txtSequenceNo = (TextBox)gvDetails.FooterRow.FindControl("txtftrSequenceNo");
                CheckBox chkSalarySlip = gvDetails.FooterRow.FindControl("chkSalarySlipAdd") as CheckBox;

                DropDownList ddlBranchCode = (gvDetails.FooterRow.FindControl("ddlBranchCode") as DropDownList);

                // The master is saved from trimmed inputs before any branch link. When no branch
                // item is selected, only the master is written.
                masterBusiness.AddOrUpdatePTSlabs(txtPTSlabCode.Text.Trim(), txtDescription.Text.Trim(), this.Page.User.Identity.Name);

                if (ddlBranchCode.SelectedIndex != -1)
                    relationshipMaster.AddOrUpdateBranchPTSlab(ddlBranchCode.SelectedValue, txtPTSlabCode.Text, this.Page.User.Identity.Name, chkSalarySlip.Checked ? "Y" : "N",txtSequenceNo.Text.ConvertToInt());

                BindPTSlabDetails();
            }
        }

        protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                // Filled, and locked to this.BranchCode for Admin users, the same way as in the
                // leave editor.
                DropDownList ddlBranchCode = (e.Row.FindControl("ddlBranchCode") as DropDownList);
                List<AI_MBranches> _lstBranches = masterBusiness.GetBranches(true);
                if (_lstBranches != null)
                {
                    ddlBranchCode.DataSource = _lstBranches;
                    ddlBranchCode.DataTextField = "Description";
                    ddlBranchCode.DataValueField = grdColumnBranchCode;
                    ddlBranchCode.DataBind();
                    //Admin
                    if (Page.User.IsInRole("Admin"))
                    {
                        ListItem Item = ddlBranchCode.Items.FindByValue(this.BranchCode);
                        if (Item != null)
                        {
                            ddlBranchCode.SelectedIndex = ddlBranchCode.Items.IndexOf(Item);
                            ddlBranchCode.Enabled = false;
                        }
                    }
                }
            }
            else if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The salary-slip checkbox is filled from IsAvailable.
                CheckBox chkSalarySlip = e.Row.FindControl("chkSalarySlipView") as CheckBox;
                // Only one of the two checkbox IDs is present, depending on which template the row
                // renders.
                if (chkSalarySlip == null)
                    chkSalarySlip = e.Row.FindControl("chkSalarySlip") as CheckBox;

                RMBranchPTSlabDTO currentRow = e.Row.DataItem as RMBranchPTSlabDTO;
                if (currentRow != null)
                {
                    // Only an exact "Y" in IsAvailable checks the box, so the blank placeholder
                    // row leaves it unchecked.
                    if (!string.IsNullOrEmpty(currentRow.IsAvailable) && currentRow.IsAvailable == "Y")
                        chkSalarySlip.Checked = true;
                    else
                        chkSalarySlip.Checked = false;
                }
            }
        }
    }


    #endregion
}
