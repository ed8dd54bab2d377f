/*
 * Shows a paged grid of calculated employee salaries for a chosen month and year, and writes
 * salary statements for the rows the user ticks. The computed table is kept in view state, so row
 * editing, updating and generating all work on the rows of the last fetch instead of querying
 * again. EmployeeSalaries is the single fetch path: first load, the View button, pager moves and
 * page-size changes all go through it, and it picks a company-wide or branch-limited query by
 * role. Generating replaces any existing statement for each ticked employee and period, adding one
 * child line per branch salary code and per tax slab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using AI_HRnPayrollBusiness;
using System.Data;
using AI_HrnPayrollModel;
using System.Web.ApplicationServices;
using System.Globalization;
using AI_HrnPayrollModel.CommonUtilities;
using System.Transactions;

namespace DaldaNex
{

    public class DynamicControlLoading_SalaryCalculator : BaseUserControl
    {
        #region Controls
        protected GridView gvDetails;
        protected DropDownList ddl_Month;
        protected DropDownList ddl_Year;
        protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
        protected DropDownList ddlPage;
        protected HtmlGenericControl divTotalitems;
        protected HtmlGenericControl divGrid;
        protected HtmlGenericControl divgridfooterpagesize;
        protected HtmlGenericControl divgridbox;
        protected PlaceHolder plHolderMessage;
        #endregion

        #region Declaration
        /// <summary>
        /// Set from the drop-downs on every load; until the lists are bound they hold today's month
        /// and year.
        /// </summary>
        public int CurrentMonth = 0;
        /// <summary>
        /// Taken when the control is created; BindYear counts years back from this value.
        /// </summary>
        DateTime month = System.DateTime.Now;
        public int CurrentYear = 0;
        public string[] MonthName = new string[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
        public short[] MonthNo = new short[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
        #endregion

        #region "Architecture Declared"
        private const string viewStateDatatable = "viewStateDatatable";
        /// <summary>
        /// Reading the table when view state holds nothing creates and stores an empty one, so
        /// callers always get a table and never null, even after null is assigned.
        /// </summary>
        DataTable dtSalaryCalculator
        {
            get
            {
                if (ViewState[viewStateDatatable] == null)
                    ViewState[viewStateDatatable] = new DataTable();

                return ViewState[viewStateDatatable] as DataTable;

            }
            set { ViewState[viewStateDatatable] = value; }
        }
        #endregion

        #region "BindMonth"
        protected void BindMonth()
        {
            // GetInstance(null) returns the current culture's format info, so month names follow
            // that culture while item values stay 1 to 12.
            DateTimeFormatInfo currentInfo = DateTimeFormatInfo.GetInstance(null);

            for (int i = 1; i <= 12; i++)
                ddl_Month.Items.Add(new ListItem(currentInfo.GetMonthName(i), i.ToString()));

            // SelectedIndex is zero-based, so month 3 selects the third item.
            ddl_Month.SelectedIndex = DateTime.Now.Month - 1;
        }
        #endregion

        #region "BindYear"
        protected void BindYear()
        {
            // Adds the previous and the current year, oldest first; for a control created in year
            // Y the values are Y-1 and Y.
            for (int i = -1; i <= 0; i++)
            {
                DateTime date = month.AddYears(i);
                ListItem item = new ListItem();
                item.Text = date.ToString("yyyy");
                item.Value = date.ToString("yyyy");
                ddl_Year.Items.Add(item);
            }
            ddl_Year.SelectedValue = DateTime.Now.Year.ToString();
        }
        #endregion

        #region "Page_Load"
        protected void Page_Load(object sender, EventArgs e)
        {
            // On the first request the lists are still empty, so these fall back to today's month
            // and year; the lists are bound only afterwards.
            CurrentMonth = ddl_Month.SelectedValue == "" ? System.DateTime.Now.Month : Convert.ToInt32(ddl_Month.SelectedValue);
            CurrentYear = ddl_Year.SelectedValue == "" ? System.DateTime.Now.Year : Convert.ToInt32(ddl_Year.SelectedValue);

            if (IsFirstLoad)
            {
                BindMonth();
                BindYear();
                EmployeeSalaries();
            }
        }
        #endregion

        #region "AspNetPager1_PageChanged"
        /// <summary>
        /// The pager has already moved its CurrentPageIndex by this point, and EmployeeSalaries
        /// passes that index to the query.
        /// </summary>
        protected void AspNetPager1_PageChanged(object sender, EventArgs e)
        {
            EmployeeSalaries();
        }
        #endregion

        #region "ddlPage_SelectedIndexChanged"
        protected void ddlPage_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The page size changed, so the old page number may lie past the new last page;
                // starting again at page 1 avoids that.
                AspNetPager1.CurrentPageIndex = 1;
                EmployeeSalaries();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region "EmployeeSalaries"
        private void EmployeeSalaries()
        {
            int totalRecords = 0;
            // SuperAdmin queries every branch and Admin only BranchCode. For any other user no
            // query runs, and whatever table view state holds, or an empty one, is displayed.
            if (this.Page.User.IsInRole("SuperAdmin"))
            {
                // The page index and page size go to the query, and totalRecords returns the count
                // the pager uses, not the number of rows in the table.
                dtSalaryCalculator = new EmployeeBusiness().EmployeeSalaries(Convert.ToInt32(ddl_Month.SelectedValue.ToString()), Convert.ToInt32(ddl_Year.SelectedValue.ToString()), AspNetPager1.CurrentPageIndex, int.Parse(this.ddlPage.SelectedValue, System.Globalization.CultureInfo.CurrentCulture), out totalRecords);
            }
            else if (this.Page.User.IsInRole("Admin"))
            {
                dtSalaryCalculator = new EmployeeBusiness().EmployeeSalaries(BranchCode, Convert.ToInt32(ddl_Month.SelectedValue.ToString()), Convert.ToInt32(ddl_Year.SelectedValue.ToString()), AspNetPager1.CurrentPageIndex, int.Parse(this.ddlPage.SelectedValue, System.Globalization.CultureInfo.CurrentCulture), out totalRecords);
            }

            // The pager's page size is taken from the drop-down on every fetch, whether or not
            // rows came back.
            AspNetPager1.PageSize = int.Parse(this.ddlPage.SelectedValue, System.Globalization.CultureInfo.CurrentCulture);
            PagedDataSource pagesds = new PagedDataSource();
            if ((dtSalaryCalculator.Rows.Count > 0))
            {
                pagesds.AllowPaging = true;
                pagesds.PageSize = int.Parse(this.ddlPage.SelectedValue, System.Globalization.CultureInfo.CurrentCulture);

                pagesds.DataSource = dtSalaryCalculator.DefaultView;
                AspNetPager1.RecordCount = totalRecords;
                // The item count shown comes from totalRecords, not from the rows of this page.
                divTotalitems.InnerHtml = totalRecords + " Items in " + AspNetPager1.PageCount + " Pages";

                gvDetails.DataSource = dtSalaryCalculator;
                gvDetails.DataBind();
                // Up to 10 rows the grid box grows with its content; from 11 rows it is fixed at
                // 340px high.
                divGrid.Style.Add("height", dtSalaryCalculator.Rows.Count < 11 ? "auto" : "340px");
                // The page-size footer is shown only when more than 10 records exist in total.
                divgridfooterpagesize.Visible = (AspNetPager1.RecordCount > 10);
                divgridbox.Visible = true;

            }
            else
            {
                // With no rows the pager is emptied and the grid bound to nothing before the whole
                // box is hidden.
                AspNetPager1.RecordCount = 0;
                divTotalitems.InnerHtml = "";
                gvDetails.DataSource = null;
                gvDetails.DataBind();
                divgridbox.Visible = false;
            }
            // When the current index lies past the last page, the pager restarts at page 1. The
            // refetch runs only if the stale index was above 1. The second call starts at page 1,
            // so it can never refetch again through this branch, and an index of 1 never refetches
            // at all.
            if ((AspNetPager1.CurrentPageIndex > AspNetPager1.PageCount))
            {
                int staleIndex = AspNetPager1.CurrentPageIndex;
                AspNetPager1.CurrentPageIndex = 1;
                pagesds.CurrentPageIndex = AspNetPager1.CurrentPageIndex - 1;
                // The rows were fetched for the stale page, so they are fetched again for the first.
                if (staleIndex > 1)
                    EmployeeSalaries();
            }
            else
            {
                pagesds.CurrentPageIndex = AspNetPager1.CurrentPageIndex - 1;
            }
        }
        #endregion

        #region "gvDetails_RowEditing"
        protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Rebinding from the view-state table puts the chosen row in edit mode without
            // querying again.
            gvDetails.EditIndex = e.NewEditIndex;
            gvDetails.DataSource = dtSalaryCalculator;
            gvDetails.DataBind();
        }
        #endregion

        #region "gvDetails_RowUpdating"
        protected void gvDetails_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Cells are read in order, and i advances only for a cell whose first child is a
            // TextBox or a Label, so the i-th such cell is written to column i of the table row.
            // e.RowIndex doubles as the table row index because the grid is bound to that table.
            GridViewRow row = gvDetails.Rows[e.RowIndex];
            int i = 0;
            foreach (Control myControl in row.Controls)
            {
                if (myControl.Controls[0] is TextBox)
                {
                    TextBox tb = (TextBox)myControl.Controls[0];

                    dtSalaryCalculator.Rows[e.RowIndex][i] = tb.Text;
                    i++;


                }
                if (myControl.Controls[0] is Label)
                {
                    Label lbl = ((Label)myControl.Controls[0]);
                    dtSalaryCalculator.Rows[e.RowIndex][i] = lbl.Text;
                    i++;
                }
            }

            // Leaving edit mode and rebinding shows the edited values, which are kept only in the
            // view-state table until a statement is generated.
            gvDetails.EditIndex = -1;
            gvDetails.DataSource = dtSalaryCalculator;
            gvDetails.DataBind();

        }
        #endregion

        #region "btnGenerate_Click"
        protected void btnGenerate_Click(object sender, EventArgs e)
        {
            // Ticked rows are handled one at a time, each in its own transaction, so an error on
            // one row shows a message and the loop goes on with the next.
            if ((gvDetails.Rows != null) && gvDetails.Rows.Count > 0)
            {
                foreach (GridViewRow gvr in gvDetails.Rows)
                {
                    CheckBox chkSelect = gvr.FindControl("chkSelect") as CheckBox;
                    if (chkSelect.Checked)
                    {
                        // The old statement is deleted and the new one written in one transaction,
                        // so a failure leaves the old statement in place.
                        TransactionScope scope = new TransactionScope();
                        try
                        {
                            var employeeBussiness = new AI_HRnPayrollBusiness.EmployeeBusiness();

                            // gvr.RowIndex indexes the view-state table, so the grid must still
                            // show the rows of the last fetch. The "[Employee Name]" column serves
                            // both as the lookup key and as the new EmployeeId.
                            var checkData = employeeBussiness.GetSalaryTransactionTable(Convert.ToString(dtSalaryCalculator.Rows[gvr.RowIndex]["[Employee Name]"]), Convert.ToInt32(ddl_Month.SelectedValue.ToString()), Convert.ToInt32(ddl_Year.SelectedValue.ToString()));

                            if (checkData != null)
                            {
                                // Child lines carry the parent's SalaryId and are removed before
                                // the parent record itself.
                                employeeBussiness.DeleteSalaryChildTransaction(checkData.SalaryId);
                                employeeBussiness.DeleteSalaryTransaction(checkData.SalaryId);
                            }

                            var modelSalary = new SalaryTransactionTable();
                            // A fresh id is generated every time, so generating again gives a new
                            // statement id rather than reusing the deleted one.
                            modelSalary.SalaryId = Utilities.GenerateUniqueID("SL");
                            modelSalary.EmployeeId = Convert.ToString(dtSalaryCalculator.Rows[gvr.RowIndex]["[Employee Name]"]);
                            // Gross and net are read as text from their bracketed columns and
                            // converted with ConvertToDecimal.
                            modelSalary.EmployeeGrossSalary = Convert.ToString(dtSalaryCalculator.Rows[gvr.RowIndex]["[Employee Gross Salary]"]).ConvertToDecimal();
                            modelSalary.EmployeeNetSalary = Convert.ToString(dtSalaryCalculator.Rows[gvr.RowIndex]["[Employee Net Salary]"]).ConvertToDecimal();

                            // EmployeeCTC is left unset when no employee detail is found for that
                            // id.
                            var employeeDetail = employeeBussiness.GetEmployeeDetailObjByUserName(modelSalary.EmployeeId);
                            if (employeeDetail != null)
                                modelSalary.EmployeeCTC = employeeDetail.Salary;

                            modelSalary.Month = Convert.ToInt32(ddl_Month.SelectedValue.ToString());
                            modelSalary.Year = Convert.ToInt32(ddl_Year.SelectedValue.ToString());

                            employeeBussiness.AddOrUpdateSalaryTransaction(modelSalary);

                            var modelMaster = new MasterBusiness();

                            var dtSalaries = new List<RMBranchSalaryDTO>();

                            // An empty BranchCode takes the salary codes of every branch;
                            // otherwise only entries for this branch produce lines.
                            if (string.IsNullOrEmpty(this.BranchCode))
                                dtSalaries = relationshipMaster.GetBranchSalary();
                            else
                                dtSalaries = relationshipMaster.GetBranchSalary().FindAll(A => A.BranchCode == this.BranchCode);

                            if (dtSalaries.Count > 0)
                            {
                                foreach (var sl in dtSalaries)
                                {
                                    SalaryTransactionTableChild childSalary = new SalaryTransactionTableChild();
                                    childSalary.SalaryChildId = Utilities.GenerateUniqueID("SLC");
                                    childSalary.SalaryId = modelSalary.SalaryId;
                                    childSalary.SalaryCode = sl.SalaryCode;
                                    childSalary.PTSlabCode = string.Empty;
                                    // Each salary code in brackets is a column name in the calculated
                                    // table, and the cell value becomes the line amount.
                                    childSalary.ArtematicValue = Convert.ToString(dtSalaryCalculator.Rows[gvr.RowIndex]["[" + sl.SalaryCode + "]"]).ConvertToDecimal();
                                    employeeBussiness.AddOrUpdateSalaryChildTransaction(childSalary);
                                }
                            }

                            var dtPTSlabs = new List<RMBranchPTSlabDTO>();

                            // Tax slabs follow the same branch rule as salary codes above.
                            if (string.IsNullOrEmpty(this.BranchCode))
                                dtPTSlabs = relationshipMaster.GetBranchPTSlab();
                            else
                                dtPTSlabs = relationshipMaster.GetBranchPTSlab().FindAll(A => A.BranchCode == this.BranchCode);


                            if (dtPTSlabs.Count > 0)
                            {
                                foreach (var sl in dtPTSlabs)
                                {
                                    SalaryTransactionTableChild childSalary = new SalaryTransactionTableChild();
                                    childSalary.SalaryChildId = Utilities.GenerateUniqueID("SLC");
                                    childSalary.SalaryId = modelSalary.SalaryId;
                                    childSalary.PTSlabCode = sl.PTSlabCode;
                                    childSalary.SalaryCode = string.Empty;
                                    // Tax slab lines read their amount from the column named by the
                                    // bracketed slab code. A slab line leaves SalaryCode empty, just as
                                    // a component line leaves PTSlabCode empty.
                                    childSalary.ArtematicValue = Convert.ToString(dtSalaryCalculator.Rows[gvr.RowIndex]["[" + sl.PTSlabCode + "]"]).ConvertToDecimal();
                                    employeeBussiness.AddOrUpdateSalaryChildTransaction(childSalary);
                                }
                            }
                            // Complete is called after the last child line and before the success
                            // message. An exception skips it, so the Dispose in finally ends the
                            // scope without committing.
                            scope.Complete();

                            ltrSuccess.Text = "Salary statement generated successfully";
                            plHolderMessage.Controls.Add(pnlSuccess);
                        }
                        catch (Exception ex)
                        {
                            // An inner exception's message is shown, else the exception's own.
                            if (ex.InnerException != null) ltrError.Text = ex.InnerException.Message;
                            else ltrError.Text = ex.Message;
                            plHolderMessage.Controls.Add(pnlError);
                        }
                        finally
                        {
                            scope.Dispose();
                        }
                    }
                }
            }
        }
        #endregion

        #region "btn_View_Click"
        /// <summary>
        /// Fetches again for the month, year, page and page size currently selected.
        /// </summary>
        protected void btn_View_Click(object sender, EventArgs e)
        {
            EmployeeSalaries();
        }
        #endregion
    }
}
