/*
 * Registers a DBMailService as the container's IEmailService, resolves it, calls ProcessEmails
 * once, resets the container's defaults, then waits for Enter before exiting.
 */
using System;
using StructureMap;
using WELNOVEL.GreatFreeLoveTooCore.Core.Impl;
using WELNOVEL.GreatFreeLoveTooCore.Core;

namespace MuchHonourMailQueueProcessor
{
    public class Program
    {
        private static void Main(string[] args)
        {
            // Must run before GetInstance so the resolved service is this DBMailService instance.
            ObjectFactory.Inject(typeof(IEmailService), new DBMailService());
            IEmailService emailService = ObjectFactory.GetInstance<IEmailService>();
            emailService.ProcessEmails();
            ObjectFactory.ResetDefaults();

            Console.ReadLine();
        }
    }
}
