/*
 * Maintains salary partition rules per branch and stores them through relationshipMaster, in one
 * of two forms chosen by a radio list: value rows with from, to and value in gvDetails, or an
 * expression built in the expression panel. Picking a branch reloads its financial years and
 * salary components and rebinds whichever grid is shown. An expression is built one clicked token
 * at a time into two ViewState lists that move in step: one is shown and saved as mapper rows, the
 * other is joined and handed to MathParser. Saving writes the partition row first, then deletes
 * and rewrites its mapper children, and every grid handler rebinds afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AI_HrnPayrollModel;
using AI_HrnPayrollModel.CommonUtilities;
using AI_HrnPayrollModel.CommonUtilities.DataAccess;
using System.Text;
namespace DaldaNex
{
    public class DynamicControlLoading_Allowance : BaseUserControl
    {
        /// <summary>
        /// Key names used both as dropdown value fields and for the DataKeys lookups in the grid
        /// handlers; the grids' key names must match these for update and delete to get the row's
        /// codes.
        /// </summary>
        private const string grdColumnSalaryCode = "SalaryCode";
        private const string grdColumnBranchFinSalCode = "BranchFinSalCode";
        private const string grdColumnBranchCode = "BranchCode";
        private const string grdColumnFinancialCode = "FinancialCode";
        /// <summary>
        /// ViewState keys for the two token lists behind Expression and TempExpression.
        /// </summary>
        private string viewStateExperssion = "Expression";
        private string viewStateTempExperssion = "TempExpression";
        protected GridView gvDetails;
        protected RadioButtonList rdBtnDecision;
        protected Panel pnlValue;
        protected Panel pnlExpression;
        protected Label lblExpression;
        protected GridView gvExpression;
        protected DropDownList ddlSalaryCode;
        protected DropDownList ddlFinancialYear;
        protected DropDownList ddlExpression;
        protected DropDownList ddlBranchCode;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsFirstLoad)
            {
                LoadData();                
            }
        }
        /// <summary>
        /// Fills the branch list, then calls the branch-changed handler directly, because setting
        /// the selection in code raises no change event; that call loads financial years, salary
        /// components and the grid chosen by the radio list.
        /// </summary>
        private void LoadData()
        {
            var allBranches = masterBusiness.GetBranches(true);
            if (allBranches != null)
            {
                ddlBranchCode.DataSource = allBranches;
                ddlBranchCode.DataTextField = "Description";
                ddlBranchCode.DataValueField = grdColumnBranchCode;
                ddlBranchCode.DataBind();
                // Users in the Admin role get the list pinned to the control's BranchCode and
                // disabled; if that code is not in the list, the default selection stays and the
                // list stays enabled.
                if (Page.User.IsInRole("Admin"))
                {
                    var item = ddlBranchCode.Items.FindByValue(BranchCode);
                    if (item != null)
                    {
                        ddlBranchCode.SelectedIndex = ddlBranchCode.Items.IndexOf(item);
                        ddlBranchCode.Enabled = false;
                    }
                }
                ddlBranch_SelectedIndexChanged(ddlBranchCode, new EventArgs());
            }
            // Runs again after the handler; when allBranches is null this is the only load, and
            // with no branch selected it binds the components of all branches.
            BindAllDetails();
        }

        private void BindAllDetails()
        {
            List<RMBranchSalaryDTO> branchSalaryComponents = null;
            // No selected branch means no filter, so components of every branch are used.
            if (string.IsNullOrEmpty(ddlBranchCode.SelectedValue))
                branchSalaryComponents = relationshipMaster.GetBranchSalary();
            else
                branchSalaryComponents = relationshipMaster.GetBranchSalary().FindAll(A => A.BranchCode == ddlBranchCode.SelectedValue);
            // When nothing matches, both dropdowns keep the items they held from the previous
            // bind.
            if (branchSalaryComponents != null && branchSalaryComponents.Count > 0)
            {
                ddlExpression.DataSource = branchSalaryComponents;
                ddlExpression.DataTextField = "Description";
                ddlExpression.DataValueField = grdColumnSalaryCode;
                ddlExpression.DataBind();

                ddlSalaryCode.DataSource = branchSalaryComponents;
                ddlSalaryCode.DataTextField = "Description";
                ddlSalaryCode.DataValueField = grdColumnSalaryCode;
                ddlSalaryCode.DataBind();
            }
        }

        protected void rdBtnDecision_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Value "0" selects the expression panel; any other value, including an empty one when
            // nothing is picked, shows the value grid.
            if (rdBtnDecision.SelectedValue == "0")
            {
                pnlExpression.Visible = true;
                pnlValue.Visible = false;
                BindExpressionDetails();
            }
            else
            {
                pnlValue.Visible = true;
                pnlExpression.Visible = false;
                BindDetails();
            }
        }

        /// <summary>
        /// Loads partitions for the selected branch, or for all branches when none is selected,
        /// into the value grid.
        /// </summary>
        private void BindDetails()
        {
            List<AI_RMSalaryPartitionDTO> salaryPartition = null;
            if (string.IsNullOrEmpty(ddlBranchCode.SelectedValue))
                salaryPartition = relationshipMaster.GetSalaryPartitions();
            else
                salaryPartition = relationshipMaster.GetSalaryPartitions().FindAll(A => A.BranchCode == ddlBranchCode.SelectedValue);
            // An empty grid renders no footer, so one empty item keeps the add row of a branch with no rule
            if (salaryPartition.Count == 0)
                salaryPartition.Add(new AI_RMSalaryPartitionDTO());
            gvDetails.DataSource = salaryPartition;
            gvDetails.DataBind();
        }

        /// <summary>
        /// Same query as BindDetails but bound to gvExpression, and with no blank row added, so an
        /// empty result renders no data rows.
        /// </summary>
        private void BindExpressionDetails()
        {
            List<AI_RMSalaryPartitionDTO> salaryPartition = null;
            if (string.IsNullOrEmpty(ddlBranchCode.SelectedValue))
                salaryPartition = relationshipMaster.GetSalaryPartitions();
            else
                salaryPartition = relationshipMaster.GetSalaryPartitions().FindAll(A => A.BranchCode == ddlBranchCode.SelectedValue);
            gvExpression.DataSource = salaryPartition;
            gvExpression.DataBind();
        }

        #region selected event
        protected void ddlBranch_SelectedIndexChanged(object sender, EventArgs e)
        {

            // A DropDownList reports -1 only when it has no items, so with no branches nothing is
            // reloaded.
            if (ddlBranchCode.SelectedIndex > -1)
            {
                var financialYear = relationshipMaster.GetFinancialYear(ddlBranchCode.SelectedValue);

                // A null year list leaves the previous years in place; components and the grid are
                // still reloaded.
                if (financialYear != null)
                {
                    ddlFinancialYear.DataSource = financialYear;
                    ddlFinancialYear.DataTextField = "StartEndYear"; 
                    ddlFinancialYear.DataValueField = grdColumnFinancialCode;
                    ddlFinancialYear.DataBind();
                }
                BindAllDetails();
                // Running the radio handler again rebinds whichever grid is visible for the new
                // branch.
                rdBtnDecision_SelectedIndexChanged(rdBtnDecision, new EventArgs());
            }
        }
        #endregion 

        #region expression
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // Nothing is saved when the visible expression is empty, but the expression grid is
            // still rebound below.
            if (!string.IsNullOrEmpty(lblExpression.Text.Trim()))
            {
                MathParser mathParser = new MathParser();
                // The parser gets the joined temp tokens, in which salary codes and GrossSalary
                // appear as numbers, never the visible label text.
                mathParser.Parse(ConvertTempListtoString(), true);
              
                // A new BSC-prefixed ID is offered, but the code returned by the save is the one
                // the mapper rows are keyed on.
                var branchFinSalCode = Utilities.GenerateUniqueID("BSC");
                // From, to and value are saved as zeros for an expression rule, and the label text
                // becomes the stored expression.
                branchFinSalCode = relationshipMaster.AddOrUpdateBranchSalaryPartition(branchFinSalCode, ddlBranchCode.SelectedValue, ddlFinancialYear.SelectedValue, ddlSalaryCode.SelectedValue, this.Page.User.Identity.Name, 0, 0, 0, lblExpression.Text);
                //removing all old child first
                var allMappers = relationshipMaster.GetSalaryPartitionMapper(branchFinSalCode);
                if (allMappers.Count > 0)
                {
                    for (int i = 0; i < allMappers.Count; i++)
                        relationshipMaster.DeleteSalaryPartitionMapper(allMappers[i].BranchFinSalCodeChild, branchFinSalCode);
                }
                //updating new child
                int idx = 1;
                // Each visible token becomes one mapper row numbered from 1 in order; for example,
                // tokens A, +, B give rows 1, 2 and 3 holding A, + and B.
                foreach (var item in this.Expression)
                {
                    relationshipMaster.AddOrUpdateSalaryPartitionMapper(Utilities.GenerateUniqueID("BSCC"), branchFinSalCode, idx, ddlSalaryCode.SelectedValue, item);
                    idx++;
                }
            }
            BindExpressionDetails();

        }

        #region Expression
        /// <summary>
        /// Visible tokens (salary codes, operators and the word GrossSalary), created on first
        /// access and kept in ViewState so they persist across postbacks.
        /// </summary>
        private List<String> Expression
        {
            get
            {
                if (this.ViewState[viewStateExperssion] == null)
                {
                    this.ViewState[viewStateExperssion] = new List<String>();
                }
                return this.ViewState[viewStateExperssion] as List<String>;
            }
        }


        /// <summary>
        /// Parallel list kept in step with Expression: each click adds or removes one token in both
        /// lists, so their positions match.
        /// </summary>
        private List<String> TempExpression
        {
            get
            {
                if (this.ViewState[viewStateTempExperssion] == null)
                {
                    this.ViewState[viewStateTempExperssion] = new List<String>();
                }
                return this.ViewState[viewStateTempExperssion] as List<String>;
            }
        }


        /// <summary>
        /// Joins tokens with no separator, so tokens A, +, B show as "A+B"; an empty list gives an
        /// empty string.
        /// </summary>
        private string ConvertListtoString()
        {
            if (Expression.Count > 0)
            {
                var builder = new StringBuilder();
                Expression.ForEach(A => builder.Append(A));
                return builder.ToString();
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Same join over the temp list; this string is what btnAdd_Click passes to MathParser.
        /// </summary>
        private string ConvertTempListtoString()
        {
            if (TempExpression.Count > 0)
            {
                var builder = new StringBuilder();
                TempExpression.ForEach(A => builder.Append(A));
                return builder.ToString();
            }
            else
                return string.Empty;
        }
        #endregion

        protected void btnSalary_Click(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                // Button text picks the action: "<--" drops the last token from both lists, "C"
                // clears both, GrossSalary adds its name to the visible list and "10000" to the
                // temp list, and any other text goes into both lists unchanged.
                if (button.Text == "<--")
                {
                    if (Expression.Count > 0)
                        Expression.RemoveAt(Expression.Count - 1);

                    if (TempExpression.Count > 0)
                        TempExpression.RemoveAt(TempExpression.Count - 1);
                    this.lblExpression.Text = ConvertListtoString();
                }

                else if (button.Text == "GrossSalary")
                {
                    Expression.Add(button.Text);
                    TempExpression.Add("10000");
                    this.lblExpression.Text = ConvertListtoString();
                }
                else if (button.Text == "C")
                {
                    Expression.Clear();
                    TempExpression.Clear();
                    this.lblExpression.Text = string.Empty;
                }
                else
                {
                    Expression.Add(button.Text);
                    TempExpression.Add(button.Text);
                    this.lblExpression.Text = ConvertListtoString();
                }
            }
        }

        protected void btnExpression_Click(object sender, EventArgs e)
        {
            {
                // The selected component's SalaryCode goes into the visible list and "10000" into
                // the temp list, the same as for GrossSalary.
                Expression.Add(ddlExpression.SelectedValue);
                TempExpression.Add("10000");
                this.lblExpression.Text = ConvertListtoString();
            }
        }
        #endregion
        #region Grid View

        protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
        {
            gvDetails.EditIndex = e.NewEditIndex;
            BindDetails();
        }

        protected void gvDetails_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // All four codes come from the row's data keys; only from, to and value come from the
            // edit template, and the expression is saved as an empty string.
            var txtFrom = (TextBox)gvDetails.Rows[e.RowIndex].FindControl("txtFrom");
            var txtTo = (TextBox)gvDetails.Rows[e.RowIndex].FindControl("txtTo");
            var txtValue = gvDetails.Rows[e.RowIndex].FindControl("txtValue") as TextBox;


            relationshipMaster.AddOrUpdateBranchSalaryPartition(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchFinSalCode]),
                Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]), Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnFinancialCode]),
                Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnSalaryCode]), Page.User.Identity.Name, txtFrom.Text.ConvertToInt(), txtTo.Text.ConvertToInt(), txtValue.Text.ConvertToInt(), string.Empty);
            gvDetails.EditIndex = -1;
            BindDetails();
        }

        protected void gvDetails_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gvDetails.EditIndex = -1;
            BindDetails();
        }

        protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            relationshipMaster.DeleteBranchSalaryPartition(
                Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchFinSalCode]),
                Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]), Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnFinancialCode]),
               Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnSalaryCode]), Page.User.Identity.Name);
            // Mapper children are looked up by the same BranchFinSalCode after the parent row is
            // deleted, and are removed one at a time.
            var allMappers = relationshipMaster.GetSalaryPartitionMapper(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchFinSalCode]));
            if (allMappers.Count > 0)
            {
                for (int i = 0; i < allMappers.Count; i++)
                    relationshipMaster.DeleteSalaryPartitionMapper(allMappers[i].BranchFinSalCodeChild, Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchFinSalCode]));
            }
            BindDetails();
        }

        protected void gvDetails_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("AddNew"))
            {
                var txtFrom = (TextBox)gvDetails.FooterRow.FindControl("txtftrFrom");
                var txtTo = (TextBox)gvDetails.FooterRow.FindControl("txtftrTo");
                var txtValue = gvDetails.FooterRow.FindControl("txtftrValue") as TextBox;
                var ddlSalaryExpression = gvDetails.FooterRow.FindControl("ddlSalaryExpression") as DropDownList;

                // The new row gets a D-prefixed ID, the branch and year from the page dropdowns,
                // and its salary code from the footer dropdown filled in gvDetails_RowDataBound.
                relationshipMaster.AddOrUpdateBranchSalaryPartition(Utilities.GenerateUniqueID("D"), ddlBranchCode.SelectedValue, ddlFinancialYear.SelectedValue, ddlSalaryExpression.SelectedValue,
                   Page.User.Identity.Name, txtFrom.Text.ConvertToInt(), txtTo.Text.ConvertToInt(), txtValue.Text.ConvertToInt(), string.Empty);
                gvDetails.EditIndex = -1;
                BindDetails();
            }
        }


        #endregion



        protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only the footer row holds ddlSalaryExpression; it is filled from masterBusiness
            // salary codes rather than the branch-filtered list used by the page dropdowns.
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                var ddlSalaryExpression = e.Row.FindControl("ddlSalaryExpression") as DropDownList;
                var allSalcode = masterBusiness.GetSalaryCodes(true);
                if (allSalcode != null)
                {
                    ddlSalaryExpression.DataSource = allSalcode;
                    ddlSalaryExpression.DataTextField = "Description";
                    ddlSalaryExpression.DataValueField = grdColumnSalaryCode;
                    ddlSalaryExpression.DataBind();
                }
            }
        }

        #region compisite
        protected void gvExpression_RowEditing(object sender, GridViewEditEventArgs e)
        {
            gvExpression.EditIndex = e.NewEditIndex;
            BindExpressionDetails();
        }

        protected void gvExpression_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Same delete as gvDetails_RowDeleting, but the keys are read from gvExpression and
            // that grid is the one rebound.
            relationshipMaster.DeleteBranchSalaryPartition(
                Convert.ToString(gvExpression.DataKeys[e.RowIndex].Values[grdColumnBranchFinSalCode]),
                Convert.ToString(gvExpression.DataKeys[e.RowIndex].Values[grdColumnBranchCode]), Convert.ToString(gvExpression.DataKeys[e.RowIndex].Values[grdColumnFinancialCode]),
               Convert.ToString(gvExpression.DataKeys[e.RowIndex].Values[grdColumnSalaryCode]), Page.User.Identity.Name);
            var allMappers = relationshipMaster.GetSalaryPartitionMapper(Convert.ToString(gvExpression.DataKeys[e.RowIndex].Values[grdColumnBranchFinSalCode]));
            if (allMappers.Count > 0)
            {
                for (int i = 0; i < allMappers.Count; i++)
                    relationshipMaster.DeleteSalaryPartitionMapper(allMappers[i].BranchFinSalCodeChild, Convert.ToString(gvExpression.DataKeys[e.RowIndex].Values[grdColumnBranchFinSalCode]));
            }
            BindExpressionDetails();
        }

        protected void gvExpression_RowCommand(object sender, GridViewCommandEventArgs e)
        {

        }
        #endregion
    }

}
