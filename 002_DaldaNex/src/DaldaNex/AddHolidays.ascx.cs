/*
 * Manages branch holidays in a GridView and each branch's weekly days off in a checkbox list of
 * day names. Editing, deleting or adding a grid row (through the footer "AddNew" command) writes
 * the holiday code and description through masterBusiness and the branch-holiday link and date
 * through relationshipMaster. Each of these then calls BindHolidayDetails to refresh the grid and
 * the top branch list. Rows are identified by their BranchCode and HolidayCode data keys. The
 * weekly button first deletes all weekly holidays for the chosen branch, then adds one row per
 * checked day, so the checked set replaces whatever was stored.
 */
using AI_HRnPayrollBusiness;
using AI_HrnPayrollModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DaldaNex
{
    /// <summary>
    /// Add Holidays for Branch
    /// </summary>
    public class DynamicControlLoading_AddHolidays : BaseUserControl
    {
        #region attributes

        /// <summary>
        /// These key names are read from gvDetails.DataKeys and also used as the value field of
        /// both branch lists, so the grid's data keys must carry fields with these names.
        /// </summary>
        private const string grdColumnBranchCode = "BranchCode";
        private const string grdColumnHolidayCode = "HolidayCode";

        #endregion attributes

        #region controls

        protected GridView gvDetails;
        protected CheckBoxList rdBtnListHolidays;
        protected DropDownList ddlBranchCode;

        #endregion controls

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            if (base.IsFirstLoad)
            {
                BindHolidayDetails();

                // Enum.GetNames returns the seven names in enum value order, Sunday through
                // Saturday. Each name is used as both text and value so that the click handler can
                // parse it back.
                List<string> listHolidayWeek = Enum.GetNames(typeof(DayOfWeek)).ToList();

                listHolidayWeek.ForEach(A => rdBtnListHolidays.Items.Add(new ListItem(A, A))); 
            }
        }

        protected void btnAddWeeklyHolidays_Click(object sender, EventArgs e)
        {
            // An index of -1 means no branch is chosen; nothing is deleted or added in that case.
            if (ddlBranchCode.SelectedIndex > -1)
            {
                // delete all weekly holidays for given BranchCode
                this.relationshipMaster.DeleteBranchWeeklyHoliday(ddlBranchCode.SelectedValue, this.Page.User.Identity.Name);

                // recreate new rows for weekly holidays
                foreach (ListItem list in rdBtnListHolidays.Items)
                {
                    if (list.Selected)
                    {
                        // Enum.Parse turns a value such as "Monday" into DayOfWeek.Monday, which
                        // is stored as the integer 1 (Sunday is 0, Saturday is 6).
                        this.relationshipMaster.AddBranchWeeklyHoliday(ddlBranchCode.SelectedValue, Convert.ToInt32(Enum.Parse(typeof(DayOfWeek), list.Value)), this.Page.User.Identity.Name);
                    }
                }
            }
        }

        protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex and then rebinding renders that row with its edit templates.
            this.gvDetails.EditIndex = e.NewEditIndex;
            BindHolidayDetails();
        }

        protected void gvDetails_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            Winthusiasm.HtmlEditor.HtmlEditor txtDescription = (Winthusiasm.HtmlEditor.HtmlEditor)this.gvDetails.Rows[e.RowIndex].FindControl("txtDescription");
            
            TextBox txtHolidayDate = (TextBox)this.gvDetails.Rows[e.RowIndex].FindControl("txtHolidayDate");
            
            DateTime holidayDate;

            // An unreadable date is refused: the row stays in edit mode and nothing is saved
            if (!DateTime.TryParse(txtHolidayDate.Text.Trim(), out holidayDate))
                return;

            // Both writes are keyed by the row's HolidayCode data key, so the code itself cannot
            // be changed here; only the description and the branch date change.
            this.masterBusiness.AddOrUpdateHoliday(Convert.ToString(this.gvDetails.DataKeys[e.RowIndex].Values[grdColumnHolidayCode]), txtDescription.Text, this.Page.User.Identity.Name);

            this.relationshipMaster.AddOrUpdateBranchHoliday(Convert.ToString(this.gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]), Convert.ToString(this.gvDetails.DataKeys[e.RowIndex].Values[grdColumnHolidayCode]), this.Page.User.Identity.Name, holidayDate);
            

            // Setting -1 leaves edit mode before the rebind.
            this.gvDetails.EditIndex = -1;
            BindHolidayDetails();
        }

        protected void gvDetails_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            this.gvDetails.EditIndex = -1;
            BindHolidayDetails();
        }

        protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            this.relationshipMaster.DeleteBranchHoliday(Convert.ToString(this.gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]), Convert.ToString(this.gvDetails.DataKeys[e.RowIndex].Values[grdColumnHolidayCode]), this.Page.User.Identity.Name);

            // After the branch link is removed, the holiday master row is deleted only when no
            // remaining branch link uses that code. For example, a code shared by two branches
            // survives deletion from one of them.
            if (!this.relationshipMaster.GetBranchHolidays().Exists(A => A.HolidayCode == Convert.ToString(this.gvDetails.DataKeys[e.RowIndex].Values[grdColumnHolidayCode])))
                this.masterBusiness.DeleteHoliday(Convert.ToString(this.gvDetails.DataKeys[e.RowIndex].Values[grdColumnHolidayCode]));
            BindHolidayDetails();
        }

        protected void gvDetails_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("AddNew"))
            {
                TextBox txtHolidayCode = (TextBox)this.gvDetails.FooterRow.FindControl("txtftrHoliday");
                Winthusiasm.HtmlEditor.HtmlEditor txtDescription = (Winthusiasm.HtmlEditor.HtmlEditor)this.gvDetails.FooterRow.FindControl("txtftrDescription");
                TextBox txtrfvHolidayDate = (TextBox)this.gvDetails.FooterRow.FindControl("txtrfvHolidayDate");
                DateTime holidayDate;
                if (!DateTime.TryParse(txtrfvHolidayDate.Text.Trim(), out holidayDate))
                    return;

                DropDownList ddlBranch = this.gvDetails.FooterRow.FindControl("ddlBranchCode") as DropDownList;

                // The holiday record is saved even when no footer branch is selected; it then
                // exists without any branch link or date.
                this.masterBusiness.AddOrUpdateHoliday(txtHolidayCode.Text, txtDescription.Text, this.Page.User.Identity.Name);

                if(ddlBranch.SelectedIndex != -1)
                    this.relationshipMaster.AddOrUpdateBranchHoliday(ddlBranch.SelectedValue, txtHolidayCode.Text, this.Page.User.Identity.Name, holidayDate);

                BindHolidayDetails();
            }
        }

        protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // The footer branch list is filled each time the grid binds its footer row.
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                DropDownList ddlBranch = e.Row.FindControl("ddlBranchCode") as DropDownList;

                List<AI_MBranches> branches = masterBusiness.GetBranches(true);

                if (branches != null)
                {
                    ddlBranch.DataSource = branches;
                    ddlBranch.DataTextField = "Description";
                    ddlBranch.DataValueField = grdColumnBranchCode;
                    ddlBranch.DataBind();

                    // For Admin users whose own BranchCode is in the list, that branch is
                    // preselected and locked; otherwise the list stays open.
                    if (this.Page.User.IsInRole("Admin"))
                    {
                        ListItem item = ddlBranch.Items.FindByValue(this.BranchCode);

                        if (item != null)
                        {
                            ddlBranch.SelectedIndex = ddlBranch.Items.IndexOf(item);
                            ddlBranch.Enabled = false;
                        }
                    }
                }
            }
        }
        
        #endregion Events

        #region Methods
        protected void BindHolidayDetails()
        {
            List<RMBranchHolidayDTO> holidays = null;
            // An empty BranchCode shows the holidays of every branch; otherwise only this branch's
            // rows are kept.
            if (string.IsNullOrEmpty(this.BranchCode))
                holidays = this.relationshipMaster.GetBranchHolidays();
            else
                holidays = this.relationshipMaster.GetBranchHolidays().FindAll(A => A.BranchCode == this.BranchCode);
            
            if (holidays != null && holidays.Count > 0)
            {
                gvDetails.DataSource = holidays;
            }
            else
            {
                // With no holidays, one blank DTO is bound so that the grid still renders a row
                // and its footer, which gives access to the add-new controls.
                holidays = new List<RMBranchHolidayDTO>();
                holidays.Add(new RMBranchHolidayDTO());
                gvDetails.DataSource = holidays;
            }
            this.gvDetails.DataBind();

            // The top branch list is rebound on every call, so any earlier selection is replaced,
            // then the same Admin preselect-and-lock rule as the footer is applied.
            List<AI_MBranches> brchs = this.masterBusiness.GetBranches(true);
            if (brchs != null)
            {
                this.ddlBranchCode.DataSource = brchs;
                this.ddlBranchCode.DataTextField = "Description";
                this.ddlBranchCode.DataValueField = grdColumnBranchCode;
                this.ddlBranchCode.DataBind();

                if (this.Page.User.IsInRole("Admin"))
                {
                    ListItem item = ddlBranchCode.Items.FindByValue(this.BranchCode);

                    if (item != null)
                    {
                        ddlBranchCode.SelectedIndex = ddlBranchCode.Items.IndexOf(item);
                        ddlBranchCode.Enabled = false;
                    }
                }
            }
        }

        #endregion Methods

        public DynamicControlLoading_AddHolidays()
        {
        }
    }
}
