/*
 * Test helper that empties both tables before a test. Parallel test runs are turned off for the
 * whole assembly because every test shares this one database.
 */
using LinqToDB;
using WELNOVEL.GreatFreeLoveTooCore.Core.DataAccess.Impl;
using WELNOVEL.GreatFreeLoveTooCore.Core.Domain;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    internal static class Database
    {
        public static void Clear()
        {
            using (GreatFreeLoveTooDataContext context = new Connection().GetContext())
            {
                context.emailqueues.Delete();
                context.accounts.Delete();
            }
        }
    }
}
