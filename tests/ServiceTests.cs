/*
 * Tests the three ball-passing services through subclasses that expose each service's pass method.
 * A shared scenario seeds 250 accounts with one expired holder, then checks the new holders and
 * the queued mails. Other tests cover starting from another working folder, an empty database or a
 * lone account, failures reaching the event log, and the wording of a passed-on mail. All of them
 * use the one shared database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LinqToDB;
using LinqToDB.Data;
using StructureMap;
using WELNOVEL.GreatFreeLoveTooCore.Core.DataAccess;
using WELNOVEL.GreatFreeLoveTooCore.Core.DataAccess.Impl;
using WELNOVEL.GreatFreeLoveTooCore.Core.Domain;
using WELNOVEL.GreatFreeLoveTooCore.Core.Impl;
using Xunit;

namespace Backend.Tests
{
    public class ServiceTests
    {
        // Each runs the service's own pass as its timer does, after the service's own constructor.
        private class MuchHonourService : WELNOVEL.MuchHonourService.MuchHonourService
        {
            /// <summary>
            /// Runs one pass directly, without waiting for the service's timer.
            /// </summary>
            public void Pass() { DoPassFreeTo(); }
        }

        private class BelroVexService : WELNOVEL.BelroVexService.BelroVexService
        {
            public void Pass() { DoPassFreeTo(); }
        }

        private class GreatFreeLoveTooService : WELNOVEL.GreatFreeLoveTooService.GreatFreeLoveTooService
        {
            public void Pass() { DoPassFreeTo(); }
        }

        [Fact]
        public void MuchHonourServicePassesTheExpiredBall()
        {
            // The service is built inside the action, so AssertPass constructs it only after the
            // database has been seeded.
            AssertPass(() => new MuchHonourService().Pass());
        }

        [Fact]
        public void BelroVexServicePassesTheExpiredBall()
        {
            AssertPass(() => new BelroVexService().Pass());
        }

        [Fact]
        public void GreatFreeLoveTooServicePassesTheExpiredBall()
        {
            AssertPass(() => new GreatFreeLoveTooService().Pass());
        }

        [Fact]
        public void ServicesStartOutsideTheirFolder()
        {
            string folder = Environment.CurrentDirectory;
            // Each service is constructed and disposed with the temp folder as the current one, so
            // any of them that loads files relative to the current folder fails here.
            Environment.CurrentDirectory = Path.GetTempPath();
            try
            {
                new MuchHonourService().Dispose();
                new BelroVexService().Dispose();
                new GreatFreeLoveTooService().Dispose();
            }
            finally
            {
                // Restored in finally so later tests keep the original current folder.
                Environment.CurrentDirectory = folder;
            }
        }

        // An empty database, then one account alone with an expired ball: nobody can take a ball.
        [Fact]
        public void GreatFreeLoveTooServicePassesWithNoAccountToTakeTheBall()
        {
            Database.Clear();
            // This first pass runs on an empty database and must not throw.
            new GreatFreeLoveTooService().Pass();
            using (GreatFreeLoveTooDataContext context = new Connection().GetContext())
            {
                // Three days is beyond the default limit of 48 hours, so this ball has expired.
                context.Insert(new account { Username = "alone", Email = "alone@example.com", IsBall = 1, RecvBallDate = DateTime.Now.AddDays(-3) });
            }

            new GreatFreeLoveTooService().Pass();

            using (GreatFreeLoveTooDataContext context = new Connection().GetContext())
            {
                // With no other account to take it, the ball is dropped rather than kept. IsBall
                // ends at 0, and the only mail queued is the expiry notice.
                Assert.Equal(0, context.accounts.Single().IsBall);
                Assert.Equal("Your ball has expired", context.emailqueues.Single().Subject);
            }
        }

        // A pass that fails, as on a lost database connection, is written to the event log as an error.
        [Fact]
        public void FailedPassIsRecordedInTheEventLog()
        {
            // A unique folder keeps this run's log entries apart from any other run's.
            string eventLog = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // With a local: value, Mono's event log writes its entries as files under the given
            // folder.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + eventLog);
            try
            {
                MuchHonourService muchHonour = new MuchHonourService();
                BelroVexService belroVex = new BelroVexService();
                GreatFreeLoveTooService greatFreeLoveToo = new GreatFreeLoveTooService();
                // Injected after construction, so each pass, not the constructor, is expected to
                // meet the failing repository.
                ObjectFactory.Inject(typeof(IAccountRepository), new LostAccountRepository());
                muchHonour.Pass();
                belroVex.Pass();
                greatFreeLoveToo.Pass();
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
                // Cleared in finally so that other tests log normally and get the configured
                // repository back.
                ObjectFactory.ResetDefaults();
            }

            // Entries are read before the folder is deleted. Each source must have logged an entry
            // of type 1, an error, that carries the exception's message.
            string[] entries = Directory.GetFiles(eventLog, "*.log", SearchOption.AllDirectories).Select(File.ReadAllText).ToArray();
            Directory.Delete(eventLog, true);
            foreach (string source in new[] { "MuchHonourService", "BelroVexService", "GreatFreeLoveTooService" })
            {
                Assert.Contains(entries, e => e.Contains("Source: " + source) && e.Contains("EntryType: 1") && e.Contains("connection lost"));
            }
        }

        /// <summary>
        /// Every member throws the same message, as a repository would with its connection gone.
        /// </summary>
        private class LostAccountRepository : IAccountRepository
        {
            public List<account> GetAccountsByIsBall() { throw new InvalidOperationException("connection lost"); }
            public long GetAllAccountsCount() { throw new InvalidOperationException("connection lost"); }
            public void SaveAccount(account account) { throw new InvalidOperationException("connection lost"); }
        }

        [Fact]
        public void PassedOnNotificationNamesThePreviousHolder()
        {
            Database.Clear();
            // Only Username is set on the previous holder, since the body is the only place it is
            // read.
            new DBEmail().SendIsBallNotification(new account { Username = "oldholder" }, "new@example.com");

            using (GreatFreeLoveTooDataContext context = new Connection().GetContext())
            {
                emailqueue mail = context.emailqueues.Single();
                Assert.Equal("new@example.com", mail.ToAddress);
                Assert.Contains("oldholder", mail.Body);
            }
        }

        // 250 accounts and one holder since three days: 250 / 100 + 1 = 3 holders, so 2 more are
        // picked, the old ball goes to a third, and each of them and the old holder gets one mail.
        private static void AssertPass(Action pass)
        {
            account old;
            Database.Clear();
            using (GreatFreeLoveTooDataContext context = new Connection().GetContext())
            {
                // BulkCopy inserts the 250 rows in one operation. All of them start with IsBall 0
                // and a null RecvBallDate.
                context.BulkCopy(Enumerable.Range(1, 250).Select(i => new account { Username = "user" + i, Email = "user" + i + "@example.com" }));
                // First without any ordering takes whichever row the database returns first; the
                // test only needs one holder.
                old = context.accounts.First();
                old.IsBall = 1;
                old.RecvBallDate = DateTime.Now.AddDays(-3);
                context.Update(old);
            }

            // The service is constructed here, after seeding, and runs one pass.
            pass();

            using (GreatFreeLoveTooDataContext context = new Connection().GetContext())
            {
                List<account> holders = context.accounts.Where(a => a.IsBall == 1).ToList();
                Assert.Equal(3, holders.Count);
                // The expired holder must have lost the ball rather than kept it alongside the new
                // ones.
                Assert.DoesNotContain(holders, a => a.AccountID == old.AccountID);
                IEnumerable<string> expected = holders.Select(a => a.Email).Concat(new[] { old.Email }).OrderBy(e => e);
                // The addresses are compared as sorted lists, so the order in which mails were
                // queued does not matter, but duplicates or extra mails still fail.
                Assert.Equal(expected, context.emailqueues.Select(m => m.ToAddress).ToList().OrderBy(e => e));
            }
        }
    }
}
