/*
 * Placeholder control that inherits the base setup and does nothing on load.
 */
using System;
namespace DaldaNex
{
    public class DynamicControlLoading_UnderDevelopment : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
