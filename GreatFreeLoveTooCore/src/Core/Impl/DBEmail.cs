/*
 * Builds the subject and body of each ball notification and inserts them as one unsent row in the
 * mail queue per call. Nothing is sent here; the mail goes out only when the queue is processed.
 */
using LinqToDB;
using WELNOVEL.GreatFreeLoveTooCore.Core.DataAccess.Impl;
using WELNOVEL.GreatFreeLoveTooCore.Core.Domain;

namespace WELNOVEL.GreatFreeLoveTooCore.Core.Impl
{
    /// <summary>
    /// Composes the ball notifications and queues them in the database; DBMailService sends them.
    /// </summary>
    public class DBEmail : IEmail
    {
        private readonly Connection _connection = new Connection();

        public void SendIsBallNotification(string email)
        {
            Queue(email, "You have the ball", "You now hold the ball. Pass it on before your time is up.");
        }

        public void SendIsBallNotification(account from, string email)
        {
            // from must not be null, since its Username is read to name the previous holder in the
            // body.
            Queue(email, "You have the ball", "The ball was passed to you from " + from.Username + ". Pass it on before your time is up.");
        }

        public void SendIsBallExpiredNotification(string email)
        {
            Queue(email, "Your ball has expired", "You held the ball longer than allowed, so it was passed on to someone else.");
        }

        /// <summary>
        /// Opens its own context, so a queued mail is not tied to any account change the caller
        /// makes through another context.
        /// </summary>
        private void Queue(string email, string subject, string body)
        {
            using (GreatFreeLoveTooDataContext context = _connection.GetContext())
            {
                // IsSent stays at its default of 0, so the row counts as unsent, and the database
                // fills in EmailQueueID.
                context.Insert(new emailqueue { ToAddress = email, Subject = subject, Body = body });
            }
        }
    }
}
