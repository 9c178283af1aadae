/*
 * Supplies how many hours an account may hold the ball before it is passed on.
 */
namespace WELNOVEL.GreatFreeLoveTooCore.Core
{
    public interface IConfiguration
    {
        int PassGreatFreeLoveToTimeAllowed_Hours { get; }
    }
}
