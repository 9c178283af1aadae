/*
 * Linq2db connection that exposes the accounts and mail queue tables as queryable properties. The
 * string passed in names a connection entry in the program's configuration.
 */
using LinqToDB;
using LinqToDB.Data;

namespace WELNOVEL.GreatFreeLoveTooCore.Core.Domain
{
    public class GreatFreeLoveTooDataContext : DataConnection
    {
        public GreatFreeLoveTooDataContext(string configurationString) : base(configurationString)
        {
        }

        public ITable<account> accounts
        {
            // Each get returns a table object over this same connection. Queries on it run only
            // when enumerated.
            get { return this.GetTable<account>(); }
        }

        public ITable<emailqueue> emailqueues
        {
            get { return this.GetTable<emailqueue>(); }
        }
    }
}
