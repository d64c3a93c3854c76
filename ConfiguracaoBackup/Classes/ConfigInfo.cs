/*
 * Wraps a list of Diretorio entries, storing the list given to the constructor without copying it.
 */
using System.Collections.Generic;

namespace ConfiguracaoBackup.Classes
{
    public class ConfigInfo
    {
        public List<Diretorio> Diretorios { get; set; }
        public ConfigInfo(List<Diretorio> diretorios)
        {
            this.Diretorios = diretorios;
        }
    }
}
