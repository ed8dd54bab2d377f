/*
 * Lists all designations in an editable grid and writes each grid action back through
 * masterBusiness. Row edit, update, cancel and delete act on an existing row, and the footer's
 * AddNew command creates a new one. Every handler ends by calling BindDesignationDetails, so after
 * any change the grid shows what the store returns rather than the posted-back rows.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AI_HrnPayrollModel;
namespace DaldaNex
{
    public class DynamicControlLoading_AddDesignation : BaseUserControl
    {
        /// <summary>
        /// Key name looked up in the grid's DataKeys by update and delete; the grid's key names
        /// must match it for those handlers to get the row's code.
        /// </summary>
        private const string grdColumnDesignationCode = "DesignationCode"; 
        protected GridView gvDetails;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsFirstLoad)
                BindDesignationDetails();
        }

        protected void BindDesignationDetails()
        {
            var allDesig = masterBusiness.GetDesignation(true);
            // A null or empty result is replaced by one blank item so the grid still renders a row
            // and its footer, which is where the first designation is added.
            if (allDesig == null || allDesig.Count == 0)
            {
                allDesig = new List<AI_MDesignations>();
                allDesig.Add(new AI_MDesignations());
            }
            gvDetails.DataSource = allDesig;
            gvDetails.DataBind();
        }

        #region Grid View

        protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
        {
            gvDetails.EditIndex = e.NewEditIndex;
            BindDesignationDetails();
        }

        protected void gvDetails_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {

            var txtDescription = (TextBox)gvDetails.Rows[e.RowIndex].FindControl("txtDescription");
            // The code comes from the row's data key and not from an editable cell; only the
            // description is read from the edit template.
            masterBusiness.AddOrUpdateDesignation(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnDesignationCode]),
               txtDescription.Text);
            // EditIndex -1 takes the grid out of edit mode before it is rebound.
            gvDetails.EditIndex = -1;
            BindDesignationDetails();
        }

        protected void gvDetails_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gvDetails.EditIndex = -1;
            BindDesignationDetails();
        }

        protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            masterBusiness.DeleteDesignation(Convert.ToString(gvDetails.DataKeys[e.RowIndex].Values[grdColumnDesignationCode]));
            BindDesignationDetails();
        }

        protected void gvDetails_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("AddNew"))
            {
                var txtDesigname = (TextBox)gvDetails.FooterRow.FindControl("txtftrDesignationname");
                var txtDescription = (TextBox)gvDetails.FooterRow.FindControl("txtftrDescription");

                // The footer name goes in the same first argument that the update handler fills
                // with the row's code; both texts are trimmed.
                masterBusiness.AddOrUpdateDesignation(txtDesigname.Text.Trim(), txtDescription.Text.Trim());
                BindDesignationDetails();
            }
        }
        #endregion
    }
}
