namespace WELNOVEL.GreatFreeLoveTooService {
    partial class ProjectInstaller {
        private System.ServiceProcess.ServiceProcessInstaller GreatFreeLoveTooServiceProcessInstaller;
        private System.ServiceProcess.ServiceInstaller GreatFreeLoveTooServiceInstaller;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.GreatFreeLoveTooServiceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.GreatFreeLoveTooServiceInstaller = new System.ServiceProcess.ServiceInstaller();
            // 
            // GreatFreeLoveTooServiceProcessInstaller
            // 
            this.GreatFreeLoveTooServiceProcessInstaller.Account = System.ServiceProcess.ServiceAccount.NetworkService;
            this.GreatFreeLoveTooServiceProcessInstaller.Password = null;
            this.GreatFreeLoveTooServiceProcessInstaller.Username = null;
            // 
            // GreatFreeLoveTooServiceInstaller
            // 
            this.GreatFreeLoveTooServiceInstaller.Description = "Great 3 Love 2 Service";
            this.GreatFreeLoveTooServiceInstaller.DisplayName = "Great 3 Love 2";
            this.GreatFreeLoveTooServiceInstaller.ServiceName = "GreatFreeLoveTooService";
            this.GreatFreeLoveTooServiceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.GreatFreeLoveTooServiceProcessInstaller,
            this.GreatFreeLoveTooServiceInstaller});

        }

        #endregion
    }
}
