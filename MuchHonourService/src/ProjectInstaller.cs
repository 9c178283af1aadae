/*
 * Registers the service with installation tools: it runs under the NetworkService account, starts
 * automatically, and uses the same service name the service sets for itself.
 */
using System.ComponentModel;
using System.ServiceProcess;

namespace WELNOVEL.MuchHonourService
{
    /// <summary>
    /// RunInstaller(true) lets installation tools find and run this installer from the assembly.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer
    {
        private System.ComponentModel.IContainer components;
        private System.ServiceProcess.ServiceProcessInstaller MuchHonourServiceProcessInstaller;
        private System.ServiceProcess.ServiceInstaller MuchHonourServiceInstaller;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.MuchHonourServiceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.MuchHonourServiceInstaller = new System.ServiceProcess.ServiceInstaller();

            // 
            // MuchHonourServiceProcessInstaller
            // 
            this.MuchHonourServiceProcessInstaller.Account = ServiceAccount.NetworkService;
            this.MuchHonourServiceProcessInstaller.Password = null;
            this.MuchHonourServiceProcessInstaller.Username = null;
            // 
            // MuchHonourServiceInstaller
            // 
            this.MuchHonourServiceInstaller.Description = "Great 3 Love 2 Service";
            this.MuchHonourServiceInstaller.DisplayName = "Great 3 Love 2";
            this.MuchHonourServiceInstaller.ServiceName = "MuchHonourService";
            this.MuchHonourServiceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.MuchHonourServiceProcessInstaller,
            this.MuchHonourServiceInstaller});
        }
    }
}
