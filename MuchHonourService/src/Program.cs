using System.ServiceProcess;

namespace WELNOVEL.MuchHonourService
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        private static void Main()
        {
            // Runs this service under the Service Control Manager; Main returns only when the
            // service has stopped.
            var ServicesToRun = new ServiceBase[] { new MuchHonourService() };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
