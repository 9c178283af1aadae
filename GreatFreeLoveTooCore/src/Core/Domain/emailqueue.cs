using LinqToDB.Mapping;

namespace WELNOVEL.GreatFreeLoveTooCore.Core.Domain
{
    /// <summary>
    /// One notification mail, queued by the services and sent by the mail queue processors.
    /// </summary>
    public class emailqueue
    {
        [PrimaryKey, Identity]
        public int EmailQueueID { get; set; }
        public string ToAddress { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public int IsSent { get; set; }
    }
}
