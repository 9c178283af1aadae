/*
 * Runs as a Windows service that keeps a set of accounts flagged as ball holders and, on each
 * timer tick, moves the flag from holders who kept it too long to a randomly chosen other account.
 * A tick first pings a public host, then claims the single pass slot under a static writer lock
 * and starts a worker thread; the worker releases the slot in its finally block. A pass tops
 * holders up to a target count, then hands on each expired flag, saving accounts through the
 * repository and sending emails. StructureMap setup in the constructor must precede every
 * repository or email lookup.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Timers;
using System.Diagnostics;
using System.Threading;
using WELNOVEL.GreatFreeLoveTooCore.Core;
using WELNOVEL.GreatFreeLoveTooCore.Core.DataAccess;
using System.Configuration;
using System.IO;
using System.Linq;
using StructureMap;
using WELNOVEL.GreatFreeLoveTooCore.Core.DataAccess.Impl;

namespace WELNOVEL.MuchHonourService
{
    public class MuchHonourService : ServiceBase
    {
        /// <summary>
        /// Static and shared by every instance; only its writer side is used, guarding isChecking
        /// between timer ticks and the worker's finally block.
        /// </summary>
        public static ReaderWriterLock Lock = new ReaderWriterLock();
        private System.ComponentModel.IContainer components;
        protected IConfiguration _configuration;
        private System.Timers.Timer _timerPassFreeLoveTo;
        /// <summary>
        /// True from the moment a tick claims a pass until the worker's finally block clears it;
        /// read and written only under Lock.
        /// </summary>
        private bool isChecking;

        public MuchHonourService()
        {
            InitializeComponent();

            // Loads mappings from StructureMap.config instead of the default file; each
            // ObjectFactory.GetInstance call below depends on it.
            ObjectFactory.Initialize(x =>
            {
                x.UseDefaultStructureMapConfigFile = false;
                x.AddConfigurationFromXmlFile("StructureMap.config");
            });

            _configuration = ObjectFactory.GetInstance<IConfiguration>();

            string exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WELNOVEL.MuchHonourService.exe");
            Configuration exeConfig = ConfigurationManager.OpenExeConfiguration(exePath);

            // The setting is in seconds, so 600 gives a 600000 ms interval; Convert.ToInt16 throws
            // on values above 32767 or non-numbers. The timer repeats and raises Elapsed on a
            // thread-pool thread.
            _timerPassFreeLoveTo = new System.Timers.Timer(Convert.ToInt16(ConfigurationManager.AppSettings.Get("TickPassGreatFreeLoveToTimer_Seconds")) * 1000);
            _timerPassFreeLoveTo.Elapsed += new ElapsedEventHandler(_timerPassFreeLoveTo_Tick);
        }

        protected override void OnStart(string[] args)
        {
            _timerPassFreeLoveTo.Start();
        }

        protected override void OnStop()
        {
            // Only stops further ticks; a pass already running on its worker thread carries on to
            // the end.
            _timerPassFreeLoveTo.Stop();
        }

        protected override void OnShutdown()
        {
            base.OnShutdown();

            _timerPassFreeLoveTo.Stop();
        }

        private void _timerPassFreeLoveTo_Tick(object sender, EventArgs e)
        {
            if (isConnectionAvailable())
            {
                // The writer lock guards both the isChecking read and its setting, so two ticks
                // cannot both see false and start two passes.
                Lock.AcquireWriterLock(Timeout.Infinite);

                if (!isChecking)
                {
                    isChecking = true;

                    // Released before the worker starts so the worker, on another thread, can
                    // later take the lock to clear the flag.
                    Lock.ReleaseWriterLock();

                    // The pass runs off the timer thread, so the tick returns at once and later
                    // ticks only find isChecking set.
                    var _workerThread = new Thread(DoPassFreeTo);
                    _workerThread.Name = "DoPassFreeTo";
                    _workerThread.Priority = ThreadPriority.BelowNormal;
                    _workerThread.Start();
                }
                else
                    Lock.ReleaseWriterLock();
            }
        }

        protected void DoPassFreeTo()
        {
            try
            {
                Connection connection = new Connection();
                IAccountRepository accountRepo = ObjectFactory.GetInstance<IAccountRepository>();
                IEmail email = ObjectFactory.GetInstance<IEmail>();
                // Fetched once per pass; accounts picked in the top-up below are not in this list,
                // so their expiry is first checked on the next pass.
                IList<WELNOVEL.GreatFreeLoveTooCore.Core.Domain.account> ballHolders = accountRepo.GetAccountsByIsBall();

                long accCount = accountRepo.GetAllAccountsCount();

                // One per hundred accounts, rounded down, plus one: 250 accounts give 250 / 100 +
                // 1 = 3, and 0 to 99 give 1.
                long minBallHolders = accCount / 100 + 1;

                // When holders already equal the target the loop runs zero times; above it no
                // holders are added or removed.
                if (ballHolders.Count <= minBallHolders || minBallHolders == 0)
                {
                    // Runs minBallHolders - ballHolders.Count times: with a target of 3 and 1 holder, it
                    // picks 2 new holders.
                    for (int i = 0; i < minBallHolders - ballHolders.Count; i++)
                    {
                        using (WELNOVEL.GreatFreeLoveTooCore.Core.Domain.GreatFreeLoveTooDataContext dc = connection.GetContext())
                        {
                            IEnumerable<WELNOVEL.GreatFreeLoveTooCore.Core.Domain.account> allAccounts = from a in dc.accounts
                                                                                              where a.IsBall == 0 && a.IsDeleted == 0
                                                                                              select a;

                            int max = allAccounts.Count();
                            // Next(max) returns 0 to max - 1; with no eligible account max is 0,
                            // Next gives 0 and FirstOrDefault yields null.
                            int next = new Random().Next(max);

                            var newBallHolder = allAccounts.Skip(next).FirstOrDefault();
                            if (newBallHolder == null)
                                break;

                            newBallHolder.IsBall = 1;
                            newBallHolder.RecvBallDate = DateTime.Now;

                            accountRepo.SaveAccount(newBallHolder);

                            email.SendIsBallNotification(newBallHolder.Email);
                        }
                    }
                }

                foreach (var account in ballHolders)
                {
                    // With 48 allowed hours, a holder who received the flag 50 hours ago passes it
                    // on and one who received it 40 hours ago keeps it.
                    if (account.RecvBallDate < DateTime.Now.AddHours(-Convert.ToInt16(_configuration.PassGreatFreeLoveToTimeAllowed_Hours)))
                    {
                        using (WELNOVEL.GreatFreeLoveTooCore.Core.Domain.GreatFreeLoveTooDataContext dc = connection.GetContext())
                        {
                            // Skips current holders and the expiring account, so the flag moves to
                            // an account that lacked it.
                            IEnumerable<WELNOVEL.GreatFreeLoveTooCore.Core.Domain.account> allAccounts = from a in dc.accounts
                                                                                              where a.IsBall == 0 && a.IsDeleted == 0 && a.AccountID != account.AccountID
                                                                                              select a;
                            int max = allAccounts.Count();
                            int next = new Random().Next(max);

                            var newBallHolder = allAccounts.Skip(next).FirstOrDefault();
                            // With no other account to take it, the holder keeps the ball.
                            if (newBallHolder == null)
                                continue;

                            newBallHolder.IsBall = 1;
                            newBallHolder.RecvBallDate = DateTime.Now;

                            // Saved before the old holder is cleared, so a later exception leaves
                            // two holders rather than none.
                            accountRepo.SaveAccount(newBallHolder);

                            email.SendIsBallNotification(account, newBallHolder.Email);

                            account.IsBall = 0;
                            accountRepo.SaveAccount(account);

                            email.SendIsBallExpiredNotification(account.Email);

                            EventLog log = new EventLog();
                            string message = "Great3Love2 Auto Pass: From " + account.Username + "(ID: " + account.AccountID + ") To " + newBallHolder.Username + "(ID: " + newBallHolder.AccountID + ") at " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                            log.Source = "MuchHonourService";
                            log.WriteEntry(message);
                            log.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole pass, leaving later holders unhandled; the finally
                // block still clears isChecking so the next tick can start again.
                EventLog.WriteEntry("MuchHonourService", ex.ToString(), EventLogEntryType.Error);
            }
            finally
            {
                Lock.AcquireWriterLock(Timeout.Infinite);

                isChecking = false;

                Lock.ReleaseWriterLock();
            }
        }

        protected bool isConnectionAvailable()
        {
            bool retVal = false;
            Ping ping = new Ping();

            try
            {
                // Waits for a reply up to Ping's default timeout; any failure or exception counts
                // as no connection.
                PingReply reply = ping.Send("google.com");
                // The lowered status text equals "success" only for IPStatus.Success; timeouts and
                // unreachable replies give false.
                if (reply.Status.ToString().ToLower() == "success")
                    retVal = true;
            }
            catch (Exception)
            {
                retVal = false;
            }

            ping.Dispose();
            return retVal;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// CanShutdown makes the service control manager call OnShutdown at system shutdown;
        /// ServiceName must match the name the installer registers.
        /// </summary>
        private void InitializeComponent()
        {
            this.CanShutdown = true;
            this.ServiceName = "MuchHonourService";
        }
    }
}
