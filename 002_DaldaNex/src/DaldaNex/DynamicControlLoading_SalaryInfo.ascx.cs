/*
 * Renders one employee's payslip for a chosen month and year as HTML and lists employees in a
 * paged grid for users in the Admin or Manager role. The first load fills the month and year
 * lists, renders the signed-in user's own payslip, then binds the employee grid. BindSalaryDetails
 * copies the getHtml template, replaces each ##TOKEN## with employee, bank and salary values, and
 * writes the result into PrintScreen. The earnings and deductions tables come from getEarnings and
 * getDeductions, and the net pay is spelled out by words. The View button, a grid row command and
 * the print link all work on the month, year and PrintScreen content set by these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AI_HrnPayrollModel;
using AI_HrnPayrollModel.CommonUtilities;
using AI_HRnPayrollBusiness;
using System.Globalization;
using System.Resources;

namespace DaldaNex
{
    public class DynamicControlLoading_SalaryInfo : BaseUserControl
    {
        #region Controls
        protected System.Web.UI.WebControls.DropDownList ddl_Month;
        protected System.Web.UI.WebControls.DropDownList ddl_Year;
        /// <summary>
        /// Pager for the employee grid; BindEmployees reads its current page index and sets its
        /// page size and record count.
        /// </summary>
        protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
        /// <summary>
        /// Page-size selector whose value is parsed as an integer in three places in BindEmployees,
        /// so every item value must be numeric.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlPage;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divTotalitems;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divGrid;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divgridfooterpagesize;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divgridbox;
        protected System.Web.UI.WebControls.Label lbl_HeaderName;
        protected System.Web.UI.WebControls.PlaceHolder plHolderMessage;
        protected System.Web.UI.WebControls.Label lblHeaderSalaryInformation;
        protected System.Web.UI.WebControls.GridView gvSearchResult;
        /// <summary>
        /// Container that receives the finished payslip HTML, and whose client id the print script
        /// targets.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlGenericControl PrintScreen;
        #endregion

        #region Class Level Variable
        /// <summary>
        /// Captured when the control instance is created; BindYear builds its year list from this
        /// value.
        /// </summary>
        DateTime month = DateTime.Now;
        public int CurrentMonth = 0;
        public int CurrentYear = 0;
        public string EmpName = string.Empty;
        public string EmpID = string.Empty;
        public string UserRole = string.Empty;
        /// <summary>
        /// Holds the payslip while BindSalaryDetails fills it token by token, and keeps the last
        /// rendered result afterwards.
        /// </summary>
        public string HTMLCODE = string.Empty;
        /// <summary>
        /// English month names indexed by month minus one, used for the payslip heading no matter
        /// what culture the month dropdown uses.
        /// </summary>
        public string[] MonthName = { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
        public Int16[] MonthNo = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
        #endregion

        #region Private Property
        /// <summary>
        /// Payslip template in which each ##NAME## token is a placeholder that BindSalaryDetails
        /// replaces; ##EMPNAME## appears twice, and string.Replace fills both places.
        /// </summary>
        private string getHtml
        {
            get
            {
                return @"<!DOCTYPE html PUBLIC '-//W3C//DTD XHTML 1.0 Transitional//EN' 'http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd'>
<html xmlns='http://www.w3.org/1999/xhtml'>
<head>
    <title>Salary Details</title>
    <style media='print' type='text/css'>
        body
        {
            font-family: Verdana,Arial,Liberation Sans,DejaVu Sans,sans-serif;
            color: Black;
            font-size: 12px;
            background: none repeat scroll 0% 0% rgb(ff,ff,ff);
        }
    </style>
    <style type='text/css'>
        .style1
        {
            width: 43%;
        }
        .style2
        {
            width: 54%;
        }
    </style>
</head>
<body>
    <div id='div_SalaryInfo' class='print' style='margin: 0; padding: 0;'>
        <table style='border: Solid 2px maroon; width: 6.96in; -webkit-border-radius: 5px;
            -moz-border-radius: 5px; border-radius: 5px;'>
            <tbody>
                <tr style='height: 100px; vertical-align: top'>
                    <td style='text-align: center;' class='style1'>
                        <img src='Images/WebCompany logo.png' alt='Company Logo' height='100px' 
                            style='width: 323px' />
                        <!-- ##COMPANYLOGO##-->
                    </td>
                    <td style='text-align: center; vertical-align: middle; font-size: 14px;' 
                        class='style2'>
                        <b>##EMPNAME##</b><br />
                       <br />
                        Example Enterprises Pvt Ltd(Sample Unit)<br />
                        No. 1, Example Floor<br />
                        Sample Industrial Area<br />
                        Sample Road, Sample Block<br />
                        Sample City 000 000<br />
                        Telephone No: 000000000000
                    </td>
                </tr>
                <tr>
                    <td colspan='2' style='text-align: center; padding: 20px 0px; border: solid 1px black;'>
                        <span style='display: inline-block; color: #061AA8; font-family: Trebuchet MS; font-size: 12pt;
                            font-weight: bold;'>PAYSLIP FOR THE MONTH OF ##MONTH## ##YEAR##</span>
                    </td>
                </tr>
                <tr style='width: 100%;'>
                    <td valign='top' align='left' class='style1'>
                        <table cellspacing='0' cellpadding='5' rules='all' border='1' style='width: 100%;
                                border-collapse: collapse; text-align: right;''>
                            <tbody>
                                <tr>
                                    <td align='left'>
                                        EMPLOYEE CODE
                                    </td>
                                    <td>
                                        ##EMPID##
                                    </td>
                                </tr>
                                <tr>
                                    <td align='left'>
                                        NAME
                                    </td>
                                    <td>
                                        ##EMPNAME##
                                    </td>
                                </tr>
                                <tr>
                                    <td align='left'>
                                        DATE OF JOINING
                                    </td>
                                    <td>
                                        ##DOJ##
                                    </td>
                                </tr>
                                
                                <tr>
                                    <td align='left'>
                                        DESIGNATION
                                    </td>
                                    <td>
                                        ##DESIG##
                                    </td>
                                </tr>
                                <tr>
                                    <td align='left'>
                                        PF ACCOUNT NO.
                                    </td>
                                    <td>
                                        ##PFNO##
                                    </td>
                                </tr>
                            </tbody>
                        </table>
                    </td>
                    <td align='left' class='style2' valign='top' >
                        <table cellspacing='0' cellpadding='5' rules='all' border='1' style='width: 100%;
                                border-collapse: collapse; text-align: right; vertical-align:top;'  >
                            <tbody>
                               
                                <tr>
                                    <td align='left'>
                                        PAN
                                    </td>
                                    <td>
                                        ##PANNO##
                                    </td>
                                </tr>
                                <tr>
                                    <td align='left'>
                                        BANK NAME
                                    </td>
                                    <td>
                                        ##BANKNAME##
                                    </td>
                                </tr>
                                <tr>
                                    <td align='left'>
                                        BANK ACCOUNT NUMBER
                                    </td>
                                    <td>
                                        ##BANKACCOUNTNO##
                                    </td>
                                </tr>
                                <tr>
                                    <td align='left'>
                                        MONTH DAYS
                                    </td>
                                    <td>
                                        ##DAYSWORKED##
                                    </td>
                                </tr>
                                
                            </tbody>
                        </table>
                    </td>
                </tr>
                <tr>
                    <td valign='top' class='style1'>
                        <div>
                            ##EARNNINGS##
                        </div>
                    </td>
                    <td valign='top' class='style2'>
                        <div>
                             ##DEDUCTIONS##
                        </div>
                    </td>
                </tr>
                <tr style='padding: 5px 0px 5px 0px;'>
                    <td class='style1' style='padding: 5px 0px 5px 0px;'>
                        <table style='width: 100%; text-align: center; font-weight: bold;'>
                            <tbody>
                                <tr>
                                    <td style='width: 33%; font-size: medium;'>
                                        NET PAY
                                    </td>
                                    <td style='width: 33%; font-size: medium;'>
                                        ##NETAMOUNT##
                                    </td>
                                    <td style='width: 33%;'>
                                    </td>
                                </tr>
                            </tbody>
                        </table>
                    </td>
                    <td class='style2'>
                    </td>
                </tr>
                <tr>
                    <td class='netpayword' colspan='2' style='text-align: left; padding: 5px 0px 5px 5px;'>
                        (##RUPEES_IN_WORDS##)
                    </td>
                </tr>
                <tr>
                    <td class='signature' colspan='2' style='text-align: center; padding: 5px 0px 5px 5px;
                        font-size: 10px;'>
                        This is a system generated pay slip. Hence, signature is not needed<br>
                    </td>
                </tr>
            </tbody>
        </table>
    </div>
</body>
</html>";
            }
        }
        #endregion

        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {

            try
            {
                lbl_HeaderName.Text = "Salary Info";
                // When the dropdown has no selected value yet, for example before its items are
                // bound, the current month or year is used instead of converting an empty string.
                CurrentMonth = ddl_Month.SelectedValue == "" ? System.DateTime.Now.Month : Convert.ToInt32(ddl_Month.SelectedValue);
                CurrentYear = ddl_Year.SelectedValue == "" ? System.DateTime.Now.Year : Convert.ToInt32(ddl_Year.SelectedValue);

                // The binding order matters here: BindSalaryDetails converts the dropdowns'
                // selected values to integers, so BindMonth and BindYear must fill and select them
                // first.
                if (IsFirstLoad)
                {

                    //Loading the Month           
                    BindMonth();

                    // Loading the year
                    BindYear();

                    //Bind the basic details of the individual employees    
                    BindSalaryDetails(Convert.ToInt32(ddl_Month.SelectedValue.ToString()), Convert.ToInt32(ddl_Year.SelectedValue.ToString()), Page.User.Identity.Name);
                    
                    //Binding the employee details
                    BindEmployees();

                }
            }
            catch (Exception ex)
            {
                // The inner exception's message is shown when there is one, otherwise the outer
                // message, and the error panel is added to the message placeholder.
                if (ex.InnerException != null)
                    ltrError.Text = ex.InnerException.Message;
                else
                    ltrError.Text = ex.Message;
                plHolderMessage.Controls.Add(pnlError);
            }
        }
        /// <summary>
        /// Fetches one page of employees for the current role and page size, shows the grid and
        /// item count, or hides the grid box when nothing is returned.
        /// </summary>
        private void BindEmployees()
        {
            int RecordCount = 0;
            List<EmployeeInfo> empInfo = null;
            // Admin gets every employee of the branch and Manager gets a list filtered by the
            // manager's user name; any other role leaves empInfo null, which takes the empty
            // branch below.
            if (Page.User.IsInRole("Admin"))
            {
                // Passes the pager's current page index and the selected page size, and receives
                // the total number of matching records through RecordCount.
                empInfo = new EmployeeBusiness().GetAllEmployeeInfo(BranchCode, AspNetPager1.CurrentPageIndex, int.Parse(ddlPage.SelectedValue, CultureInfo.CurrentCulture), out RecordCount);
            }
            else if (Page.User.IsInRole("Manager"))
            {
                empInfo = new EmployeeBusiness().GetAllEmployeeInfo(BranchCode, this.Page.User.Identity.Name, AspNetPager1.CurrentPageIndex, int.Parse(ddlPage.SelectedValue, CultureInfo.CurrentCulture), out RecordCount);
            }
            // The page size is set before RecordCount so that the page count written into
            // divTotalitems matches the size now selected.
            AspNetPager1.PageSize = int.Parse(ddlPage.SelectedValue, CultureInfo.CurrentCulture);
            PagedDataSource pds = new PagedDataSource();
            if (empInfo != null && empInfo.Count > 0)
            {
                lblHeaderSalaryInformation.Visible = true;

                pds.AllowPaging = true;
                pds.PageSize = int.Parse(ddlPage.SelectedValue, CultureInfo.CurrentCulture);
                pds.DataSource = empInfo;
                AspNetPager1.RecordCount = RecordCount;
                // For example, 25 records with a page size of 10 give "25 Items in 3 Pages".
                this.divTotalitems.InnerHtml = RecordCount + " Items in " + AspNetPager1.PageCount + " Pages";
                gvSearchResult.DataSource = empInfo;
                gvSearchResult.DataBind();
                // Up to 10 rows let the grid area size itself; 11 or more rows give it a fixed
                // 340px height.
                divGrid.Style.Add("height", empInfo.Count < 11 ? "auto" : "340px");
                // The footer with the page-size selector is only shown when there are more than 10
                // records in total.
                divgridfooterpagesize.Visible = AspNetPager1.RecordCount > 10;
                divgridbox.Visible = true;
            }
            else
            {
                // With no rows the count text is cleared and the grid is bound to null so that
                // rows from an earlier bind are not left on screen.
                AspNetPager1.RecordCount = 0;
                this.divTotalitems.InnerHtml = "";
                gvSearchResult.DataSource = null;
                gvSearchResult.DataBind();
                divgridbox.Visible = false;
            }
            // If the stored page index is past the last page, for example after the record count
            // has shrunk, the pager goes back to page 1.
            if (AspNetPager1.CurrentPageIndex > AspNetPager1.PageCount)
            {
                AspNetPager1.CurrentPageIndex = 1;
                pds.CurrentPageIndex = AspNetPager1.CurrentPageIndex - 1;
            }
            else
            {
                pds.CurrentPageIndex = AspNetPager1.CurrentPageIndex - 1;
            }
        }
        /// <summary>
        /// Bind the Month
        /// </summary>
        protected void BindMonth()
        {
            //Bind Months 
            DateTimeFormatInfo currentInfo = DateTimeFormatInfo.GetInstance(null);
            // Item values are the numbers 1 to 12, which the payslip code converts to int. The
            // text is the month name from the current culture.
            for (int i = 1; i <= 12; i++)
            {
                // Adding the months to the dropdown
                ddl_Month.Items.Add(new ListItem(currentInfo.GetMonthName(i), i.ToString()));
            }
            // January is at index 0, so the index is the current month minus one.
            ddl_Month.SelectedIndex = System.DateTime.Now.Month - 1;
        }

        /// <summary>
        /// Bind the Year
        /// </summary>
        protected void BindYear()
        {
            // Adds two items, the previous year and then the current year, based on the month
            // field; with current year Y the list is Y-1, Y.
            for (int i = -1; i <= 0; i++)
            {
                DateTime temp = month.AddYears(i);
                ListItem item = new ListItem();
                item.Text = temp.ToString("yyyy");
                item.Value = temp.ToString("yyyy");
                ddl_Year.Items.Add(item);
            }
            // Selects the current year, which is the last item added by the loop above.
            ddl_Year.SelectedValue = System.DateTime.Now.Year.ToString();
        }

        /// <summary>
        /// Do the command Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvSearchResult_OnRowCommand(object sender, GridViewCommandEventArgs e)
        {
            // The row's command argument is used as the user name whose payslip is loaded, for the
            // month and year now selected.
            BindSalaryDetails(Convert.ToInt32(ddl_Month.SelectedValue.ToString()), Convert.ToInt32(ddl_Year.SelectedValue.ToString()), Convert.ToString(e.CommandArgument));
        }

        /// <summary>
        /// Binding the Salary Details
        /// </summary>
        /// <param name="month"></param>
        /// <param name="year"></param>
        /// <param name="userId"></param>

        protected void BindSalaryDetails(int month, int year, string userId)
        {
            EmployeeBusiness objBLL = new EmployeeBusiness();
            // The transaction row for this user, month and year decides whether a payslip exists;
            // when it is null only a "No Record Found" box is shown.
            SalaryTransactionTable salaryTransaction = objBLL.GetSalaryTransactionTable(userId, month, year);

            if (salaryTransaction != null)
            {
                var objEmployeeinfo = objBLL.GetUserObjByUserName(userId);
                EmployeeDetail empDetail = objBLL.GetEmployeeDetailObjByUserName(userId);
                HTMLCODE = GetSalaryFormat();
                HTMLCODE = HTMLCODE.Replace("##EMPID##", objEmployeeinfo.EmployeeCode);
                // The name slot is filled with the user name passed in, and both ##EMPNAME##
                // places in the template get it.
                HTMLCODE = HTMLCODE.Replace("##EMPNAME##", userId);

                if (empDetail != null)
                {
                    var deptInfo = masterBusiness.GetDepartMents(false).Find(A => A.DepartmentCode == empDetail.DepartmentCode);
                    var desigInfo = masterBusiness.GetDesignation(false).Find(A => A.DesignationCode == empDetail.DesignationCode);

                    // The designation token is filled only when a matching designation code is
                    // found in the master list.
                    if (desigInfo != null)
                        HTMLCODE = HTMLCODE.Replace("##DESIG##", desigInfo.Description.ToUpper());
                    HTMLCODE = HTMLCODE.Replace("##PFNO##", string.Empty);
                    HTMLCODE = HTMLCODE.Replace("##PANNO##", empDetail.PanNo);
                }
                // Fields with no employee detail or designation are left blank
                HTMLCODE = HTMLCODE.Replace("##DESIG##", string.Empty).Replace("##PFNO##", string.Empty).Replace("##PANNO##", string.Empty);

                // Month 3, for example, gives "MARCH"; a month outside 1 to 12 would index outside
                // MonthName.
                HTMLCODE = HTMLCODE.Replace("##MONTH##", MonthName[month - 1].ToString().ToUpper());
                HTMLCODE = HTMLCODE.Replace("##YEAR##", year.ToString());

                if (objEmployeeinfo != null)
                {
                    HTMLCODE = HTMLCODE.Replace("##DOJ##", Convert.ToDateTime(objEmployeeinfo.JoiningDate).ToString("dd-MMM-yyyy"));
                    // MONTH DAYS is the calendar length of the selected month, for example 29 for
                    // February in a leap year, not a count of days worked.
                    HTMLCODE = HTMLCODE.Replace("##DAYSWORKED##", System.DateTime.DaysInMonth(year, month).ToString());
                }

                HTMLCODE = HTMLCODE.Replace("##BANKNAME##", objEmployeeinfo.BankName);
                HTMLCODE = HTMLCODE.Replace("##BANKACCOUNTNO##", objEmployeeinfo.BankAccountNo);

                // Both tables are built from the same salary id and the employee's branch; the
                // gross total is passed in from the transaction rather than summed from the rows.
                HTMLCODE = HTMLCODE.Replace("##EARNNINGS##", getEarnings(salaryTransaction.SalaryId, salaryTransaction.EmployeeGrossSalary, objEmployeeinfo.BranchCode));
                HTMLCODE = HTMLCODE.Replace("##DEDUCTIONS##", getDeductions(salaryTransaction.SalaryId, objEmployeeinfo.BranchCode));
                HTMLCODE = HTMLCODE.Replace("##NETAMOUNT##", Convert.ToString(salaryTransaction.EmployeeNetSalary).ConvertToDecimal().ToString());

                var netAmount = Convert.ToString(salaryTransaction.EmployeeNetSalary).ConvertToDecimal();
                // Only the whole-rupee part is spelled out here; for 1234.50 this gives "One
                // Thousand Two Hundred and Thirty Four Rupees".
                var stringBuilder = new System.Text.StringBuilder(words((long)decimal.Truncate(netAmount)) + " Rupees");
                // The fraction is scaled to paise and rounded to the nearest whole number, with
                // ties going to the even number under decimal.Round's default; .50 becomes 50.
                long paise = (long)decimal.Round((netAmount - decimal.Truncate(netAmount)) * 100);
                // A paise phrase is appended only when it is non-zero, so 1234.50 ends with "
                // Fifty Paise" and 1234.00 ends at "Rupees".
                if (paise > 0)
                    stringBuilder.Append(" " + words(paise) + " Paise");

                try
                {
                    HTMLCODE = HTMLCODE.Replace("##RUPEES_IN_WORDS##", stringBuilder.ToString());
                }
                catch (Exception ex)
                {
                    ex.Data.Clear();
                }

                PrintScreen.InnerHtml = HTMLCODE;
            }
            else
            {
                // Replaces any earlier payslip in the container, so a month with no data does not
                // leave the previous payslip showing.
                PrintScreen.InnerHtml = "<div style='padding: 10px 0px 10px 10px; color: Maroon; font-weight: bold; border:solid 1px gray;'> No Record Found </div>";
            }
        }

        /// <summary>
        /// Getting the earnings which is to be viewed
        /// </summary>
        /// <param name="salaryId"></param>
        /// <param name="grossTotal"></param>
        /// <param name="branchCode"></param>
        /// <returns></returns>

        private string getEarnings(string salaryId, decimal? grossTotal, string branchCode)
        {
            // The child rows hold both earnings and deductions; this method keeps only the
            // earnings rows, and getDeductions loads the same rows again on its own.
            var salaryTransactionList = new EmployeeBusiness().GetSalaryTransactionTableChild(salaryId);
            string html = @"<table cellspacing='0' cellpadding='5' rules='all' border='1' style='width: 100%;
                                border-collapse: collapse; text-align: right;'>
                                <tbody>
                                    <tr align='center' style='font-weight: bold;'>
                                        <th scope='col'>
                                            Earnings
                                        </th>
                                        <th scope='col'>
                                            Amount
                                        </th>
                                    </tr>";
            if (salaryTransactionList != null && salaryTransactionList.Count > 0)
            {
                // Earnings rows are the ones that carry a salary code; rows without one are
                // deduction rows handled by getDeductions.
                var earningsList = salaryTransactionList.FindAll(A => !String.IsNullOrEmpty(A.SalaryCode));
                var branchSalaryList = relationshipMaster.GetBranchSalary().FindAll(A => A.BranchCode == branchCode);
                // The inner join drops rows whose code is not mapped to this branch or whose
                // mapping is not "Y", and sorts the rest by the branch's sequence number; a code
                // mapped twice would list its row twice.
                earningsList = (from child in earningsList
                                join master in branchSalaryList
                                on child.SalaryCode equals master.SalaryCode
                                where master.IsAvailable == "Y"
                                orderby master.SequenceNo
                                select child).ToList();

                if (earningsList != null && earningsList.Count > 0)
                {
                    foreach (var objSalaryTransactionTableChild in earningsList)
                    {
                        // Rows with a zero or negative amount are left out of the table, but the
                        // gross total below does not depend on them.
                        if (Convert.ToString(objSalaryTransactionTableChild.ArtematicValue).ConvertToDecimal() > 0)
                        {
                            // The row label is the salary code's description from the master list,
                            // in upper case.
                            html += string.Format(@" <tr>
                                        <td align='left'>
                                           {0}
                                        </td>
                                        <td>
                                            {1}
                                        </td>
                                    </tr>", masterBusiness.GetSalaryCodes(false).
                                                           Find(A => A.SalaryCode == objSalaryTransactionTableChild.SalaryCode).Description.ToUpper(), Convert.ToString(objSalaryTransactionTableChild.ArtematicValue).ConvertToDecimal());
                        }
                    }
                }
            }
            // The GROSS TOTAL row always closes the table, even when no earnings rows are printed,
            // and shows the gross amount stored on the transaction.
            html += string.Format(@" <tr>
                                        <td style='text-align: right; font-weight: bold;'>
                                           {0}
                                        </td>
                                        <td>
                                            {1}
                                        </td>
                                    </tr>", "GROSS TOTAL", Convert.ToString(grossTotal).ConvertToDecimal());
            html += @"                 
                                </tbody>
                            </table>";
            return html;
        }

        /// <summary>
        /// Getting the deductions which is to be viewed
        /// </summary>
        /// <param name="salaryId"></param>
        /// <param name="branchCode"></param>
        /// <returns></returns>
        private string getDeductions(string salaryId, string branchCode)
        {
            // Reads the same child rows as getEarnings but keeps only the deduction rows, and sums
            // their total itself.
            var salaryTransactionList = new EmployeeBusiness().GetSalaryTransactionTableChild(salaryId);
            string html = @" <table cellspacing='0' cellpadding='5' rules='all' border='1' style='width: 100%;
                                 border-collapse: collapse; text-align: right;'>
                                <tbody>
                                    <tr align='center' style='font-weight: bold;'>
                                        <th scope='col'>
                                            Deductions
                                        </th>
                                        <th scope='col'>
                                            Amount
                                        </th>
                                    </tr>";
            // Nullable because the row amounts are nullable; adding a null amount makes the
            // running total null, since lifted addition with null gives null.
            decimal? totalDeductions = 0;
            if (salaryTransactionList != null && salaryTransactionList.Count > 0)
            {
                // Deduction rows are the ones that carry a PT slab code.
                var deductionsList = salaryTransactionList.FindAll(A => !String.IsNullOrEmpty(A.PTSlabCode));
                var branchPTSlabList = relationshipMaster.GetBranchPTSlab().FindAll(A => A.BranchCode == branchCode);
                // Same filtering as for earnings: only slab codes enabled ("Y") for this branch
                // are kept, in branch sequence order.
                deductionsList = (from child in deductionsList
                                  join master in branchPTSlabList
                                  on child.PTSlabCode equals master.PTSlabCode
                                  where master.IsAvailable == "Y"
                                  orderby master.SequenceNo
                                  select child).ToList();
                if (deductionsList != null && deductionsList.Count > 0)
                {
                    foreach (var objSalaryTransactionTableChild in deductionsList)
                    {
                        // The sum includes every joined row, including zero or negative amounts
                        // that are not printed below.
                        totalDeductions += objSalaryTransactionTableChild.ArtematicValue;
                        if (Convert.ToString(objSalaryTransactionTableChild.ArtematicValue).ConvertToDecimal() > 0)
                        {
                            html += string.Format(@" <tr>
                                        <td align='left'>
                                           {0}
                                        </td>
                                        <td>
                                            {1}
                                        </td>
                                    </tr>", masterBusiness.GetPTSlabs(false).Find(A => A.PTSlabCode == objSalaryTransactionTableChild.PTSlabCode).Description.ToUpper(), Convert.ToString(objSalaryTransactionTableChild.ArtematicValue).ConvertToDecimal());
                        }
                    }
                }
            }
            // Unlike the gross total, this total comes from the rows themselves, not from a stored
            // transaction value.
            html += string.Format(@" <tr><td style='text-align: right; font-weight: bold;'>{0}</td><td>{1}</td></tr>", "TOTAL DEDUCTIONS", Convert.ToString(totalDeductions).ConvertToDecimal());
            html += @"                 
                                </tbody>
                            </table>";
            return html;
        }

        /// <summary>
        /// Getting the words to be displayed
        /// </summary>
        /// <param name="numbers"></param>
        /// <returns></returns>
        public string words(long numbers)
        {
            // Spells a whole number in words using the Indian grouping of units, thousands, lakhs
            // and crores, with "and" before the last part of a group.
            long n = numbers;

            // Zero would produce no group text in the loops below, so it is answered here.
            if (n == 0)
                return "Zero";
            else if (n == int.MinValue)
                return "Minus Two Hundred and Fourteen Crore Seventy Four Lakh Eighty Three Thousand Six Hundred and Forty Eight";

            long[] numArray = new long[4];
            int first = 0;
            System.Text.StringBuilder strRupee = new System.Text.StringBuilder();

            // Negative numbers are prefixed with "Minus " and then spelled out as positive.
            if (n < 0)
            {
                strRupee.Append("Minus ");
                n = -n;
            }

            string[] ones = { "", "One ", "Two ", "Three ", "Four ", "Five ", "Six ", "Seven ", "Eight ", "Nine " };
            string[] teens = { "Ten ", "Eleven ", "Twelve ", "Thirteen ", "Fourteen ", "Fifteen ", "Sixteen ", "Seventeen ", "Eighteen ", "Nineteen " };
            string[] tens = { "Twenty ", "Thirty ", "Forty ", "Fifty ", "Sixty ", "Seventy ", "Eighty ", "Ninety " };
            string[] thousands = { "Thousand ", "Lakh ", "Crore " };

            // Splits the number into groups: units take the last three digits, thousands and lakhs
            // two digits each, and crores everything above.
            numArray[0] = n % 1000; // units
            numArray[1] = n / 1000;
            // For example 125000 gives units 0, thousands 125 minus 100 = 25, lakhs 1 and crores
            // 0, which reads "One Lakh Twenty Five Thousand".
            numArray[2] = n / 100000;
            numArray[1] = numArray[1] - (100 * numArray[2]); // thousands
            numArray[3] = n / 10000000; // crores
            numArray[2] = numArray[2] - (100 * numArray[3]); // lakhs
            // Finds the highest non-zero group among crores, lakhs and thousands; if all three are
            // zero, first stays 0 and only the units group is spelled out.
            for (int i = 3; i > 0; i--)
            {
                if (numArray[i] != 0)
                {
                    first = i;
                    break;
                }
            }
            for (int i = first; i >= 0; i--)
            {
                // Zero groups are skipped together with their scale word, so 100050 reads "One
                // Lakh and Fifty" with no "Thousand".
                if (numArray[i] == 0) continue;
                // Splits a group into digits; for 234, h is 2, t is 23 minus 20 = 3 and u is 4.
                long u = numArray[i] % 10; //ones
                long t = numArray[i] / 10;
                long h = numArray[i] / 100; //hundreds
                t = t - (10 * h); //tens
                // Only the units group can hold a hundreds digit, because the other groups are at
                // most 99 after the split above, except the crore group.
                if (h > 0) strRupee.Append(ones[h] + "Hundred ");
                if (u > 0 || t > 0)
                {
                    // "and" comes after a hundreds word, or before the last two digits of the
                    // units group, so 1005 reads "One Thousand and Five" and 234 reads "Two
                    // Hundred and Thirty Four".
                    if (h > 0 || i == 0) strRupee.Append("and ");
                    // A tens digit of 0 uses the ones words, 1 uses the teens words (which are
                    // indexed by the units digit) and 2 to 9 use the tens words plus the ones
                    // word.
                    if (t == 0)
                        strRupee.Append(ones[u]);
                    else if (t == 1)
                        strRupee.Append(teens[u]);
                    else
                        strRupee.Append(tens[t - 2] + ones[u]);
                }
                // Each non-zero group above units is followed by its scale word: index 1 gives
                // Thousand, 2 gives Lakh and 3 gives Crore.
                if (i != 0) strRupee.Append(thousands[i - 1]);
            }
            // Every word fragment ends in a space, so the trailing one is trimmed.
            return strRupee.ToString().TrimEnd();
        }

        /// <summary>
        /// Getting the salary format
        /// </summary>
        /// <returns></returns>
        protected string GetSalaryFormat()
        {
            // Removes that fixed character sequence from the template wherever it occurs before
            // any token is replaced.
            return getHtml.Replace("ï»¿", "");
        }

        /// <summary>
        /// Btn View Clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_View_Click(object sender, EventArgs e)
        {
            //Bind the Salary based upon the month and year
            BindSalaryDetails(Convert.ToInt32(ddl_Month.SelectedValue.ToString()), Convert.ToInt32(ddl_Year.SelectedValue.ToString()), Page.User.Identity.Name);
        }

        /// <summary>
        /// PageChanged Pager
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void AspNetPager1_PageChanged(object sender, EventArgs e)
        {
            // The pager has already moved to the new page index when this fires, so a rebind is
            // enough to fetch that page.
            BindEmployees();
        }

        /// <summary>
        /// Event to be called while Selected Index chanaged  in the PageDropdown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlPage_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A new page size can make the old page index invalid, so paging starts again from
                // the first page.
                AspNetPager1.CurrentPageIndex = 1;
                BindEmployees();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        protected void btn_refresh_Click(object sender, ImageClickEventArgs e)
        {

        } 
        #endregion
        /// <summary>
        /// Printing the Salary Format
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void lnkPrint_Click(object sender, EventArgs e)
        {
            // Runs printInvoice on the client with PrintScreen's rendered id, so whatever payslip
            // was last written there is printed. The false argument means the script text has to
            // carry its own script tags.
            ScriptManager.RegisterStartupScript(Page, GetType(), "printInvoice", "<script type='text/javascript'>printInvoice('" + PrintScreen.ClientID + "')</script>", false);
        }
    }
}
