/*
 * Describes one configured path with its type, counters, time list and email copies, and can nest
 * more Diretorio entries in DiretoriosOPEN to form a tree.
 */
using System.Collections.Generic;

namespace ConfiguracaoBackup.Classes
{
    public class Diretorio
    {
        public string Tipo { get; set; }
        public string Caminho { get; set; }
        public string DiaContador { get; set; }
        public string HoraContador { get; set; }
        public List<string> Horarios { get; set; }
        public string CopiasEmail { get; set; }
        public List<Diretorio> DiretoriosOPEN { get; set; }
        public bool EnviarMesAnterior { get; set; }

        /// <summary>
        /// Both lists start empty so callers can add without null checks; strings stay null and the
        /// flag false.
        /// </summary>
        public Diretorio()
        {
            this.Horarios = new List<string>();
            this.DiretoriosOPEN = new List<Diretorio>();
        }
    }
}
