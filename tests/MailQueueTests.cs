/*
 * Tests the mail queue end to end. Rows are inserted straight into the database, and the sender is
 * resolved through ObjectFactory the way the processors do it. Results are checked against files
 * in the SMTP server's Maildir and against the IsSent flags. A second test runs the sender in a
 * separate AppDomain whose configuration points SMTP at a port with no server.
 */
using System;
using System.IO;
using System.Linq;
using LinqToDB;
using StructureMap;
using WELNOVEL.GreatFreeLoveTooCore.Core;
using WELNOVEL.GreatFreeLoveTooCore.Core.DataAccess.Impl;
using WELNOVEL.GreatFreeLoveTooCore.Core.Domain;
using WELNOVEL.GreatFreeLoveTooCore.Core.Impl;
using Xunit;

namespace Backend.Tests
{
    public class MailQueueTests
    {
        // The Maildir of the SMTP server that .ci/run starts on 127.0.0.1:2525.
        private const string Maildir = "/tmp/backend-maildir/new";

        [Fact]
        public void ProcessEmailsSendsEachQueuedMailOnceAndMarksItSent()
        {
            Database.Clear();
            // A fresh token in each subject picks out this run's mails from any that earlier runs
            // left in the shared Maildir.
            string run = Guid.NewGuid().ToString("N");
            Queue("alice@example.com", "Hello Alice " + run);
            Queue("bob@example.com", "Hello Bob " + run);

            ProcessEmails();
            // The second pass must find nothing unsent. With two rows queued, exactly two matching
            // files show that no mail went out twice.
            ProcessEmails();

            string[] sent = Directory.GetFiles(Maildir).Select(File.ReadAllText).Where(m => m.Contains(run)).ToArray();
            Assert.Equal(2, sent.Length);
            Assert.Contains(sent, m => m.Contains("To: alice@example.com") && m.Contains("Subject: Hello Alice " + run) && m.Contains("Body of Hello Alice " + run));
            Assert.Contains(sent, m => m.Contains("To: bob@example.com") && m.Contains("Subject: Hello Bob " + run));
            using (GreatFreeLoveTooDataContext context = new Connection().GetContext())
            {
                // Every row in the table must be flagged as sent, not only the two matched in the
                // Maildir.
                Assert.All(context.emailqueues.ToList(), m => Assert.Equal(1, m.IsSent));
            }
        }

        [Fact]
        public void MailStaysQueuedWhenNoSmtpServerAnswers()
        {
            Database.Clear();
            Queue("carol@example.com", "Hello Carol");
            // The tests' .config with the SMTP port moved to one where no server listens.
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            // Only the SMTP port changes. The connection string stays as it is, so the new domain
            // still writes to the same database.
            string config = File.ReadAllText(setup.ConfigurationFile).Replace("port=\"2525\"", "port=\"2\"");
            setup.ConfigurationFile = Path.GetTempFileName();
            File.WriteAllText(setup.ConfigurationFile, config);
            // A new AppDomain reads its own configuration file, so the changed port applies there
            // without touching this domain's settings.
            AppDomain noSmtp = AppDomain.CreateDomain("NoSmtp", null, setup);
            noSmtp.DoCallBack(ProcessEmails);
            AppDomain.Unload(noSmtp);
            // The temporary configuration file is removed only after the domain that read it has
            // been unloaded.
            File.Delete(setup.ConfigurationFile);

            using (GreatFreeLoveTooDataContext context = new Connection().GetContext())
            {
                // The failed send must leave the single queued row with IsSent still 0.
                Assert.Equal(0, context.emailqueues.Single().IsSent);
            }
        }

        private static void Queue(string to, string subject)
        {
            using (GreatFreeLoveTooDataContext context = new Connection().GetContext())
            {
                // The body repeats the subject, so the first test can match it in the delivered
                // file.
                context.Insert(new emailqueue { ToAddress = to, Subject = subject, Body = "Body of " + subject });
            }
        }

        // As the mail queue processors join it.
        private static void ProcessEmails()
        {
            // The injected instance overrides the configured default until ResetDefaults rebuilds
            // the container from the configuration files.
            ObjectFactory.Inject(typeof(IEmailService), new DBMailService());
            IEmailService emailService = ObjectFactory.GetInstance<IEmailService>();
            emailService.ProcessEmails();
            ObjectFactory.ResetDefaults();
        }
    }
}
