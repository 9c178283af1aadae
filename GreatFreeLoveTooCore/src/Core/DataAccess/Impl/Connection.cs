using WELNOVEL.GreatFreeLoveTooCore.Core.Domain;

namespace WELNOVEL.GreatFreeLoveTooCore.Core.DataAccess.Impl
{
    public class Connection
    {
        /// <summary>
        /// Opens the database named by the running program's .config under this connection string name.
        /// </summary>
        public GreatFreeLoveTooDataContext GetContext()
        {
            return new GreatFreeLoveTooDataContext("GreatFreeLoveTooConnectionString");
        }
    }
}
