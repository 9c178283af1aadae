using System.ServiceProcess;

namespace WELNOVEL.GreatFreeLoveTooService {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main() {
            // The process hosts a single service.
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] { new GreatFreeLoveTooService() };
            // Blocks until the service control manager stops the service.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
