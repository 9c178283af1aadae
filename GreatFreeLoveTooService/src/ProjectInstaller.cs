/*
 * Registers the service to start automatically under NetworkService, using installers set in
 * InitializeComponent.
 */
using System.ComponentModel;
using System.Configuration.Install;

namespace WELNOVEL.GreatFreeLoveTooService {
    [RunInstaller(true)]
    public partial class ProjectInstaller : System.Configuration.Install.Installer {
        public ProjectInstaller() {
            InitializeComponent();
        }
    }
}
