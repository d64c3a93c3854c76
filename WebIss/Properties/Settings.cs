/*
 * Provides the NfseWSService address, which the WebIss proxy's constructor assigns to Url, through
 * one shared, synchronized Settings instance.
 */
namespace WebIss.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Default always returns this single instance.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Application-scoped and read-only. The configuration file's value takes precedence over
        /// the attribute default, and setting the proxy's Url after construction overrides both.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:18090/webiss/NfseWSService")]
        public string WebIss_br_com_webiss_araguainato_NfseWSService {
            get {
                return ((string)(this["WebIss_br_com_webiss_araguainato_NfseWSService"]));
            }
        }
    }
}
