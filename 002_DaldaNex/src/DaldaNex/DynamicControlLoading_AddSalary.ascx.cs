/*
 * Lists branch-to-salary-code links in a grid and lets the user add, edit and delete them while
 * keeping the salary-code master in step. Each handler writes through masterBusiness or
 * relationshipMaster, then rebinds through BindSalaryDetails, which filters by the control's
 * BranchCode. The footer row holds the add form. RowDataBound fills the footer's branch list and
 * sets each data row's salary-slip checkbox from the bound item.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using AI_HRnPayrollBusiness;
using AI_HrnPayrollModel;
using AI_HrnPayrollModel.CommonUtilities;

namespace DaldaNex
{
    public class DynamicControlLoading_AddSalary : BaseUserControl
    {
        protected GridView gvDetails;
        /// <summary>
        /// These are the data-key names read back from the grid rows.
        /// </summary>
        private const string grdColumnBranchCode = "BranchCode";
        private const string grdColumnSalaryCode = "SalaryCode";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsFirstLoad)
                BindSalaryDetails();
        }

        /// <summary>
        /// When BranchCode is set, the full branch-salary list is filtered in memory. When nothing
        /// matches, one blank item is bound, because an empty GridView renders no footer and the
        /// add form would otherwise disappear.
        /// </summary>
        protected void BindSalaryDetails()
        {
            List<RMBranchSalaryDTO> lstSalary = null;
            if (string.IsNullOrEmpty(BranchCode))
                lstSalary = relationshipMaster.GetBranchSalary();
            else
                lstSalary = relationshipMaster.GetBranchSalary().FindAll(A => A.BranchCode == BranchCode);
            if (lstSalary != null && lstSalary.Count > 0)
            {
                gvDetails.DataSource = lstSalary;
            }
            else
            {
                lstSalary = new List<RMBranchSalaryDTO>();
                lstSalary.Add(new RMBranchSalaryDTO());
                gvDetails.DataSource = lstSalary;
            }
            gvDetails.DataBind();
        }

        protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // A new EditIndex only shows once the grid is rebound, so the rebind has to follow.
            gvDetails.EditIndex = e.NewEditIndex;
            BindSalaryDetails();
        }

        protected void gvDetails_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            string salaryCode = gvDetails.DataKeys[e.RowIndex].Values["SalaryCode"].ToString();
            TextBox txtDescription = (TextBox)gvDetails.Rows[e.RowIndex].FindControl("txtDescription");
            TextBox txtSequenceNo = (TextBox)gvDetails.Rows[e.RowIndex].FindControl("txtSequenceNo");
            CheckBox chkSalarySlip = (CheckBox)gvDetails.Rows[e.RowIndex].FindControl("chkSalarySlip");
            // The description is written to the salary code first and the branch link second. The
            // sequence text goes through ConvertToInt, and the checkbox is stored as "Y" or "N".
            masterBusiness.AddOrUpdateSlaryCodes(salaryCode, txtDescription.Text, this.Page.User.Identity.Name);
            relationshipMaster.AddOrUpdateBranchSalary(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]), Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnSalaryCode]), this.Page.User.Identity.Name, chkSalarySlip.Checked ? "Y" : "N", txtSequenceNo.Text.ConvertToInt());
            // An index of -1 leaves edit mode before the rebind.
            gvDetails.EditIndex = -1;
            BindSalaryDetails();
        }

        protected void gvDetails_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gvDetails.EditIndex = -1;
            BindSalaryDetails();
        }

        protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            relationshipMaster.DeleteBranchSalary(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]), Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnSalaryCode]), this.Page.User.Identity.Name);
            // After the link is removed, the salary code itself is deleted only if no other branch
            // still uses it. For example, if code S1 is linked to B1 and B2, deleting the B1 row
            // keeps S1, and deleting B2 afterwards removes it.
            if (!relationshipMaster.GetBranchSalary().Exists(A => A.SalaryCode == Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnSalaryCode])))
                masterBusiness.DeleteSalaryCode(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnSalaryCode]));
            BindSalaryDetails();
        }

        protected void gvDetails_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("AddNew"))
            {
                TextBox txtSalaryname = (TextBox)gvDetails.FooterRow.FindControl("txtftrSalaryname");
                TextBox txtDescription = (TextBox)gvDetails.FooterRow.FindControl("txtftrDescription");
                TextBox txtSequenceNo = (TextBox)gvDetails.FooterRow.FindControl("txtftrSequenceNo");
                CheckBox chkSalarySlip = (CheckBox)gvDetails.FooterRow.FindControl("chkSalarySlipAdd");
                DropDownList ddlBranchCode = (DropDownList)gvDetails.FooterRow.FindControl("ddlBranchCode");
                // The salary code is saved before the branch link, and the link is skipped when
                // the footer list has no selection.
                masterBusiness.AddOrUpdateSlaryCodes(txtSalaryname.Text.Trim(), txtDescription.Text.Trim(), this.Page.User.Identity.Name);
                if (ddlBranchCode.SelectedIndex != -1)
                    relationshipMaster.AddOrUpdateBranchSalary(ddlBranchCode.SelectedValue, txtSalaryname.Text, this.Page.User.Identity.Name, chkSalarySlip.Checked ? "Y" : "N", txtSequenceNo.Text.ConvertToInt());
                BindSalaryDetails();
            }
        }

        protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                DropDownList ddlBranchCode = (DropDownList)e.Row.FindControl("ddlBranchCode");

                List<AI_MBranches> lstBranches = masterBusiness.GetBranches(true);
                if (lstBranches != null)
                {
                    ddlBranchCode.DataSource = lstBranches;
                    ddlBranchCode.DataTextField = "Description";
                    ddlBranchCode.DataValueField = "BranchCode";
                    ddlBranchCode.DataBind();

                    // For Admin users, the footer list is fixed and disabled on the control's own
                    // branch when that branch appears in it. Other users can choose any listed
                    // branch.
                    if (this.Page.User.IsInRole("Admin"))
                    {
                        ListItem lstItem = ddlBranchCode.Items.FindByValue(BranchCode);
                        if (lstItem != null)
                        {
                            ddlBranchCode.SelectedIndex = ddlBranchCode.Items.IndexOf(lstItem);
                            ddlBranchCode.Enabled = false;
                        }
                    }
                }
            }
            else if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The view template's checkbox is tried first and the edit template's second, so
                // the row in edit mode also gets its box set.
                CheckBox chkSalarySlip = (CheckBox)e.Row.FindControl("chkSalarySlipView");
                if (chkSalarySlip == null)
                    chkSalarySlip = (CheckBox)e.Row.FindControl("chkSalarySlip");

                RMBranchSalaryDTO val = e.Row.DataItem as RMBranchSalaryDTO;
                if (val != null)
                {
                    // Only an exact "Y" ticks the box. Null, empty or any other value clears it,
                    // and this includes the blank placeholder item.
                    if (!string.IsNullOrEmpty(val.IsAvailable) && val.IsAvailable == "Y")
                        chkSalarySlip.Checked = true;
                    else
                        chkSalarySlip.Checked = false;
                }
            }
        }
    }
}
