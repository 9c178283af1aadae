/*
 * Registers a DBMailService instance as the IEmailService in StructureMap, resolves it, processes
 * emails once, then resets container defaults.
 */
using WELNOVEL.GreatFreeLoveTooCore.Core;
using WELNOVEL.GreatFreeLoveTooCore.Core.Impl;

using StructureMap;

namespace GreatFreeLoveTooMailQueueProcessor
{
    public class Program
    {
        private static void Main(string[] args)
        {
            ObjectFactory.Inject(typeof(IEmailService), new DBMailService());
            IEmailService emailService = ObjectFactory.GetInstance<IEmailService>();
            emailService.ProcessEmails();

            ObjectFactory.ResetDefaults();

            // Waits for a console line after processing, so the program ends only once the user
            // presses Enter.
            System.Console.ReadLine();
        }
    }
}
