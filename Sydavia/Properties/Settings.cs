/*
 * Holds the Sydavia library's application-scoped addresses: two fixed service addresses for single
 * cities, and the format string from which IssWeb builds each city's address.
 */
namespace Sydavia.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// A synchronized wrapper shared by all callers; Default returns this same object every
        /// time.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Read-only like every setting here. The value comes from the configuration file, or from
        /// the attribute's default when the file has none.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:18090/sydavia/InubiaPaulista")]
        public string Sydavia_br_gov_sp_inubiapaulista_nfse_IssWebWS {
            get {
                return ((string)(this["Sydavia_br_gov_sp_inubiapaulista_nfse_IssWebWS"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:18090/sydavia/Ubarana")]
        public string Sydavia_br_gov_sp_ubarana_nfse_IssWebWS {
            get {
                return ((string)(this["Sydavia_br_gov_sp_ubarana_nfse_IssWebWS"]));
            }
        }
        
        /// <summary>The IssWeb address of a city connector; {0} is the connector's class name.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:18090/sydavia/{0}")]
        public string Sydavia_IssWeb_Cidade {
            // string.Format fills {0} with a class name. A configured value with any other
            // unmatched brace makes that call fail with a FormatException.
            get {
                return ((string)(this["Sydavia_IssWeb_Cidade"]));
            }
        }
    }
}
