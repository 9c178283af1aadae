/*
 * Runs as a Windows service that periodically reassigns a ball flag among accounts. A timer fires
 * every configured number of seconds. On each tick the service pings out, and if it is online and
 * no run is active, it starts a worker thread for DoPassFreeTo. That run first tops up the holders
 * to the account count divided by 100, plus one. It then hands each expired holder's ball to a
 * random other eligible account, saving through the repository and sending emails. The static Lock
 * guards the isChecking flag shared by the tick and the worker, so at most one run is active at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Threading;
using System.Configuration;
using System.IO;
using WELNOVEL.GreatFreeLoveTooCore.Core;
using WELNOVEL.GreatFreeLoveTooCore.Core.DataAccess;
using WELNOVEL.GreatFreeLoveTooCore.Core.DataAccess.Impl;
using WELNOVEL.GreatFreeLoveTooCore.Core.Domain;
using StructureMap;
using StructureMap.Configuration.DSL;

namespace WELNOVEL.BelroVexService
{
    public class BelroVexService : ServiceBase
    {
        /// <summary>
        /// Resolved once in the constructor; DoPassFreeTo reads the allowed holding hours from it.
        /// </summary>
        protected IConfiguration _configuration;

        /// <summary>
        /// Elapsed is raised on a thread-pool thread, so ticks can overlap each other and a running
        /// pass; isChecking handles that.
        /// </summary>
        private System.Timers.Timer _timerPassFreeLoveTo = null;
        /// <summary>
        /// True from the tick that starts a run until DoPassFreeTo finishes; it is read and written
        /// only while the writer lock is held.
        /// </summary>
        private bool isChecking = false;

        /// <summary>
        /// Only the writer side is used here, as a mutual-exclusion lock around isChecking.
        /// </summary>
        public static ReaderWriterLock Lock = new ReaderWriterLock();

        public BelroVexService()
        {
            InitializeComponent();

            // Initialize Object Factory
            ObjectFactory.Initialize(x =>
            {
                // The container must be set up before the GetInstance calls here and in
                // DoPassFreeTo; it reads StructureMap.config instead of the default config file.
                x.UseDefaultStructureMapConfigFile = false;
                x.AddConfigurationFromXmlFile("StructureMap.config");
            });

            // Get configuration instance
            _configuration = ObjectFactory.GetInstance<IConfiguration>();

            string exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WELNOVEL.BelroVexService.exe");
            Configuration config = ConfigurationManager.OpenExeConfiguration(exePath);
            // The setting is in seconds and must parse as a 16-bit integer; for example, 60 gives
            // an interval of 60000 ms. The timer is created stopped and only starts in OnStart.
            _timerPassFreeLoveTo = new System.Timers.Timer(Convert.ToInt16(ConfigurationManager.AppSettings.Get("TickPassGreatFreeLoveToTimer_Seconds")) * 1000);
            _timerPassFreeLoveTo.Elapsed += new System.Timers.ElapsedEventHandler(_timerPassFreeLoveTo_Tick);
        }

        #region OnStart and OnStop

        protected override void OnStart(string[] args)
        {
            _timerPassFreeLoveTo.Start();
        }

        protected override void OnStop()
        {
            // Stopping the timer prevents new ticks but does not end a pass thread that is already
            // running.
            _timerPassFreeLoveTo.Stop();
        }

        /// <summary>
        /// Called because InitializeComponent sets CanShutdown.
        /// </summary>
        protected override void OnShutdown()
        {
            base.OnShutdown();
            _timerPassFreeLoveTo.Stop();
        }

        #endregion

        #region Timer Methods

        private void _timerPassFreeLoveTo_Tick(object sender, EventArgs e)
        {
            // if connection available, start a pass run unless one is already going.
            if (isConnectionAvailable())
            {
                // The writer lock is held from the read to the setting of the flag, so two ticks
                // cannot both see false and start two runs.
                Lock.AcquireWriterLock(Timeout.Infinite);

                if (!isChecking)
                {
                    isChecking = true;

                    // Released before the thread starts, so the worker can take the lock again
                    // when it clears the flag.
                    Lock.ReleaseWriterLock();

                    // The run executes on its own below-normal-priority thread so the tick handler
                    // returns at once.
                    Thread thread = new Thread(new ThreadStart(DoPassFreeTo)) { Name = "DoPassFreeTo", Priority = ThreadPriority.BelowNormal };
                    thread.Start();
                }
                else
                    Lock.ReleaseWriterLock();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Any exception skips the rest of the run and is written to the event log; the flag is
        /// cleared afterwards in either case, so a later tick can start a fresh run.
        /// </summary>
        protected void DoPassFreeTo()
        {
            try
            {
                Connection connection = new Connection();

                IAccountRepository _repository = ObjectFactory.GetInstance<IAccountRepository>();

                IEmail _email = ObjectFactory.GetInstance<IEmail>();

                // These are the current holders; accounts made holders in the top-up below are not
                // in this list, so they are not checked for expiry in this run.
                List<account> accounts = _repository.GetAccountsByIsBall();

                // Target holder count: with 250 accounts this is 250 / 100 + 1 = 3.
                long count = (_repository.GetAllAccountsCount() / 100) + 1;

                // if not enough, add more
                if (accounts.Count <= count || count == 0)
                {
                    using (GreatFreeLoveTooDataContext ctx = connection.GetContext())
                    {
                        // With 1 holder and count 3 the loop runs for i = 0 and 1, adding two
                        // accounts, so the total reaches count.
                        for (int i = 0; i < (count - accounts.Count); i++)
                        {
                            IQueryable<account> tempAccounts = ctx.accounts.Where(a => a.IsBall == 0 && a.IsDeleted == 0);
                            int tempCount = tempAccounts.Count();
                            Random random = new Random();
                            // A random offset in [0, tempCount) picks one account; when none are
                            // eligible, Next(0) returns 0, FirstOrDefault gives null, and the loop
                            // ends.
                            int jump = random.Next(tempCount);
                            account newBallHolder = tempAccounts.Skip(jump).FirstOrDefault();
                            if (newBallHolder == null)
                                break;
                            newBallHolder.IsBall = 1;
                            newBallHolder.RecvBallDate = DateTime.Now;

                            _repository.SaveAccount(newBallHolder);

                            // send email
                            _email.SendIsBallNotification(newBallHolder.Email);
                        }
                    }
                }

                foreach (account acc in accounts)
                {
                    // set RecvDate if missing
                    if (acc.RecvBallDate == null)
                    {
                        // A holder with no date starts its holding time now, so with a positive
                        // allowed time it cannot expire in this same iteration.
                        acc.RecvBallDate = DateTime.Now;
                        _repository.SaveAccount(acc);

                        // send email
                        _email.SendIsBallNotification(acc.Email);
                    }

                    // A holder has expired when the ball was received before now minus the allowed
                    // hours: with 24 hours, a date 25 hours ago passes the ball and one 23 hours
                    // ago does not.
                    if (acc.RecvBallDate < DateTime.Now.AddHours(-Convert.ToInt16(_configuration.PassGreatFreeLoveToTimeAllowed_Hours)))
                    {
                        // change to someone else
                        using (GreatFreeLoveTooDataContext ctx = connection.GetContext())
                        {
                            // Candidates are accounts without the ball that are not deleted,
                            // excluding the current holder.
                            IQueryable<account> tempAccounts = ctx.accounts.Where(a => a.IsBall == 0 && a.IsDeleted == 0 && a.AccountID != acc.AccountID);
                            int tempCount = tempAccounts.Count();

                            Random random = new Random();
                            int jump = random.Next(tempCount);
                            account newBallHolder = tempAccounts.Skip(jump).FirstOrDefault();
                            // With no other account to take it, the holder keeps the ball.
                            if (newBallHolder == null)
                                continue;
                            newBallHolder.IsBall = 1;
                            newBallHolder.RecvBallDate = DateTime.Now;

                            _repository.SaveAccount(newBallHolder);

                            // send email
                            _email.SendIsBallNotification(acc, newBallHolder.Email);

                            // The old holder is cleared only after the new one is saved, so a
                            // failure between the two saves leaves two holders rather than none.
                            acc.IsBall = 0;
                            _repository.SaveAccount(acc);

                            // send email
                            _email.SendIsBallExpiredNotification(acc.Email);

                            // Each pass is recorded under the same source name used for error
                            // entries.
                            EventLog eventLog = new EventLog();
                            string eventDetails = "BelroVex Auto Pass: From " + acc.Username + "(ID: " + acc.AccountID + ") To " + newBallHolder.Username + "(ID: " + newBallHolder.AccountID + ") at " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                            eventLog.Source = "BelroVexService";
                            eventLog.WriteEntry(eventDetails);
                            eventLog.Dispose();
                                
                        }
                    }
                        
                }
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry("BelroVexService", ex.ToString(), EventLogEntryType.Error);
            }

            Lock.AcquireWriterLock(Timeout.Infinite);
            isChecking = false;
            Lock.ReleaseWriterLock();
        }
        #endregion

        #region Checking Availability of internet connection

        /// <summary>
        /// Sends one ping with Ping's default timeout; any failure or slower reply counts as
        /// offline, and that tick is skipped.
        /// </summary>
        protected bool isConnectionAvailable()
        {
            bool isOnline = false;
            Ping ping = new Ping();
            try
            {
                PingReply pingResult = ping.Send("google.com");
                if (pingResult.Status == IPStatus.Success)
                    isOnline = true;
            }
            catch (Exception)
            {
                isOnline = false;
            }
            // Reached after both the success path and the exception path, so the Ping is always
            // released.
            ping.Dispose();
            return isOnline;
        }
        #endregion

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// No code in this class assigns components, so only base.Dispose has work to do.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.CanShutdown = true;
            this.ServiceName = "InItForService";
		}
		#endregion
    }
}
