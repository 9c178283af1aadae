using System.Linq;
using System.Net.Mail;
using LinqToDB;
using WELNOVEL.GreatFreeLoveTooCore.Core.DataAccess.Impl;
using WELNOVEL.GreatFreeLoveTooCore.Core.Domain;

namespace WELNOVEL.GreatFreeLoveTooCore.Core.Impl
{
    /// <summary>
    /// Sends the queued mails over SMTP, with the host, port and from address of the program's .config.
    /// </summary>
    public class DBMailService : IEmailService
    {
        private readonly Connection _connection = new Connection();

        public void ProcessEmails()
        {
            using (GreatFreeLoveTooDataContext context = _connection.GetContext())
            using (SmtpClient smtp = new SmtpClient())
            {
                foreach (emailqueue mail in context.emailqueues.Where(m => m.IsSent == 0).ToList())
                {
                    try
                    {
                        MailMessage message = new MailMessage();
                        message.To.Add(mail.ToAddress);
                        message.Subject = mail.Subject;
                        message.Body = mail.Body;
                        smtp.Send(message);

                        mail.IsSent = 1;
                        context.Update(mail);
                    }
                    catch (SmtpException)
                    {
                        // Left unsent, so the next run tries it again.
                    }
                }
            }
        }
    }
}
