namespace AI_HrnPayrollModel.CommonUtilities
{
    public class ConstEnums
    {
        /// <summary>
        /// ObsInd values: N active, Y removed.
        /// </summary>
        public enum WorkflowActionInd
        {
            N,
            Y
        }
    }
}
