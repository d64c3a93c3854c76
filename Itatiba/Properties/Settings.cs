/*
 * Holds the Itatiba web-service settings: two service addresses marked as WebServiceUrl, plus a
 * login and a password. All four are application-scoped and so read-only at run time. Values come
 * from the application's configuration and fall back to each DefaultSettingValue.
 * WSEntradaService's constructor reads the first address into its Url.
 */
namespace Itatiba.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// One synchronized instance, shared by every caller through Default.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:18090/itatiba/WSEntrada")]
        public string Itatiba_Itatiba_entrada_nfse_WSEntradaService {
            get {
                // The indexer keys are the property names; a key with no matching setting throws
                // when it is read.
                return ((string)(this["Itatiba_Itatiba_entrada_nfse_WSEntradaService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:18090/itatiba/WSUtil")]
        public string Itatiba_Itatiba_wsUtil_nfse_WSUtilService {
            get {
                // The second service address is read the same way and kept apart from the first,
                // so each service can point elsewhere.
                return ((string)(this["Itatiba_Itatiba_wsUtil_nfse_WSUtilService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("55555555555")]
        public string Itatiba_Login {
            get {
                // Returned exactly as stored in the configuration file; nothing here decodes or
                // checks it.
                return ((string)(this["Itatiba_Login"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SENHA_DO_SERVICO")]
        public string Itatiba_Senha {
            get {
                // The password is likewise returned as configured text, with no transformation.
                return ((string)(this["Itatiba_Senha"]));
            }
        }
    }
}
