/*
 * Registers the service for installation. The RunInstaller attribute lets installation tools find
 * this class, and InitializeComponent adds a process installer and a service installer to
 * Installers.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace WELNOVEL.BelroVexService
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        /// <summary>
        /// Runs the service process under the NetworkService account, so no username or password is
        /// stored.
        /// </summary>
        private ServiceProcessInstaller BelroVexServiceProcessInstaller;
        /// <summary>
        /// Installs the service under the name BelroVexService with automatic start at boot.
        /// </summary>
        private ServiceInstaller BelroVexServiceInstaller;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.BelroVexServiceProcessInstaller =
                new System.ServiceProcess.ServiceProcessInstaller();
            this.BelroVexServiceInstaller =
                new System.ServiceProcess.ServiceInstaller();
            // 
            // BelroVexServiceProcessInstaller
            // 
            this.BelroVexServiceProcessInstaller.Account =
                System.ServiceProcess.ServiceAccount.NetworkService;
            this.BelroVexServiceProcessInstaller.Password = null;
            this.BelroVexServiceProcessInstaller.Username = null;
            // 
            // BelroVexServiceInstaller
            // 
            this.BelroVexServiceInstaller.Description = "Great 3 Love 2 Service";
            this.BelroVexServiceInstaller.DisplayName = "Great 3 Love 2";
            this.BelroVexServiceInstaller.ServiceName = "BelroVexService";
            this.BelroVexServiceInstaller.StartType =
                System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.BelroVexServiceProcessInstaller,
            this.BelroVexServiceInstaller});
        }

        #endregion
    }
}
