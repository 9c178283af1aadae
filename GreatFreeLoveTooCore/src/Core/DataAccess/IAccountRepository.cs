/*
 * Account store the services depend on: current ball holders, a total account count, and saving
 * one account.
 */
using System.Collections.Generic;
using WELNOVEL.GreatFreeLoveTooCore.Core.Domain;

namespace WELNOVEL.GreatFreeLoveTooCore.Core.DataAccess
{
    public interface IAccountRepository
    {
        List<account> GetAccountsByIsBall();
        long GetAllAccountsCount();
        void SaveAccount(account account);
    }
}
