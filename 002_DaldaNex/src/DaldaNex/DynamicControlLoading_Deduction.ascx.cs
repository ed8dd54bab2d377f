/*
 * Manages branch tax-partition rules in two forms: From/To/Value rows in gvDetails, or formulas
 * built on screen and listed in gvExpression, with rdBtnDecision choosing which panel shows. On
 * first load, LoadData fills the branch list, which cascades through
 * ddlBranch_SelectedIndexChanged to the financial years, the slab lists and the visible grid. The
 * formula is kept in view state as two parallel token lists. Expression holds the real tokens
 * shown in lblExpression, and TempExpression holds the same tokens with salary operands replaced
 * by 10000, so btnAdd_Click can parse a sample before saving. Every handler rebinds its grid after
 * writing.
 */
using AI_HRnPayrollBusiness;
using AI_HrnPayrollModel;
using AI_HrnPayrollModel.CommonUtilities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DaldaNex
{
    public class DynamicControlLoading_Deduction : BaseUserControl
    {
        /// <summary>
        /// These are the view-state keys behind the Expression and TempExpression lists.
        /// </summary>
        private const string viewStateExperssion = "Expression";
        private const string viewStateTempExperssion = "TempExpression";
        protected GridView gvDetails;
        protected RadioButtonList rdBtnDecision;
        protected Panel pnlValue;
        protected Panel pnlExpression;
        protected Label lblExpression;
        protected GridView gvExpression;
        protected DropDownList ddlTaxCode;
        protected DropDownList ddlFinancialYear;
        protected DropDownList ddlExpression;
        protected DropDownList ddlBranchCode;
        /// <summary>
        /// These are the data-key names read from both grids and also used as the value field of
        /// the slab lists.
        /// </summary>
        private const string grdColumnPTSlabCode = "PTSlabCode";
        private const string grdColumnBranchPTCode = "BranchPTCode";
        private const string grdColumnBranchCode = "BranchCode";
        private const string grdColumnFinancialCode = "FinancialCode";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsFirstLoad)
            {
                LoadData();
            }
        }

        /// <summary>
        /// For Admin users, the branch list is locked on the control's own branch when it is
        /// present. The change handler is then called directly, because setting SelectedIndex in
        /// code raises no SelectedIndexChanged event; without the call, the years and grids would
        /// stay empty. BindAllDetails runs at the end even when no branch list came back.
        /// </summary>
        private void LoadData()
        {
            List<AI_MBranches> lstBranch = masterBusiness.GetBranches(true);
            if (lstBranch != null)
            {
                ddlBranchCode.DataSource = lstBranch;
                ddlBranchCode.DataTextField = "Description";
                ddlBranchCode.DataValueField = "BranchCode";
                ddlBranchCode.DataBind();

                if (this.Page.User.IsInRole("Admin"))
                {
                    ListItem lstItem = ddlBranchCode.Items.FindByValue(BranchCode);
                    if (lstItem != null)
                    {
                        ddlBranchCode.SelectedIndex = ddlBranchCode.Items.IndexOf(lstItem);
                        ddlBranchCode.Enabled = false;
                    }
                }
                ddlBranch_SelectedIndexChanged(ddlBranchCode, new EventArgs());
            }
            BindAllDetails();
        }

        /// <summary>
        /// Fills both the formula operand list and the tax-code list from branch PT slabs, filtered
        /// in memory by the selected branch, or unfiltered when no branch is selected. When nothing
        /// matches, neither list is rebound, so both keep whatever items they had.
        /// </summary>
        private void BindAllDetails()
        {
            List<RMBranchPTSlabDTO> lstSlab = null;
            if (string.IsNullOrEmpty(ddlBranchCode.SelectedValue))
                lstSlab = relationshipMaster.GetBranchPTSlab();
            else
                lstSlab = relationshipMaster.GetBranchPTSlab().FindAll(A => A.BranchCode == ddlBranchCode.SelectedValue);

            if (lstSlab != null && lstSlab.Count > 0)
            {
                ddlExpression.DataSource = lstSlab;
                ddlExpression.DataTextField = "Description";
                ddlExpression.DataValueField = grdColumnPTSlabCode;
                ddlExpression.DataBind();

                ddlTaxCode.DataSource = lstSlab;
                ddlTaxCode.DataTextField = "Description";
                ddlTaxCode.DataValueField = grdColumnPTSlabCode;
                ddlTaxCode.DataBind();
            }
        }

        /// <summary>
        /// The value "0" shows the formula panel. Any other value, including no selection, shows
        /// the value panel, and only the grid that becomes visible is rebound.
        /// </summary>
        protected void rdBtnDecision_SelectedIndexChanged(object sender, EventArgs e)
        {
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

        private void BindDetails()
        {
            List<AI_RMTaxPartitionDTO> lstTaxPartition = null;
            // The full partition list is fetched and then filtered by the selected branch; an
            // empty selection shows every branch.
            if (string.IsNullOrEmpty(ddlBranchCode.SelectedValue))
                lstTaxPartition = relationshipMaster.GetTaxPartitions();
            else
                lstTaxPartition = relationshipMaster.GetTaxPartitions().FindAll(A => A.BranchCode == ddlBranchCode.SelectedValue);
            // An empty grid renders no footer, so one empty item keeps the add row of a branch with no rule
            if (lstTaxPartition.Count == 0)
                lstTaxPartition.Add(new AI_RMTaxPartitionDTO());
            gvDetails.DataSource = lstTaxPartition;
            gvDetails.DataBind();
        }

        /// <summary>
        /// This uses the same query as BindDetails but adds no placeholder item, so a branch with
        /// no rules shows an empty gvExpression.
        /// </summary>
        private void BindExpressionDetails()
        {
            List<AI_RMTaxPartitionDTO> lstTaxPartition = null;
            if (string.IsNullOrEmpty(ddlBranchCode.SelectedValue))
                lstTaxPartition = relationshipMaster.GetTaxPartitions();
            else
                lstTaxPartition = relationshipMaster.GetTaxPartitions().FindAll(A => A.BranchCode == ddlBranchCode.SelectedValue);

            gvExpression.DataSource = lstTaxPartition;
            gvExpression.DataBind();
        }

        /// <summary>
        /// The SelectedIndex guard makes an empty branch list do nothing. Years are reloaded for
        /// the branch first, then the slab lists, and then the grid chosen by rdBtnDecision is
        /// rebound.
        /// </summary>
        protected void ddlBranch_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlBranchCode.SelectedIndex > -1)
            {
                List<FinancialYearDTO> lstFinancialYear = relationshipMaster.GetFinancialYear(ddlBranchCode.SelectedValue);
                if (lstFinancialYear != null)
                {
                    ddlFinancialYear.DataSource = lstFinancialYear;
                    ddlFinancialYear.DataTextField = "StartEndYear";
                    ddlFinancialYear.DataValueField = grdColumnFinancialCode;
                    ddlFinancialYear.DataBind();
                }
                BindAllDetails();
                rdBtnDecision_SelectedIndexChanged(rdBtnDecision, new EventArgs());
            }
        }

        /// <summary>
        /// Nothing is saved while the formula label is blank. The sample string, in which each
        /// salary operand is 10000, is parsed before any write takes place.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(lblExpression.Text.Trim()))
            {
                //Evaluating with Default Value
                MathParser mathParser = new MathParser();
                mathParser.Parse(ConvertTempListtoString(), true);

                // The generated code is only a proposal. The code actually used for the mapper
                // rows is whatever AddOrUpdateBranchTaxPartition returns. Amounts are passed as 0,
                // and the formula text comes from lblExpression.
                string BSCode = Utilities.GenerateUniqueID("BSC"); //Branch Slab Code.
                BSCode = relationshipMaster.AddOrUpdateBranchTaxPartition(BSCode, ddlBranchCode.SelectedValue, ddlFinancialYear.SelectedValue, ddlTaxCode.SelectedValue, this.Page.User.Identity.Name, 0, 0, 0, lblExpression.Text);

                // Existing mapper rows under the returned code are deleted first, so saving again
                // replaces the token list instead of appending to it.
                List<AI_RMTaxPartitionMapper> lstData = relationshipMaster.GetTaxPartitionMapper(BSCode);
                if (lstData.Count > 0)
                {
                    for (int i = 0; i < lstData.Count; i++)
                        relationshipMaster.DeleteTaxPartitionMapper(lstData[i].BranchPTCodeChild, BSCode);
                }

                // Each real token becomes one mapper row numbered from 1 in order. For example,
                // the tokens GrossSalary, *, 2 become rows 1, 2 and 3.
                int ItemCount = 1;
                foreach (string valExpression in Expression)
                {
                    relationshipMaster.AddOrUpdateTaxPartitionMapper(Utilities.GenerateUniqueID("BSCC"), BSCode, ItemCount, ddlTaxCode.SelectedValue, valExpression);
                    ItemCount++;
                }
            }

            BindExpressionDetails();
        }

        /// <summary>
        /// The list is created on first read and kept in ViewState. Each read in a request returns
        /// the same list, so in-place Add, RemoveAt and Clear calls persist across postbacks.
        /// </summary>
        private List<string> Expression
        {
            get
            {
                if (ViewState[viewStateExperssion] == null)
                {
                    ViewState[viewStateExperssion] = new List<string>();
                }

                return ViewState[viewStateExperssion] as List<string>;
            }
        }

        private List<string> TempExpression
        {
            get
            {
                if (ViewState[viewStateTempExperssion] == null)
                {
                    ViewState[viewStateTempExperssion] = new List<string>();
                }

                return ViewState[viewStateTempExperssion] as List<string>;
            }
        }

        /// <summary>
        /// Joins the tokens with no separator, and an empty list gives an empty string. For
        /// example, GrossSalary, *, 12 becomes GrossSalary*12.
        /// </summary>
        private string ConvertListtoString()
        {
            if (Expression.Count > 0)
            {
                StringBuilder builder = new StringBuilder();
                Expression.ForEach(A => builder.Append(A));
                return builder.ToString();
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// This does the same join over the sample tokens; it is the string handed to MathParser.
        /// </summary>
        private string ConvertTempListtoString()
        {
            if (TempExpression.Count > 0)
            {
                StringBuilder builder = new StringBuilder();
                TempExpression.ForEach(A => builder.Append(A));
                return builder.ToString();
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// The button caption decides the action. "&lt;--" drops the last token from both lists,
        /// "C" clears both, "GrossSalary" adds its name to Expression but 10000 to TempExpression,
        /// and any other caption adds itself to both. Every branch changes the two lists by the
        /// same count, which keeps their positions aligned.
        /// </summary>
        protected void btnSalary_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                if (btn.Text == "<--")
                {
                    if (Expression.Count > 0)
                        Expression.RemoveAt(Expression.Count - 1);
                    if (TempExpression.Count > 0)
                        TempExpression.RemoveAt(TempExpression.Count - 1);
                    lblExpression.Text = ConvertListtoString();
                }
                else if (btn.Text == "GrossSalary")
                {
                    Expression.Add(btn.Text);
                    TempExpression.Add("10000");
                    lblExpression.Text = ConvertListtoString();
                }
                else if (btn.Text == "C")
                {
                    Expression.Clear();
                    TempExpression.Clear();
                    lblExpression.Text = string.Empty;
                }
                else
                {
                    Expression.Add(btn.Text);
                    TempExpression.Add(btn.Text);
                    lblExpression.Text = ConvertListtoString();
                }
            }
        }

        /// <summary>
        /// A slab operand works like GrossSalary: its code goes into the shown formula and 10000
        /// goes into the sample.
        /// </summary>
        protected void btnExpression_Click(object sender, EventArgs e)
        {
            Expression.Add(ddlExpression.SelectedValue);
            TempExpression.Add("10000");
            lblExpression.Text = ConvertListtoString();
        }

        protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
        {
            gvDetails.EditIndex = e.NewEditIndex;
            BindDetails();
        }

        /// <summary>
        /// Rewrites the row under its existing keys taken from DataKeys. From, To and Value pass
        /// through ConvertToInt, and no formula text is passed.
        /// </summary>
        protected void gvDetails_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            TextBox txtFrom = (TextBox)gvDetails.Rows[e.RowIndex].FindControl("txtFrom");
            TextBox txtTo = (TextBox)gvDetails.Rows[e.RowIndex].FindControl("txtTo");
            TextBox txtValue = (TextBox)gvDetails.Rows[e.RowIndex].FindControl("txtValue");

            relationshipMaster.AddOrUpdateBranchTaxPartition(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchPTCode]), Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]), Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnFinancialCode]), Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnPTSlabCode]), this.Page.User.Identity.Name, txtFrom.Text.ConvertToInt(), txtTo.Text.ConvertToInt(), txtValue.Text.ConvertToInt(), string.Empty);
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
            // The rule is deleted first, and then every mapper row stored under its code.
            relationshipMaster.DeleteBranchTaxPartition(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchPTCode]), Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchCode]), Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnFinancialCode]), Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnPTSlabCode]), this.Page.User.Identity.Name);
            List<AI_RMTaxPartitionMapper> lstData = relationshipMaster.GetTaxPartitionMapper(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchPTCode]));
            if (lstData.Count > 0)
            {
                for (int i = 0; i < lstData.Count; i++)
                    relationshipMaster.DeleteTaxPartitionMapper(lstData[i].BranchPTCodeChild, Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnBranchPTCode]));
            }
            BindDetails();
        }

        /// <summary>
        /// The footer add takes the branch and year from the page's drop-downs and the slab from
        /// the footer's own list, under a fresh code with prefix "D".
        /// </summary>
        protected void gvDetails_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("AddNew"))
            {
                TextBox txtFrom = (TextBox)gvDetails.FooterRow.FindControl("txtftrFrom");
                TextBox txtTo = (TextBox)gvDetails.FooterRow.FindControl("txtftrTo");
                TextBox txtValue = (TextBox)gvDetails.FooterRow.FindControl("txtftrValue");
                DropDownList ddlSlabCode = (DropDownList)gvDetails.FooterRow.FindControl("ddlTaxExpression");
                relationshipMaster.AddOrUpdateBranchTaxPartition(Utilities.GenerateUniqueID("D"), ddlBranchCode.SelectedValue, ddlFinancialYear.SelectedValue, ddlSlabCode.SelectedValue, this.Page.User.Identity.Name, txtFrom.Text.ConvertToInt(), txtTo.Text.ConvertToInt(), txtValue.Text.ConvertToInt(), string.Empty);
                gvDetails.EditIndex = -1;
                BindDetails();
            }
        }

        protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                // This list is filled from the PT slab master, not from the branch-filtered slabs
                // bound to ddlTaxCode.
                DropDownList ddlSlabCode = (DropDownList)e.Row.FindControl("ddlTaxExpression");

                List<AI_MPTSlab> lstPTSlabs = masterBusiness.GetPTSlabs(true);
                if (lstPTSlabs != null)
                {
                    ddlSlabCode.DataSource = lstPTSlabs;
                    ddlSlabCode.DataTextField = "Description";
                    ddlSlabCode.DataValueField = grdColumnPTSlabCode;
                    ddlSlabCode.DataBind();
                }
            }
        }

        protected void gvExpression_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // A new edit index only shows once the grid is rebound.
            gvExpression.EditIndex = e.NewEditIndex;
            BindExpressionDetails();
        }

        protected void gvExpression_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // This mirrors the gvDetails delete: the rule first, then every mapper row under its
            // code, then a rebind of gvExpression.
            relationshipMaster.DeleteBranchTaxPartition(Convert.ToString(gvExpression.DataKeys[e.RowIndex].Values[grdColumnBranchPTCode]), Convert.ToString(gvExpression.DataKeys[e.RowIndex].Values[grdColumnBranchCode]), Convert.ToString(gvExpression.DataKeys[e.RowIndex].Values[grdColumnFinancialCode]), Convert.ToString(gvExpression.DataKeys[e.RowIndex].Values[grdColumnPTSlabCode]), this.Page.User.Identity.Name);
            List<AI_RMTaxPartitionMapper> lstData = relationshipMaster.GetTaxPartitionMapper(Convert.ToString(gvExpression.DataKeys[e.RowIndex].Values[grdColumnBranchPTCode]));
            if (lstData.Count > 0)
            {
                for (int i = 0; i < lstData.Count; i++)
                    relationshipMaster.DeleteTaxPartitionMapper(lstData[i].BranchPTCodeChild, Convert.ToString(gvExpression.DataKeys[e.RowIndex].Values[grdColumnBranchPTCode]));
            }
            BindExpressionDetails();
        }

        protected void gvExpression_RowCommand(object sender, GridViewCommandEventArgs e)
        {
        }
    }
}
