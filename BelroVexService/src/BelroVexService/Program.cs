using System.ServiceProcess;

namespace WELNOVEL.BelroVexService
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // Every service hosted in this process must be listed here before the call to Run.
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
			{ 
				new BelroVexService() 
			};
            // Blocks until all listed services have stopped, handing control to the service
            // control manager.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
