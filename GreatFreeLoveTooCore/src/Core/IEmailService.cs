/*
 * One pass that sends whatever mail is waiting in the queue.
 */
namespace WELNOVEL.GreatFreeLoveTooCore.Core
{
    public interface IEmailService
    {
        void ProcessEmails();
    }
}
