/*
 * Injects a DBMailService as StructureMap's IEmailService, resolves it to process emails, then
 * resets the container's defaults.
 */
using StructureMap;
using WELNOVEL.GreatFreeLoveTooCore.Core;
using WELNOVEL.GreatFreeLoveTooCore.Core.Impl;

namespace WelteDex
{
    public class Program
    {
        private static void Main(string[] args)
        {
            ObjectFactory.Inject(typeof(IEmailService), new DBMailService());
            IEmailService EMailer = ObjectFactory.GetInstance<IEmailService>();
            EMailer.ProcessEmails();
            ObjectFactory.ResetDefaults();

            // Blocks until a line is entered, keeping the console open after processing.
            System.Console.ReadLine();
        }
    }
}
