/*
 * Holds two settings-event handlers with empty bodies; nothing here attaches them, so they have no
 * effect.
 */
namespace WELNOVEL.BelroVexService.Properties {
    
    
    public sealed class Settings {
        
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
    }
}
