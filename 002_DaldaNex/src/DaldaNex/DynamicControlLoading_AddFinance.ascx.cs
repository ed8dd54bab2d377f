/*
 * Manages branch financial-year records in an editable GridView. Records are read through
 * relationshipMaster, narrowed to the current BranchCode when one is set. Inserts, updates and
 * deletes are written back through relationshipMaster, with the signed-in user name as the
 * modifying user. Every handler that changes the grid ends by calling BindFinanceDetails, because
 * the grid is bound to an in-memory list and does not rebind itself after a change. RowDataBound
 * fills the year drop-downs on each row and the branch list in the footer, and RowCommand later
 * reads those footer controls to add a record.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using AI_HrnPayrollModel;
using AI_HrnPayrollModel.CommonUtilities;

namespace DaldaNex
{
    public class DynamicControlLoading_AddFinance : BaseUserControl
    {
        /// <summary>
        /// Key names read from gvDetails.DataKeys and also used as the branch list's value field,
        /// so the grid's data keys and the branch objects must expose these names.
        /// </summary>
        private const string grdColumnBranchCode = "BranchCode";
        private const string grdColumnFinancialCode = "FinancialCode";
        protected GridView gvDetails;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on first load keeps user edits in posted-back controls; later rebinds
            // come from the row handlers.
            if (IsFirstLoad)
                BindFinanceDetails();
        }

        /// <summary>
        /// Fetches the full list and filters it in memory when a branch is set; with a null or
        /// empty BranchCode the years of every branch are shown.
        /// </summary>
        protected void BindFinanceDetails()
        {
            List<RMFinancialYearDTO> fClist = null;
            if (string.IsNullOrEmpty(BranchCode))
                fClist = relationshipMaster.GetFinancialYear();
            else
                fClist = relationshipMaster.GetFinancialYear().FindAll(A => A.BranchCode == BranchCode);
            if (fClist != null && fClist.Count > 0)
            {
                gvDetails.DataSource = fClist;
            }
            else
            {
                // A GridView bound to an empty list renders no footer, so one blank record is
                // bound to keep the footer's add controls on screen.
                fClist = new List<RMFinancialYearDTO>();
                fClist.Add(new RMFinancialYearDTO());
                gvDetails.DataSource = fClist;
            }
            gvDetails.DataBind();
        }
        protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex only marks the row; the rebind that follows is what renders it
            // with its edit template.
            gvDetails.EditIndex = e.NewEditIndex;
            this.BindFinanceDetails();
        }
        protected void gvDetails_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Edit-template controls are looked up by ID in the row being saved, so these IDs must
            // exist in the edit template.
            DropDownList ddStartYear = (DropDownList)gvDetails.Rows[e.RowIndex].FindControl("DdEditStartYear");
            DropDownList ddEndYear = (DropDownList)gvDetails.Rows[e.RowIndex].FindControl("DdEditEndYear");
            DropDownList ddStartMonth = (DropDownList)gvDetails.Rows[e.RowIndex].FindControl("DdEditStartMonth");
            DropDownList ddEndMonth = (DropDownList)gvDetails.Rows[e.RowIndex].FindControl("DdEditEndMonth");
            CheckBox chkIsPresentYear = (CheckBox)gvDetails.Rows[e.RowIndex].FindControl("chkIsPresentYear");
            // Branch and financial code come from the row's data keys rather than from editable
            // controls, so an update can change months, years and the present-year flag but not
            // which record it targets; the flag is sent as Y or N.
            relationshipMaster.AddOrUpdateBrancFinancialYear(
                Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]),
                Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnFinancialCode]),
                 this.Page.User.Identity.Name,
                ddStartMonth.SelectedValue.ConvertToInt(),
                ddEndMonth.SelectedValue.ConvertToInt(),
                ddStartYear.SelectedValue.ConvertToInt(),
                ddEndYear.SelectedValue.ConvertToInt(),
                chkIsPresentYear.Checked ? "Y" : "N"
                );
            // Leaving edit mode before rebinding returns the row to its read-only template.
            gvDetails.EditIndex = -1;
            this.BindFinanceDetails();
        }
        protected void gvDetails_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gvDetails.EditIndex = -1;
            this.BindFinanceDetails();
        }
        protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The record is identified by the same two data keys used on update; EditIndex is left
            // as it was.
            relationshipMaster.DeleteBrancFinancialYear(
                Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]),
                Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnFinancialCode]),
               this.Page.User.Identity.Name);
            this.BindFinanceDetails();
        }
        protected void gvDetails_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Only the AddNew command is handled; other commands pass through without a rebind.
            if (e.CommandName.Equals("AddNew"))
            {
                TextBox txtftFinancialCode = (TextBox)(gvDetails.FooterRow.FindControl("txtftFinancialCode"));
                DropDownList ddlStartYear = (DropDownList)gvDetails.FooterRow.FindControl("DdStartYear");
                DropDownList ddlEndYear = (DropDownList)gvDetails.FooterRow.FindControl("DdEndYear");
                DropDownList startMonth = (DropDownList)gvDetails.FooterRow.FindControl("DdStartMonth");
                DropDownList endMonth = (DropDownList)gvDetails.FooterRow.FindControl("DdEndMonth");
                CheckBox chkIsPresentYearAdd = (CheckBox)gvDetails.FooterRow.FindControl("chkIsPresentYearAdd");
                DropDownList ddlBranchCode = (DropDownList)gvDetails.FooterRow.FindControl("ddlBranchCode");
                // SelectedIndex is -1 when the footer list has no items, for example when
                // GetBranches returned null; then nothing is saved, but the grid is still rebound.
                if (ddlBranchCode.SelectedIndex != -1)
                    relationshipMaster.AddOrUpdateBrancFinancialYear(
                      ddlBranchCode.SelectedValue,
                       txtftFinancialCode.Text,
                       this.Page.User.Identity.Name,
                       startMonth.SelectedValue.ConvertToInt(),
                       endMonth.SelectedValue.ConvertToInt(),
                     ddlStartYear.SelectedValue.ConvertToInt(),
                      ddlEndYear.SelectedValue.ConvertToInt(),
                      chkIsPresentYearAdd.Checked ? "Y" : "N"
                      );
                this.BindFinanceDetails();
            }
        }
        protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            ArrayList years = new ArrayList();
            // Years run from the earlier of the current year and the row's StartYear up to five
            // years ahead, so an older stored year stays selectable. With current year Y and
            // StartYear Y−3 the list is Y−3 through Y+5; for the footer or a blank row DataItem is
            // null and the list is Y through Y+5.
            for (int i = Math.Min(DateTime.Now.Year, (e.Row.DataItem as RMFinancialYearDTO)?.StartYear ?? DateTime.Now.Year); i <= DateTime.Now.AddYears(5).Year; i++)
            {
                years.Add(i);
            }
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DropDownList ddStartYear = (DropDownList)e.Row.FindControl("DdEditStartYear");
                DropDownList ddEndYear = (DropDownList)e.Row.FindControl("DdEditEndYear");

                DropDownList ddStartMonth = (DropDownList)e.Row.FindControl("DdEditStartMonth");
                DropDownList ddEndMonth = (DropDownList)e.Row.FindControl("DdEditEndMonth");

                // The year lists exist only in the edit template, so for rows in read-only mode
                // these lookups are null and binding is skipped.
                if (ddStartYear != null && ddEndYear != null)
                {
                    ddStartYear.DataSource = ddEndYear.DataSource = years;
                    ddStartYear.DataBind(); ddEndYear.DataBind();
                }
                CheckBox chkIsPresentYear = (CheckBox)e.Row.FindControl("chkIsPresentYear");
                // Falls back to the read-only template's check box when the edit one is absent.
                if (chkIsPresentYear == null)
                    chkIsPresentYear = (CheckBox)e.Row.FindControl("chkIsPresentYeariew");
                RMFinancialYearDTO fObj = e.Row.DataItem as RMFinancialYearDTO;
                if (fObj != null)
                {
                    if (ddStartYear != null && ddEndYear != null && ddStartMonth != null && ddEndMonth != null)
                    {
                        // Each stored value is selected only if it is in its list; otherwise the
                        // list keeps its default selection.
                        ListItem startYearItem = ddStartYear.Items.FindByValue(Convert.ToString(fObj.StartYear));
                        if (startYearItem != null)
                            ddStartYear.SelectedIndex = ddStartYear.Items.IndexOf(startYearItem);
                        ListItem startMonthItem = ddStartMonth.Items.FindByValue(Convert.ToString(fObj.StartMonth));
                        if (startMonthItem != null)
                            ddStartMonth.SelectedIndex = ddStartMonth.Items.IndexOf(startMonthItem);

                        ListItem endYearItem = ddEndYear.Items.FindByValue(Convert.ToString(fObj.EndYear));
                        if (endYearItem != null)
                            ddEndYear.SelectedIndex = ddEndYear.Items.IndexOf(endYearItem);
                        ListItem endMonthItem = ddEndMonth.Items.FindByValue(Convert.ToString(fObj.EndMonth));
                        if (endMonthItem != null)
                            ddEndMonth.SelectedIndex = ddEndMonth.Items.IndexOf(endMonthItem);
                    }
                    // Only the exact value Y checks the box; null, empty or any other value clears
                    // it.
                    if (!string.IsNullOrEmpty(fObj.isPresentYear) && fObj.isPresentYear == "Y")
                        chkIsPresentYear.Checked = true;
                    else
                        chkIsPresentYear.Checked = false;

                }
            }
            else if (e.Row.RowType == DataControlRowType.Footer)
            {
                DropDownList ddlBranch = (DropDownList)e.Row.FindControl("ddlBranchCode");
                // The footer's branch list shows Description as text and BranchCode as value; if
                // GetBranches returns null the list stays empty.
                var branches = masterBusiness.GetBranches(true);
                if (branches != null)
                {
                    ddlBranch.DataSource = branches;
                    ddlBranch.DataTextField = "Description";
                    ddlBranch.DataValueField = grdColumnBranchCode;
                    ddlBranch.DataBind();

                    // For users in the Admin role the current branch is preselected and the list
                    // locked, but only if that branch is among the items.
                    if (Page.User.IsInRole("Admin"))
                    {
                        ListItem item = ddlBranch.Items.FindByValue(BranchCode);
                        if (item != null)
                        {
                            ddlBranch.SelectedIndex = ddlBranch.Items.IndexOf(item);
                            ddlBranch.Enabled = false;
                        }
                    }
                }

                //end of bracnh
                DropDownList ddStartYear = (DropDownList)e.Row.FindControl("DdStartYear");
                DropDownList ddEndYear = (DropDownList)e.Row.FindControl("DdEndYear");

                // Footer year lists reuse the same range, which starts at the current year because
                // the footer has no data item.
                if (ddStartYear != null && ddEndYear != null)
                {
                    ddStartYear.DataSource = ddEndYear.DataSource = years;
                    ddStartYear.DataBind(); ddEndYear.DataBind();
                }
            }
        }
    }
}
