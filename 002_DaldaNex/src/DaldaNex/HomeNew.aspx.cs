/*
 * Runs the main Web Forms shell page. It builds a navigation menu in code that depends on the
 * user's role, and swaps a user control into plHolderMain according to the menu item clicked. On
 * every request OnInit calls AddMenuItems, which creates list items and LinkButtons under tabs,
 * wires each button's Click to lnkBtnMasterAddition_Click, and registers each button as an
 * asynchronous trigger of upMain. That handler maps the button's CommandArgument to a control
 * path, stores it in LastLoadedControl and calls LoadUserControl, which clears the placeholder and
 * loads the control at that path. For authenticated requests, OnLoad first reloads whatever
 * LastLoadedControl already holds, so the shown control is rebuilt before any click handler
 * replaces it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using log4net;
namespace DaldaNex
{
    /// <summary>
    /// Derives from HMISBasePage, which must supply LastLoadedControl, BASE_PATH,
    /// usercontrolExtension, FormsService and IsAutecticated, since none of them is declared here.
    /// Both LoadUserControl methods override members of that base, so base-class code can also call
    /// them to refresh the placeholder.
    /// </summary>
    public class HomeNew : HMISBasePage
    {
        /// <summary>
        /// One log4net logger shared by every instance of this page, named after the page type;
        /// OnLoad writes the application's base address to it at Info level.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(HomeNew));

        /// <summary>
        /// upMain, plHolderMain, lnkUploadFile, lblUserName and tabs are used but never created in
        /// this class, so they must already be set when OnInit runs. Web Forms fills protected
        /// fields like these from markup controls that have the same IDs.
        /// </summary>
        protected UpdatePanel upMain;
        protected PlaceHolder plHolderMain;
        protected LinkButton lnkUploadFile;
        protected Label lblUserName;
        protected LinkButton lnkBtnMasterAddition;
        /// <summary>
        /// li through lnkBtnAddBranch are protected, but the SuperAdmin and Admin branches of
        /// AddMenuItems assign fresh instances to them on each request, replacing whatever they
        /// held before OnInit.
        /// </summary>
        protected HtmlGenericControl li;
        protected HtmlGenericControl ulMasterSubMenu;
        protected HtmlGenericControl liMasterSub1;
        protected LinkButton lnkBtnAddBranch;
        protected HtmlGenericControl tabs;
        /// <summary>
        /// The private fields from here on hold the dynamically built menu. A new page object
        /// serves each request, so these fields start null, and AddMenuItems sets only those its
        /// role branch assigns.
        /// </summary>
        private LinkButton lnkBtnAddDepartment;
        private LinkButton lnkBtnAddDesignation;
        private LinkButton lnkBtnAddGrade;
        private LinkButton lnkBtnAddHolidays;
        private LinkButton lnkBtnAddLeaves;
        private LinkButton lnkBtnAddSalary;
        private LinkButton lnkBtnAddTaxSlab;
        private LinkButton lnkAddFinancialYear;
        private HtmlGenericControl liSearchAddition;
        private LinkButton lnkBtnSearchAddition;
        private HtmlGenericControl liSecondMenuItem;
        private LinkButton lnkBtnPayroll;
        private HtmlGenericControl liMasterSub2;
        private LinkButton lnkAllowanceNDeduction;
        private LinkButton lnkDeduction;
        private HtmlGenericControl liThridMenuItem;
        private LinkButton lnkBtnAllEmployes;
        private HtmlGenericControl liMasterSub3;
        private LinkButton lnkbtnAddUser;
        private LinkButton lnkbtnSalaryCalculator;
        private HtmlGenericControl ulMasterSubMenu2;
        private HtmlGenericControl liFourthMenuItem;
        private LinkButton lnkSalaryInfo;
        private HtmlGenericControl liFifthMenuItem;
        private LinkButton lnkBtnLeave;
        /// <summary>
        /// Scratch slot reused for every trigger registration. Each use first creates a new
        /// AsyncPostBackTrigger, because upMain.Triggers keeps a reference to every trigger added
        /// and one instance cannot stand for two buttons.
        /// </summary>
        private AsyncPostBackTrigger trig2;
        private HtmlGenericControl liHelp;
        private HtmlGenericControl liNotify;
        private LinkButton lnkBtnHelp;
        private LinkButton lnkBtnNotify;
    
        #region All Event Handler Method
        /// <summary>
        /// Replaces the content of plHolderMain with a fresh control loaded from the path in
        /// LastLoadedControl; a null or empty path leaves the placeholder untouched. OnLoad and the
        /// click handlers both call it, so a postback that picks a new screen runs it twice: once
        /// to rebuild the previous control, then again for the new one.
        /// </summary>
        public override void LoadUserControl()
        {
            var controlPath = LastLoadedControl;
            if (!string.IsNullOrEmpty(controlPath))
            {
                // Clearing first keeps a single loaded control in the placeholder. Without it,
                // each call would append another control, and a second control with the same
                // derived ID would clash with the first.
                plHolderMain.Controls.Clear();
                // LoadControl parses the .ascx at this path; a path that cannot be loaded as a
                // user control throws here, and nothing in this method catches it.
                var ucControl = (UserControl)LoadControl(controlPath);
                // The ID is the path with every occurrence of BASE_PATH and of
                // usercontrolExtension removed, because String.Replace strips all matches and not
                // just a prefix or suffix. The same path yields the same ID on each request, which
                // lets the control's view state and posted events line up across postbacks.
                ucControl.ID = controlPath.Replace(BASE_PATH, string.Empty).Replace(usercontrolExtension, string.Empty);
                // Adding the control to the page tree makes it run its lifecycle up to the page's
                // current stage, so its Init and, when called from OnLoad, its Load run during
                // this call.
                plHolderMain.Controls.Add(ucControl);
            }
        }

        /// <summary>
        /// Opens the employee detail control for the signed-in user. LastLoadedControl must be set
        /// before the call, because the overload reads the path from that property, not from an
        /// argument.
        /// </summary>
        protected void lnkMore_Click(object sender, EventArgs e)
        {
            LastLoadedControl = "DynamicControlLoading/EmployeeDetail.ascx";
                    // Param is set only on this request. When OnLoad later reloads the same path,
                    // it uses the parameterless overload, so the control receives no value there.
                    LoadUserControl(Convert.ToString(Page.User.Identity.Name));
        }
        /// <summary>
        /// Works like the parameterless overload, except that a control implementing ICustomParams
        /// receives param before it joins the page. A control that does not implement the interface
        /// loads normally, and the value is dropped.
        /// </summary>
        public override void LoadUserControl(string param)
        {
            var controlPath = LastLoadedControl;
            if (!string.IsNullOrEmpty(controlPath))
            {
                plHolderMain.Controls.Clear();
                var ucControl = (UserControl)LoadControl(controlPath);

                // The as-cast yields null rather than throwing, so any user control can be loaded
                // through this overload whether or not it accepts a parameter.
                var clLoad = ucControl as ICustomParams;
                if (clLoad != null)
                {
                    // Set before Controls.Add so the value is already in place when the control's
                    // own Init and Load run as it catches up with the page.
                    clLoad.Param = param;
                }
                ucControl.ID = controlPath.Replace(BASE_PATH, string.Empty).Replace(usercontrolExtension, string.Empty);
                plHolderMain.Controls.Add(ucControl);
            }
        }
        /// <summary>
        /// Ends the sign-in through FormsService, then abandons the session. Session.Abandon
        /// releases the session state when this request finishes, so the next request starts with a
        /// new session.
        /// </summary>
        protected void lnkBtnLogOut_Click(object sender, EventArgs e)
        {
            FormsService.SignOut();            
            Session.Abandon();
        }


        /// <summary>
        /// Builds the side menu under tabs for the first matching role, checked in the order
        /// SuperAdmin, Admin, Manager, with a small fallback menu for anyone else, then appends
        /// Help for every user. Because the chain is else-if, a user in several roles gets only the
        /// first matching menu. Every button routes to lnkBtnMasterAddition_Click and is registered
        /// as an AsyncPostBackTrigger of upMain.
        /// </summary>
        public void AddMenuItems()
        {
            // SuperAdmin gets Settings (including Manage Branch), Search Employee, Payroll, and
            // Employee with Salary Calculator. This branch creates no Salary Info, Leave or Notify
            // item.
            if (User.IsInRole("SuperAdmin"))
            {
                // The treeview class on this item and treeview-menu on its inner ul mark the
                // header and its nested list; the header's own link is also clickable and loads a
                // screen.
                li = new HtmlGenericControl("li");
                li.ID = "li";
                li.Attributes.Add("class", "treeview");
                tabs.Controls.Add(li);

                lnkBtnMasterAddition = new LinkButton();
                lnkBtnMasterAddition.ID = "lnkBtnMasterAdditionValue";
                lnkBtnMasterAddition.CommandArgument = "ADS";
                // LinkButton renders Text as HTML inside the anchor, which is how the icon image
                // and the arrow markup appear; these strings are fixed literals.
                lnkBtnMasterAddition.Text = "<span><img alt='Settings' src='Images/setting-15x15.png' />&nbsp;Settings</span><i class='fa fa-angle-left pull-right'></i>";

                // Handlers are attached on every request because the buttons are new objects each
                // time. ASP.NET raises Click only on a control that exists with the same ID when
                // postback events are processed.
                lnkBtnMasterAddition.Click += new EventHandler(lnkBtnMasterAddition_Click);
                li.Controls.Add(lnkBtnMasterAddition);

                ulMasterSubMenu = new HtmlGenericControl("ul");
                ulMasterSubMenu.ID = "MasterSubMenu";
                ulMasterSubMenu.Attributes.Add("class", "treeview-menu");
                li.Controls.Add(ulMasterSubMenu);

                // All Settings links are added to this one li rather than one li each, so they
                // render as siblings inside a single list item of the submenu.
                liMasterSub1 = new HtmlGenericControl("li");
                liMasterSub1.ID = "liMasterSub1";
                ulMasterSubMenu.Controls.Add(liMasterSub1);

                // Each CommandArgument must match a case in lnkBtnMasterAddition_Click exactly,
                // including letter case; an unmatched value loads UnderDevelopment.ascx instead.
                lnkBtnAddBranch = new LinkButton();
                lnkBtnAddBranch.ID = "lnkBtnAddBranch";
                lnkBtnAddBranch.CommandArgument = "AB";
                lnkBtnAddBranch.Text = "<i class='fa fa-angle-double-right'></i>Manage Branch";
                lnkBtnAddBranch.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkBtnAddBranch);

                lnkBtnAddDepartment = new LinkButton();
                lnkBtnAddDepartment.ID = "lnkBtnAddDepartment";
                lnkBtnAddDepartment.CommandArgument = "AD";
                lnkBtnAddDepartment.Text = "<i class='fa fa-angle-double-right'></i>Manage Department";
                lnkBtnAddDepartment.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkBtnAddDepartment);

                lnkBtnAddDesignation = new LinkButton();
                lnkBtnAddDesignation.ID = "lnkBtnAddDesignation";
                lnkBtnAddDesignation.CommandArgument = "ADesg";
                lnkBtnAddDesignation.Text = "<i class='fa fa-angle-double-right'></i>Manage Designation";
                lnkBtnAddDesignation.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkBtnAddDesignation);

                lnkBtnAddGrade = new LinkButton();
                lnkBtnAddGrade.ID = "lnkBtnAddGrade";
                lnkBtnAddGrade.CommandArgument = "AGrad";
                lnkBtnAddGrade.Text = "<i class='fa fa-angle-double-right'></i>Manage Grade";
                lnkBtnAddGrade.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkBtnAddGrade);

                lnkBtnAddHolidays = new LinkButton();
                lnkBtnAddHolidays.ID = "lnkBtnAddHolidays";
                lnkBtnAddHolidays.CommandArgument = "AH";
                lnkBtnAddHolidays.Text = "<i class='fa fa-angle-double-right'></i>Manage Holidays";
                lnkBtnAddHolidays.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkBtnAddHolidays);

                lnkBtnAddLeaves = new LinkButton();
                lnkBtnAddLeaves.ID = "lnkBtnAddLeaves";
                lnkBtnAddLeaves.CommandArgument = "AL";
                lnkBtnAddLeaves.Text = "<i class='fa fa-angle-double-right'></i>Manage Leaves";
                lnkBtnAddLeaves.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkBtnAddLeaves);

                lnkBtnAddSalary = new LinkButton();
                lnkBtnAddSalary.ID = "lnkBtnAddSalary";
                lnkBtnAddSalary.CommandArgument = "AS";
                lnkBtnAddSalary.Text = "<i class='fa fa-angle-double-right'></i>Manage Salary";
                lnkBtnAddSalary.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkBtnAddSalary);

                lnkBtnAddTaxSlab = new LinkButton();
                lnkBtnAddTaxSlab.ID = "lnkBtnAddTaxSlab";
                lnkBtnAddTaxSlab.CommandArgument = "ATaxSlab";
                lnkBtnAddTaxSlab.Text = "<i class='fa fa-angle-double-right'></i>Manage Tax Slab";
                lnkBtnAddTaxSlab.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkBtnAddTaxSlab);

                lnkAddFinancialYear = new LinkButton();
                lnkAddFinancialYear.ID = "lnkAddFinancialYear";
                lnkAddFinancialYear.CommandArgument = "MFY";
                lnkAddFinancialYear.Text = "<i class='fa fa-angle-double-right'></i>Manage Financial Year";
                lnkAddFinancialYear.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkAddFinancialYear);


                // Search Employee is a single item with no submenu and no treeview class, added
                // directly under tabs.
                liSearchAddition = new HtmlGenericControl("li");
                liSearchAddition.ID = "liSearchAddition";
                tabs.Controls.Add(liSearchAddition);
                lnkBtnSearchAddition = new LinkButton();
                lnkBtnSearchAddition.ID = "lnkBtnSearchAddition";
                lnkBtnSearchAddition.CommandArgument = "SearchEmployee";
                lnkBtnSearchAddition.Text = "<span><img alt='Search Employee' src='Images/search-15x15.png' />&nbsp;Search Employee</span>";
                lnkBtnSearchAddition.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liSearchAddition.Controls.Add(lnkBtnSearchAddition);


                liSecondMenuItem = new HtmlGenericControl("li");
                liSecondMenuItem.ID = "liSecondMenuItem";
                liSecondMenuItem.Attributes.Add("class", "treeview");
                tabs.Controls.Add(liSecondMenuItem);

                // PT on the Payroll header maps to the same Allowance control as the Allowance
                // link below, so clicking the header opens that screen.
                lnkBtnPayroll = new LinkButton();
                lnkBtnPayroll.ID = "lnkBtnPayroll";
                lnkBtnPayroll.CommandArgument = "PT";
                lnkBtnPayroll.Text = "<span><img alt='Payroll' src='Images/payroll-15x15.png' />&nbsp;Payroll</Span><i class='fa fa-angle-left pull-right'></i>";
                lnkBtnPayroll.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liSecondMenuItem.Controls.Add(lnkBtnPayroll);

                // ulMasterSubMenu is reused here and again for the Employee submenu, so after this
                // branch the field refers to the last ul created. The distinct IDs MasterSubMenu,
                // MasterSubMenu2 and MasterSubMenu3 keep the three lists apart on the page.
                ulMasterSubMenu = new HtmlGenericControl("ul");
                ulMasterSubMenu.ID = "MasterSubMenu2";
                ulMasterSubMenu.Attributes.Add("class", "treeview-menu");
                liSecondMenuItem.Controls.Add(ulMasterSubMenu);

                liMasterSub2 = new HtmlGenericControl("li");
                liMasterSub2.ID = "liMasterSub2";
                ulMasterSubMenu.Controls.Add(liMasterSub2);

                lnkAllowanceNDeduction = new LinkButton();
                lnkAllowanceNDeduction.ID = "lnkAllowanceNDeduction";
                lnkAllowanceNDeduction.CommandArgument = "Allow";
                lnkAllowanceNDeduction.Text = "<i class='fa fa-angle-double-right'></i>Allowance";
                lnkAllowanceNDeduction.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub2.Controls.Add(lnkAllowanceNDeduction);

                lnkDeduction = new LinkButton();
                lnkDeduction.ID = "lnkDeduction";
                lnkDeduction.CommandArgument = "Deduction";
                lnkDeduction.Text = "<i class='fa fa-angle-double-right'></i>Deduction";
                lnkDeduction.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub2.Controls.Add(lnkDeduction);

                liThridMenuItem = new HtmlGenericControl("li");
                liThridMenuItem.Attributes.Add("class", "treeview");
                liThridMenuItem.ID = "liThridMenuItem";
                tabs.Controls.Add(liThridMenuItem);

                // AE on the Employee header and ADDE on Add Employee both map to AddUser.ascx.
                lnkBtnAllEmployes = new LinkButton();
                lnkBtnAllEmployes.ID = "lnkBtnAllEmployes";
                lnkBtnAllEmployes.CommandArgument = "AE";
                lnkBtnAllEmployes.Text = "<span><img alt='Employee' src='Images/Employee-15x15.png' />&nbsp;Employee</span><i class='fa fa-angle-left pull-right'></i>";
                lnkBtnAllEmployes.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liThridMenuItem.Controls.Add(lnkBtnAllEmployes);
                
                ulMasterSubMenu = new HtmlGenericControl("ul");
                ulMasterSubMenu.Attributes.Add("class", "treeview-menu");
                ulMasterSubMenu.ID = "MasterSubMenu3";
                liThridMenuItem.Controls.Add(ulMasterSubMenu);

                liMasterSub3 = new HtmlGenericControl("li");
                liMasterSub3.ID = "liMasterSub3";
                ulMasterSubMenu.Controls.Add(liMasterSub3);

                lnkbtnAddUser = new LinkButton();
                lnkbtnAddUser.ID = "lnkbtnAddUser";
                lnkbtnAddUser.CommandArgument = "ADDE";
                lnkbtnAddUser.Text = "<i class='fa fa-angle-double-right'></i>Add Employee";
                lnkbtnAddUser.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub3.Controls.Add(lnkbtnAddUser);

                lnkbtnSalaryCalculator = new LinkButton();
                lnkbtnSalaryCalculator.ID = "lnkbtnSalaryCalculator";
                lnkbtnSalaryCalculator.CommandArgument = "SalaryCalculatorValue";
                lnkbtnSalaryCalculator.Text = "<i class='fa fa-angle-double-right'></i>SalaryCalculator";
                lnkbtnSalaryCalculator.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub3.Controls.Add(lnkbtnSalaryCalculator);
                // Triggers are registered only after their buttons are in the control tree,
                // because UniqueID then includes the naming-container prefix that the browser
                // posts back. Each registration turns that button's click into an asynchronous
                // postback that refreshes upMain.
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnMasterAddition.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkbtnSalaryCalculator.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnSearchAddition.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddBranch.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddDepartment.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddDepartment.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddDesignation.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddGrade.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddHolidays.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddLeaves.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddSalary.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddTaxSlab.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkbtnAddUser.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAllEmployes.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnPayroll.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkAllowanceNDeduction.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkAddFinancialYear.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkDeduction.UniqueID;
                upMain.Triggers.Add(trig2);
            }
            else if (User.IsInRole("Admin"))
            {
                // Admin gets the Settings group without Manage Branch, plus Search, Payroll,
                // Employee, Salary Info, Leave and a Notify item that no other branch creates. The
                // Settings header still carries ADS, which the handler maps to AddBranch.ascx.
                li = new HtmlGenericControl("li");
                li.ID = "li";
                li.Attributes.Add("class", "treeview");
                tabs.Controls.Add(li);

                lnkBtnMasterAddition = new LinkButton();
                lnkBtnMasterAddition.ID = "lnkBtnMasterAdditionValue";
                lnkBtnMasterAddition.CommandArgument = "ADS";
                lnkBtnMasterAddition.Text = "<span><img alt='Settings' src='Images/setting-15x15.png' />&nbsp;Settings</span><i class='fa fa-angle-left pull-right'></i>";

                lnkBtnMasterAddition.Click += new EventHandler(lnkBtnMasterAddition_Click);
                li.Controls.Add(lnkBtnMasterAddition);
                // Same structure as the SuperAdmin Settings group: a treeview header whose ul
                // holds one li with all Settings links.
                ulMasterSubMenu = new HtmlGenericControl("ul");
                ulMasterSubMenu.Attributes.Add("class", "treeview-menu");
                ulMasterSubMenu.ID = "MasterSubMenu";
                li.Controls.Add(ulMasterSubMenu);

                liMasterSub1 = new HtmlGenericControl("li");
                liMasterSub1.ID = "liMasterSub1";
                ulMasterSubMenu.Controls.Add(liMasterSub1);

                lnkBtnAddDepartment = new LinkButton();
                lnkBtnAddDepartment.ID = "lnkBtnAddDepartment";
                lnkBtnAddDepartment.CommandArgument = "AD";
                lnkBtnAddDepartment.Text = "<i class='fa fa-angle-double-right'></i>Manage Department";
                lnkBtnAddDepartment.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkBtnAddDepartment);

                lnkBtnAddDesignation = new LinkButton();
                lnkBtnAddDesignation.ID = "lnkBtnAddDesignation";
                lnkBtnAddDesignation.CommandArgument = "ADesg";
                lnkBtnAddDesignation.Text = "<i class='fa fa-angle-double-right'></i>Manage Designation";
                lnkBtnAddDesignation.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkBtnAddDesignation);

                lnkBtnAddGrade = new LinkButton();
                lnkBtnAddGrade.ID = "lnkBtnAddGrade";
                lnkBtnAddGrade.CommandArgument = "AGrad";
                lnkBtnAddGrade.Text = "<i class='fa fa-angle-double-right'></i>Manage Grade";
                lnkBtnAddGrade.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkBtnAddGrade);

                lnkBtnAddHolidays = new LinkButton();
                lnkBtnAddHolidays.ID = "lnkBtnAddHolidays";
                lnkBtnAddHolidays.CommandArgument = "AH";
                lnkBtnAddHolidays.Text = "<i class='fa fa-angle-double-right'></i>Manage Holidays";
                lnkBtnAddHolidays.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkBtnAddHolidays);

                lnkBtnAddLeaves = new LinkButton();
                lnkBtnAddLeaves.ID = "lnkBtnAddLeaves";
                lnkBtnAddLeaves.CommandArgument = "AL";
                lnkBtnAddLeaves.Text = "<i class='fa fa-angle-double-right'></i>Manage Leaves";
                lnkBtnAddLeaves.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkBtnAddLeaves);

                lnkBtnAddSalary = new LinkButton();
                lnkBtnAddSalary.ID = "lnkBtnAddSalary";
                lnkBtnAddSalary.CommandArgument = "AS";
                lnkBtnAddSalary.Text = "<i class='fa fa-angle-double-right'></i>Manage Salary";
                lnkBtnAddSalary.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkBtnAddSalary);

                lnkBtnAddTaxSlab = new LinkButton();
                lnkBtnAddTaxSlab.ID = "lnkBtnAddTaxSlab";
                lnkBtnAddTaxSlab.CommandArgument = "ATaxSlab";
                lnkBtnAddTaxSlab.Text = "<i class='fa fa-angle-double-right'></i>Manage Tax Slab";
                lnkBtnAddTaxSlab.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkBtnAddTaxSlab);

                lnkAddFinancialYear = new LinkButton();
                lnkAddFinancialYear.ID = "lnkAddFinancialYear";
                lnkAddFinancialYear.CommandArgument = "MFY";
                lnkAddFinancialYear.Text = "<i class='fa fa-angle-double-right'></i>Manage Financial Year";
                lnkAddFinancialYear.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub1.Controls.Add(lnkAddFinancialYear);


                liSearchAddition = new HtmlGenericControl("li");
                liSearchAddition.ID = "liSearchAddition";
                tabs.Controls.Add(liSearchAddition);
                lnkBtnSearchAddition = new LinkButton();
                lnkBtnSearchAddition.ID = "lnkBtnSearchAddition";
                lnkBtnSearchAddition.CommandArgument = "SearchEmployee";
                lnkBtnSearchAddition.Text = "<span><img alt='Search Employee' src='Images/search-15x15.png' />&nbsp;Search Employee</span>";
                lnkBtnSearchAddition.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liSearchAddition.Controls.Add(lnkBtnSearchAddition);

                // Payroll header followed by its own submenu of Allowance and Deduction, as in the
                // SuperAdmin branch.
                liSecondMenuItem = new HtmlGenericControl("li");
                liSecondMenuItem.ID = "liSecondMenuItem";
                 liSecondMenuItem.Attributes.Add("class", "treeview");
                tabs.Controls.Add(liSecondMenuItem);

                lnkBtnPayroll = new LinkButton();
                lnkBtnPayroll.ID = "lnkBtnPayroll";
                lnkBtnPayroll.CommandArgument = "PT";
                lnkBtnPayroll.Text = "<span><img alt='Payroll' src='Images/payroll-15x15.png' />&nbsp;Payroll</Span><i class='fa fa-angle-left pull-right'></i>";
                lnkBtnPayroll.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liSecondMenuItem.Controls.Add(lnkBtnPayroll);

                // This branch uses the separate ulMasterSubMenu2 field with ID ulMasterSubMenu2,
                // so the Payroll submenu's ID differs from the MasterSubMenu2 used in the
                // SuperAdmin branch.
                ulMasterSubMenu2 = new HtmlGenericControl("ul");
                ulMasterSubMenu2.ID = "ulMasterSubMenu2";
                ulMasterSubMenu2.Attributes.Add("class", "treeview-menu");
                liSecondMenuItem.Controls.Add(ulMasterSubMenu2);

                liMasterSub2 = new HtmlGenericControl("li");
                liMasterSub2.ID = "liMasterSub2";
                ulMasterSubMenu2.Controls.Add(liMasterSub2);

                lnkAllowanceNDeduction = new LinkButton();
                lnkAllowanceNDeduction.ID = "lnkAllowanceNDeduction";
                lnkAllowanceNDeduction.CommandArgument = "Allow";
                lnkAllowanceNDeduction.Text = "<i class='fa fa-angle-double-right'></i>Allowance";
                lnkAllowanceNDeduction.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub2.Controls.Add(lnkAllowanceNDeduction);

                lnkDeduction = new LinkButton();
                lnkDeduction.ID = "lnkDeduction";
                lnkDeduction.CommandArgument = "Deduction";
                lnkDeduction.Text = "<i class='fa fa-angle-double-right'></i>Deduction";
                lnkDeduction.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub2.Controls.Add(lnkDeduction);


                liThridMenuItem = new HtmlGenericControl("li");
                liThridMenuItem.ID = "liThridMenuItem";
                liThridMenuItem.Attributes.Add("class", "treeview");
                tabs.Controls.Add(liThridMenuItem);

                // The Employee header, with AE as its argument, like the other branches; its
                // trigger further down refers to this same object.
                var lnkBtnAllEmployes = new LinkButton();
                lnkBtnAllEmployes.ID = "lnkBtnAllEmployes";
                lnkBtnAllEmployes.CommandArgument = "AE";
                lnkBtnAllEmployes.Text = "<span><img alt='Employee' src='Images/Employee-15x15.png' />&nbsp;Employee</span><i class='fa fa-angle-left pull-right'></i>";
                lnkBtnAllEmployes.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liThridMenuItem.Controls.Add(lnkBtnAllEmployes);

                ulMasterSubMenu = new HtmlGenericControl("ul");
                ulMasterSubMenu.Attributes.Add("class", "treeview-menu");
                ulMasterSubMenu.ID = "MasterSubMenu3";
                liThridMenuItem.Controls.Add(ulMasterSubMenu);

                liMasterSub3 = new HtmlGenericControl("li");
                liMasterSub3.ID = "liMasterSub3";
                ulMasterSubMenu.Controls.Add(liMasterSub3);

                lnkbtnAddUser = new LinkButton();
                lnkbtnAddUser.ID = "lnkbtnAddUser";
                lnkbtnAddUser.CommandArgument = "ADDE";
                lnkbtnAddUser.Text = "<i class='fa fa-angle-double-right'></i>Add Employee";

                lnkbtnAddUser.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub3.Controls.Add(lnkbtnAddUser);

                lnkbtnSalaryCalculator = new LinkButton();
                // Here the salary calculator link's ID is lnkbtnSalaryCalculator34, not
                // lnkbtnSalaryCalculator as in the SuperAdmin branch, so anything that looks it up
                // by ID must allow for both.
                lnkbtnSalaryCalculator.ID = "lnkbtnSalaryCalculator34";
                lnkbtnSalaryCalculator.CommandArgument = "SalaryCalculatorValue";
                lnkbtnSalaryCalculator.Text = "<i class='fa fa-angle-double-right'></i>SalaryCalculator";
                lnkbtnSalaryCalculator.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub3.Controls.Add(lnkbtnSalaryCalculator);

                // Salary Info and Leave are plain items without submenus; the same two items
                // appear in the Manager and fallback branches with identical IDs.
                liFourthMenuItem = new HtmlGenericControl("li");
                liFourthMenuItem.ID = "liFourthMenuItem";
                tabs.Controls.Add(liFourthMenuItem);

                lnkSalaryInfo = new LinkButton();
                lnkSalaryInfo.ID = "lnkSalaryInfo";
                lnkSalaryInfo.CommandArgument = "SALINFO";
                lnkSalaryInfo.Text = "<span><img alt='Salary' src='Images/salary-15x15.png' />&nbsp;Salary Info</span>";
                lnkSalaryInfo.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liFourthMenuItem.Controls.Add(lnkSalaryInfo);

                liFifthMenuItem = new HtmlGenericControl("li");
                liFifthMenuItem.ID = "liFifthMenuItem";
                tabs.Controls.Add(liFifthMenuItem);

                lnkBtnLeave = new LinkButton();
                lnkBtnLeave.ID = "lnkBtnLeave";
                // LeaveValue maps to EmployeeHome.ascx in the click handler.
                lnkBtnLeave.CommandArgument = "LeaveValue";
                lnkBtnLeave.Text = "<span><img alt='Leave' src='Images/Leave-15x15.png' />&nbsp;Leave</span>";
                lnkBtnLeave.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liFifthMenuItem.Controls.Add(lnkBtnLeave);
                //Notify Menu
                liNotify = new HtmlGenericControl("li");
                // Notify is built like Help: a plain li whose link has text only and no icon.
                liNotify.ID = "liNotify";
                tabs.Controls.Add(liNotify);
                lnkBtnNotify = new LinkButton();
                lnkBtnNotify.ID = "lnkBtnNotify";
                // The handler's case uses this exact spelling, Notifiy; changing one without the
                // other sends the click to UnderDevelopment.ascx.
                lnkBtnNotify.CommandArgument = "Notifiy";
                lnkBtnNotify.Text = "<span>&nbsp;Notify All ?</span>";
                lnkBtnNotify.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liNotify.Controls.Add(lnkBtnNotify);


                // Besides the buttons it shares with SuperAdmin, this branch also registers
                // Notify, Salary Info and Leave, so those clicks refresh upMain asynchronously as
                // well.
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnNotify.UniqueID;
                upMain.Triggers.Add(trig2);

                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkAllowanceNDeduction.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnPayroll.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkbtnSalaryCalculator.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnSearchAddition.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnLeave.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnMasterAddition.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddDepartment.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddDepartment.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddDesignation.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddGrade.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddHolidays.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddLeaves.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddSalary.UniqueID;
                upMain.Triggers.Add(trig2);

                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAddTaxSlab.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkAddFinancialYear.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkDeduction.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkSalaryInfo.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkbtnAddUser.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAllEmployes.UniqueID;
                upMain.Triggers.Add(trig2);


                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnPayroll.UniqueID;
                upMain.Triggers.Add(trig2);
            }
            else if (User.IsInRole("Manager"))
            {
                // Manager gets only the Employee group with Add Employee, plus Salary Info and
                // Leave; there is no Settings, Search, Payroll or Salary Calculator item.
                liThridMenuItem = new HtmlGenericControl("li");
                liThridMenuItem.Attributes.Add("class", "treeview");
                liThridMenuItem.ID = "liThridMenuItem";
                tabs.Controls.Add(liThridMenuItem);

                lnkBtnAllEmployes = new LinkButton();
                lnkBtnAllEmployes.ID = "lnkBtnAllEmployes";
                lnkBtnAllEmployes.CommandArgument = "AE";
                lnkBtnAllEmployes.Text = "<span><img alt='Employee' src='Images/Employee-15x15.png' />&nbsp;Employee</span><i class='fa fa-angle-left pull-right'></i>";
                lnkBtnAllEmployes.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liThridMenuItem.Controls.Add(lnkBtnAllEmployes);

                ulMasterSubMenu = new HtmlGenericControl("ul");
                ulMasterSubMenu.ID = "MasterSubMenu3";
                ulMasterSubMenu.Attributes.Add("class", "treeview-menu");
                liThridMenuItem.Controls.Add(ulMasterSubMenu);

                liMasterSub3 = new HtmlGenericControl("li");
                liMasterSub3.ID = "liMasterSub3";
                ulMasterSubMenu.Controls.Add(liMasterSub3);

                lnkbtnAddUser = new LinkButton();
                lnkbtnAddUser.ID = "lnkbtnAddUser";
                lnkbtnAddUser.CommandArgument = "ADDE";
                lnkbtnAddUser.Text = "<i class='fa fa-angle-double-right'></i>Add Employee";

                lnkbtnAddUser.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liMasterSub3.Controls.Add(lnkbtnAddUser);

                liFourthMenuItem = new HtmlGenericControl("li");
                liFourthMenuItem.ID = "liFourthMenuItem";
                tabs.Controls.Add(liFourthMenuItem);

                lnkSalaryInfo = new LinkButton();
                lnkSalaryInfo.ID = "lnkSalaryInfo";
                lnkSalaryInfo.CommandArgument = "SALINFO";
                lnkSalaryInfo.Text = "<span><img alt='Salary' src='Images/salary-15x15.png' />&nbsp;Salary Info</span>";
                lnkSalaryInfo.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liFourthMenuItem.Controls.Add(lnkSalaryInfo);

                liFifthMenuItem = new HtmlGenericControl("li");
                liFifthMenuItem.ID = "liFifthMenuItem";
                tabs.Controls.Add(liFifthMenuItem);

                lnkBtnLeave = new LinkButton();
                lnkBtnLeave.ID = "lnkBtnLeave";
                lnkBtnLeave.CommandArgument = "LeaveValue";
                lnkBtnLeave.Text = "<span><img alt='Leave' src='Images/Leave-15x15.png' />&nbsp;Leave</span>";
                lnkBtnLeave.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liFifthMenuItem.Controls.Add(lnkBtnLeave);


                // Four triggers, one for each of the four buttons this branch creates.
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkbtnAddUser.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkSalaryInfo.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnLeave.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnAllEmployes.UniqueID;
                upMain.Triggers.Add(trig2);

            }
            else
            {
                // Any user in none of the three roles sees only Salary Info and Leave, followed by
                // the Help item added after this chain.
                liFourthMenuItem = new HtmlGenericControl("li");
                liFourthMenuItem.ID = "liFourthMenuItem";
                tabs.Controls.Add(liFourthMenuItem);

                lnkSalaryInfo = new LinkButton();
                lnkSalaryInfo.ID = "lnkSalaryInfo";
                lnkSalaryInfo.CommandArgument = "SALINFO";
                lnkSalaryInfo.Text = "<span><img alt='Salary' src='Images/salary-15x15.png' />&nbsp;Salary Info</span>";
                lnkSalaryInfo.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liFourthMenuItem.Controls.Add(lnkSalaryInfo);

                liFifthMenuItem = new HtmlGenericControl("li");
                liFifthMenuItem.ID = "liFifthMenuItem";
                tabs.Controls.Add(liFifthMenuItem);

                lnkBtnLeave = new LinkButton();
                lnkBtnLeave.ID = "lnkBtnLeave";
                lnkBtnLeave.CommandArgument = "LeaveValue";
                lnkBtnLeave.Text = "<span><img alt='Leave' src='Images/Leave-15x15.png' />&nbsp;Leave</span>";
                lnkBtnLeave.Click += new EventHandler(lnkBtnMasterAddition_Click);
                liFifthMenuItem.Controls.Add(lnkBtnLeave);

                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkSalaryInfo.UniqueID;
                upMain.Triggers.Add(trig2);
                trig2 = new AsyncPostBackTrigger();
                trig2.ControlID = lnkBtnLeave.UniqueID;
                upMain.Triggers.Add(trig2);
            }

            //Help Menu
            liHelp = new HtmlGenericControl("li");
            // Help is appended after the role branch, so it is the last item under tabs for every
            // user, whatever their role.
            liHelp.ID = "liHelp";
            tabs.Controls.Add(liHelp);
            lnkBtnHelp = new LinkButton();
            lnkBtnHelp.ID = "lnkBtnHelp";
            lnkBtnHelp.CommandArgument = "Help";
            lnkBtnHelp.Text = "<span>&nbsp;Need Help ?</span>";
            lnkBtnHelp.Click += new EventHandler(lnkBtnMasterAddition_Click);
            liHelp.Controls.Add(lnkBtnHelp);
            // Registered like the other triggers, so Help loads ContactUs.ascx through a partial
            // postback that refreshes upMain.
            trig2 = new AsyncPostBackTrigger();
            trig2.ControlID = lnkBtnHelp.UniqueID;
            upMain.Triggers.Add(trig2);

        }
        /// <summary>
        /// Shared Click handler for every menu button. It maps the sender's CommandArgument to a
        /// user control path, stores the path in LastLoadedControl and loads it. The sender must be
        /// a LinkButton, as every button wired here is; any other sender would leave lnkbtn null
        /// and the switch would throw.
        /// </summary>
        private void lnkBtnMasterAddition_Click(object sender, EventArgs e)
        {
            LinkButton lnkbtn = sender as LinkButton;
            string strValue = string.Empty;
            // Example: Manage Leaves carries AL, so strValue becomes
            // DynamicControlLoading/AddLeaves.ascx. Matching is ordinal and case-sensitive, so a
            // value with no exact case, such as one mistyped in AddMenuItems, falls to
            // UnderDevelopment.ascx.
            switch (lnkbtn.CommandArgument)
            {
                // AB and ADS share a target, so both the Settings header and Manage Branch open
                // AddBranch.ascx.
                case "AB":
                case "ADS":
                    strValue = "DynamicControlLoading/AddBranch.ascx";
                    break;
                case "AD":
                    strValue = "DynamicControlLoading/AddDepartment.ascx";
                    break;
                case "ADesg":
                    strValue = "DynamicControlLoading/AddDesignation.ascx";
                    break;
                case "AGrad":
                    strValue = "DynamicControlLoading/AddGrades.ascx";
                    break;
                case "AH":
                    strValue = "DynamicControlLoading/AddHolidays.ascx";
                    break;
                case "AL":
                    strValue = "DynamicControlLoading/AddLeaves.ascx";
                    break;
                case "AS":
                    strValue = "DynamicControlLoading/AddSalary.ascx";
                    break;
                case "ATaxSlab":
                    strValue = "DynamicControlLoading/AddTaxSlab.ascx";
                    break;
                case "MFY":
                    strValue = "DynamicControlLoading/AddFinance.ascx";
                    break;
                // Allow and PT share a target, so both the Payroll header and the Allowance link
                // open Allowance.ascx.
                case "Allow":
                case "PT":
                    strValue = "DynamicControlLoading/Allowance.ascx";
                    break;
                case "Deduction":
                    strValue = "DynamicControlLoading/Deduction.ascx";
                    break;
                // ADDE and AE share a target, so both Add Employee and the Employee header open
                // AddUser.ascx.
                case "ADDE":
                case "AE":
                    strValue = "DynamicControlLoading/AddUser.ascx";
                    break;
                case "SalaryCalculatorValue":
                    strValue = "DynamicControlLoading/SalaryCalculator.ascx";
                    break;
                case "SALINFO":
                    strValue = "DynamicControlLoading/SalaryInfo.ascx";
                    break;
                case "LeaveValue":
                    strValue = "DynamicControlLoading/EmployeeHome.ascx";
                    break;
                case "SearchEmployee":
                    strValue = "DynamicControlLoading/SearchEmployee.ascx";
                    break;
                case "Help":
                    strValue = "DynamicControlLoading/ContactUs.ascx";
                    break;
                case "Notifiy":
                    strValue = "DynamicControlLoading/Notify.ascx";
                    break;
                // Unknown arguments get a placeholder screen rather than an exception, so a new
                // menu button works before its case is added.
                default:
                    strValue = "DynamicControlLoading/UnderDevelopment.ascx";
                    break;
            }
            // The path is stored before loading because LoadUserControl reads only
            // LastLoadedControl, and OnLoad reloads from the same property on later loads.
            LastLoadedControl = strValue;
            LoadUserControl();
        }
        /// <summary>
        /// The menu is built in OnInit, after base initialisation, so its controls exist before
        /// view state is loaded and postback events are raised. If they were created any later,
        /// their Click events would not fire on the postback that the click caused.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            AddMenuItems();
        }
        /// <summary>
        /// Skips all work, including base.OnLoad, unless IsAutecticated is true. Otherwise it logs
        /// the base address, shows the upload link to Admins, greets the user on the first load and
        /// reloads the current user control.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (IsAutecticated)
            {
                base.OnLoad(e);
                // GetLeftPart(UriPartial.Authority) gives scheme, host and any non-default port,
                // and ApplicationPath appends the virtual root, so each authenticated load logs
                // the site's base address.
                Logger.Info("AbsolutePath: " + HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority) + HttpContext.Current.Request.ApplicationPath);
                // Only the Admin role is checked, so a SuperAdmin who is not also an Admin does
                // not get the link from this line; it is never hidden here, so its starting
                // visibility comes from markup.
                if (User.IsInRole("Admin")) lnkUploadFile.Visible = true;
                // The greeting is written only on the first, non-postback load; on postbacks the
                // label keeps its text through view state. Label renders Text as-is, so the bold
                // tags take effect.
                if (!this.Page.IsPostBack)
                {
                    lblUserName.Text = "Welcome <b>" + this.Page.User.Identity.Name + "</b>!";
                }

                // Runs on every authenticated load, including postbacks, so the control chosen
                // earlier is recreated before click handlers run. A control whose own events are
                // being posted must exist again for those events to reach it.
                LoadUserControl();
            }
        }                
        /// <summary>
        /// Handles clicks from a Menu control by the item's Value. Its mapping is separate from the
        /// one in lnkBtnMasterAddition_Click and has fewer cases, so values such as PT, AE or
        /// Deduction go to UnderDevelopment.ascx here. A screen meant to be reachable from both
        /// menus needs a case in each switch.
        /// </summary>
        protected void MenuMain_MenuItemClick(object sender, MenuEventArgs e)
        {
            MenuItem mValue = e.Item;
            string strValue = string.Empty;
            switch (mValue.Value)
            {
                case "AB":
                    strValue = "DynamicControlLoading/AddBranch.ascx";
                    break;
                case "AD":
                    strValue = "DynamicControlLoading/AddDepartment.ascx";
                    break;
                case "ADesg":
                    strValue = "DynamicControlLoading/AddDesignation.ascx";
                    break;
                case "AGrad":
                    strValue = "DynamicControlLoading/AddGrades.ascx";
                    break;
                case "AH":
                    strValue = "DynamicControlLoading/AddHolidays.ascx";
                    break;
                case "AL":
                    strValue = "DynamicControlLoading/AddLeaves.ascx";
                    break;
                case "AS":
                    strValue = "DynamicControlLoading/AddSalary.ascx";
                    break;
                case "ATaxSlab":
                    strValue = "DynamicControlLoading/AddTaxSlab.ascx";
                    break;
                case "MFY":
                    strValue = "DynamicControlLoading/AddFinance.ascx";
                    break;
                case "ADDE":
                    strValue = "DynamicControlLoading/AddUser.ascx";
                    break;
                case "Allow":
                    strValue = "DynamicControlLoading/Allowance.ascx";
                    break;
                case "SearchEmployee":
                    strValue = "DynamicControlLoading/SearchEmployee.ascx";
                    break;
                default:
                    strValue = "DynamicControlLoading/UnderDevelopment.ascx";
                    break;
            }
            // As in the link handler, the path is stored first because LoadUserControl takes it
            // only from LastLoadedControl.
            LastLoadedControl = strValue;
            LoadUserControl();
        }
        /// <summary>
        /// Leaves the shell page for a separate upload page instead of loading a control into
        /// plHolderMain.
        /// </summary>
        protected void lnkUploadFile_Click(object sender, EventArgs e)
        {
            // Response.Redirect with endResponse true ends the current request at this call, so no
            // code after it runs.
            Response.Redirect("UploadExcel.aspx", true);
        }
        /// <summary>
        /// Loads the change-password control through the parameterless overload, so it receives no
        /// parameter even if it implements ICustomParams.
        /// </summary>
        protected void lnkChangePassword_Click(object sender, EventArgs e)
        {
            LastLoadedControl = "DynamicControlLoading/ChangePassword.ascx";
            LoadUserControl();
        }
        #endregion

    }
}
