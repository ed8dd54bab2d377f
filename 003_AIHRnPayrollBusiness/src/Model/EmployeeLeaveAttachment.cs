using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// A file attached to a leave request.
    /// </summary>
    public class EmployeeLeaveAttachment
    {
        public string LeaveAttachmentId { get; set; }
        public string LeaveId { get; set; }
        public string AttachmentName { get; set; }
        public byte[] Attachment { get; set; }
    }
}
