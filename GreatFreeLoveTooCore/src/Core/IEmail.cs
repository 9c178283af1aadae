/*
 * Notifications for getting the ball, either fresh or from a named holder, and for a ball that
 * expired.
 */
using WELNOVEL.GreatFreeLoveTooCore.Core.Domain;

namespace WELNOVEL.GreatFreeLoveTooCore.Core
{
    public interface IEmail
    {
        void SendIsBallNotification(string email);
        void SendIsBallNotification(account from, string email);
        void SendIsBallExpiredNotification(string email);
    }
}
