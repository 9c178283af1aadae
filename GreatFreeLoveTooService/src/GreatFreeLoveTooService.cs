/*
 * Runs as a Windows service whose timer, on each tick where a ping succeeds, starts a background
 * pass over the accounts that hold the ball. The pass raises the number of holders to one per
 * hundred accounts plus one by picking random non-deleted non-holders. It then hands each holder's
 * ball to a random other account once the allowed hours have passed, with email notices and an
 * EventLog entry. The static Lock and the isChecking flag keep at most one pass running: the tick
 * sets the flag and the pass clears it in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Timers;
using WELNOVEL.GreatFreeLoveTooCore;
using WELNOVEL.GreatFreeLoveTooCore.Core;
using WELNOVEL.GreatFreeLoveTooCore.Core.DataAccess;
using WELNOVEL.GreatFreeLoveTooCore.Core.DataAccess.Impl;
using WELNOVEL.GreatFreeLoveTooCore.Core.Domain;
using WELNOVEL.GreatFreeLoveTooCore.Properties;
using StructureMap;
using Timer = System.Timers.Timer;

namespace WELNOVEL.GreatFreeLoveTooService {
    public partial class GreatFreeLoveTooService : System.ServiceProcess.ServiceBase {
        /// <summary>
        /// Static, so it is shared by every instance; it guards each read and write of isChecking.
        /// </summary>
        public static ReaderWriterLock Lock = new ReaderWriterLock();
        private Timer _timerPassFreeLoveTo = null;
        private bool isChecking = false;

        public GreatFreeLoveTooService() {
            InitializeComponent();
            // Must run before the timer starts, because each pass resolves IAccountRepository and
            // IEmail from ObjectFactory; the default config file is turned off and
            // StructureMap.config is loaded instead.
            ObjectFactory.Initialize(x => {
                                         x.UseDefaultStructureMapConfigFile = false;
                                         x.AddConfigurationFromXmlFile("StructureMap.config");
                                     });
            // The seconds setting is converted to a 16-bit integer and turned into milliseconds,
            // e.g. 300 gives an interval of 300000 ms.
            _timerPassFreeLoveTo = new Timer(Convert.ToInt16(Settings.Default.TickPassGreatFreeLoveToTimer_Seconds) * 1000);
            _timerPassFreeLoveTo.Elapsed += new ElapsedEventHandler(_timerPassFreeLoveTo_Tick);
        }

        protected override void OnStart(string[] args) {
            _timerPassFreeLoveTo.Start();
        }

        protected override void OnStop() {
            _timerPassFreeLoveTo.Stop();
        }

        /// <summary>
        /// Called on machine shutdown because CanShutdown is set in InitializeComponent; stopping
        /// the timer does not end a pass thread already running.
        /// </summary>
        protected override void OnShutdown() {
            base.OnShutdown();
            _timerPassFreeLoveTo.Stop();
        }

        private void _timerPassFreeLoveTo_Tick(object sender, EventArgs e) {
            if (isConnectionAvailable()) {
                // Checks and sets the flag under one write lock, so that at most one pass runs at
                // a time while ticks keep arriving.
                Lock.AcquireWriterLock(Timeout.Infinite);
                if (!isChecking) {
                    isChecking = true;
                    Lock.ReleaseWriterLock();
                    // Started only after the lock is released, so the pass can take the same lock
                    // in its finally block.
                    new Thread(DoPassFreeTo) { Name = "DoPassFreeTo", Priority = ThreadPriority.BelowNormal }.Start();
                } else {
                    Lock.ReleaseWriterLock();
                }
            }
        }

        protected void DoPassFreeTo() {
            try {
                Connection conn = new Connection();
                IAccountRepository accountRepository = ObjectFactory.GetInstance<IAccountRepository>();
                IEmail email = ObjectFactory.GetInstance<IEmail>();

                List<account> ballHolders = accountRepository.GetAccountsByIsBall();
                // Integer division, e.g. 250 accounts give 250 / 100 + 1 = 3 holders and 0
                // accounts give 1.
                long minBallHolders = (accountRepository.GetAllAccountsCount() / 100) + 1;
                if ((ballHolders.Count != minBallHolders) || (minBallHolders == 0)) {
                    // The loop runs while bhplus is below the shortfall, so it adds the missing
                    // holders, and none when there are more holders than the target.
                    for (int bhplus = 0; bhplus < minBallHolders - ballHolders.Count; bhplus++) {
                        using (GreatFreeLoveTooDataContext gfltContext = conn.GetContext()) {
                            IEnumerable<account> potentials = gfltContext.accounts.Where(a => a.IsBall == 0 && a.IsDeleted == 0);
                            int total = potentials.Count();
                            // Next(total) returns 0 to total - 1, or 0 when total is 0, which
                            // makes FirstOrDefault return null.
                            Random random = new Random();
                            int r = random.Next(total);
                            account account = potentials.Skip(r).FirstOrDefault();
                            // Stops the top-up when no candidate is left.
                            if (account == null) break;
                            account.IsBall = 1;
                            account.RecvBallDate = DateTime.Now;
                            accountRepository.SaveAccount(account);
                            email.SendIsBallNotification(account.Email);
                        }
                    }
                }
                // Walks the list read before the top-up, so accounts given the ball just above are
                // not checked in this pass.
                foreach (account account in ballHolders) {
                    // A holder with no receive date gets the current time and a notice, then is
                    // checked against that new date.
                    if (account.RecvBallDate == null) {
                        account.RecvBallDate = DateTime.Now;
                        accountRepository.SaveAccount(account);
                        email.SendIsBallNotification(account.Email);
                    }
                    // A holder expires once the receive date is older than the allowed hours, e.g.
                    // with 48 allowed, a ball received 50 hours ago is passed on.
                    if (account.RecvBallDate < DateTime.Now.AddHours(-Convert.ToInt16(Settings.Default.PassGreatFreeLoveToTimeAllowed_Hours))) {
                        using (GreatFreeLoveTooDataContext gfltContext = conn.GetContext()) {
                            // The old holder is cleared and notified before a successor is looked
                            // for.
                            account.IsBall = 0;
                            accountRepository.SaveAccount(account);
                            email.SendIsBallExpiredNotification(account.Email);
                            IEnumerable<account> potentials =
                                gfltContext.accounts.Where(a => a.IsBall == 0 && a.IsDeleted == 0 && a.AccountID != account.AccountID);
                            int total = potentials.Count();
                            var random = new Random();
                            int r = random.Next(total);
                            account newBallHolder = potentials.Skip(r).FirstOrDefault();
                            // With no other account to take it, the expired ball stays with nobody.
                            if (newBallHolder == null) continue;
                            newBallHolder.IsBall = 1;
                            newBallHolder.RecvBallDate = DateTime.Now;
                            accountRepository.SaveAccount(newBallHolder);
                            // This overload also receives the previous holder's account.
                            email.SendIsBallNotification(account, newBallHolder.Email);
                            /*** Log to EventLog ***/
                            EventLog eLog = new EventLog();
                            string eMessage = "Great3Love2 Auto Pass: From " + account.Username + "(ID: " + account.AccountID + ") To " +
                                              newBallHolder.Username + "(ID: " + newBallHolder.AccountID + ") at " + DateTime.Now.ToShortDateString() +
                                              " " + DateTime.Now.ToShortTimeString();
                            eLog.Source = "GreatFreeLoveTooService";
                            eLog.WriteEntry(eMessage);
                            eLog.Dispose();
                        }
                    }
                }
            } catch (Exception ex) {
                // Any exception ends the pass, so holders after the failing one wait for a later
                // tick.
                EventLog.WriteEntry("GreatFreeLoveTooService", ex.ToString(), EventLogEntryType.Error);
            } finally {
                // Clears the flag so the next tick can start a new pass, also when the pass fails.
                Lock.AcquireWriterLock(Timeout.Infinite);
                isChecking = false;
                Lock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Returns true only when a single ping gets a Success reply.
        /// </summary>
        protected bool isConnectionAvailable() {
            bool isConnected = false;
            var pingSender = new Ping();
            try {
                // One ping with Ping's default timeout; any failure or exception counts as offline
                // and skips the tick.
                PingReply reply = pingSender.Send("google.com");
                if (reply.Status == IPStatus.Success) isConnected = true;
            } catch (Exception) {
                isConnected = false;
            }
            pingSender.Dispose();
            return isConnected;
        }
    }
}
