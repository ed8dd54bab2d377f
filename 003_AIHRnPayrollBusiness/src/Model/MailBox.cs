using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// A queued mail; Status "P" is pending.
    /// </summary>
    public class MailBox
    {
        public string MailId { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string Attachment { get; set; }
        public string Status { get; set; }
    }
}
