/*
 * Implements the account store with linq2db. Each method opens its own data context from
 * Connection and disposes it before returning, so no connection or loaded state outlives a call.
 * The services see only the interface, so another store can replace this one.
 */
using System.Collections.Generic;
using System.Linq;
using LinqToDB;
using WELNOVEL.GreatFreeLoveTooCore.Core.Domain;

namespace WELNOVEL.GreatFreeLoveTooCore.Core.DataAccess.Impl
{
    public class AccountRepository : IAccountRepository
    {
        private readonly Connection _connection = new Connection();

        public List<account> GetAccountsByIsBall()
        {
            using (GreatFreeLoveTooDataContext context = _connection.GetContext())
            {
                // ToList runs the query inside the using block. Returning the bare query would
                // enumerate it only after the context had been disposed.
                return context.accounts.Where(a => a.IsBall == 1).ToList();
            }
        }

        public long GetAllAccountsCount()
        {
            using (GreatFreeLoveTooDataContext context = _connection.GetContext())
            {
                return context.accounts.LongCount();
            }
        }

        public void SaveAccount(account account)
        {
            using (GreatFreeLoveTooDataContext context = _connection.GetContext())
            {
                // Update writes the account's columns to the row whose AccountID matches. The
                // returned count of affected rows is discarded.
                context.Update(account);
            }
        }
    }
}
