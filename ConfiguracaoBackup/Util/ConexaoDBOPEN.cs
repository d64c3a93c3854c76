using AcessoDados;
using System.IO;

namespace ConfiguracaoBackup.Util
{
    /// <summary>
    /// Opens the database selected by TipoDB, reading the connection string from the first line of
    /// that database's settings file in the given folder.
    /// </summary>
    public class ConexaoDBOPEN : ConexaoDB
    {      
        public ConexaoDBOPEN(TipoDB Tipo, string dir)
        {
            string Retorno = "";
            string DIR = "";

            switch (Tipo)
            {
                case TipoDB.Local: DIR = dir + "\\DBLocal.ini"; break;
                case TipoDB.Rede: DIR = dir + "\\DBRede.ini"; break;
                case TipoDB.SIEM: DIR = dir + "\\DBSiem.ini"; break;
                case TipoDB.PDV1: DIR = dir + "\\DBPdv1.ini"; break;
                case TipoDB.PDV2: DIR = dir + "\\DBPdv2.ini"; break;
                case TipoDB.PDV3: DIR = dir + "\\DBPdv3.ini"; break;
                case TipoDB.PDV4: DIR = dir + "\\DBPdv4.ini"; break;
                case TipoDB.PDV5: DIR = dir + "\\DBPdv5.ini"; break;
                case TipoDB.PDV6: DIR = dir + "\\DBPdv6.ini"; break;
                case TipoDB.PDV7: DIR = dir + "\\DBPdv7.ini"; break;
                case TipoDB.PDV8: DIR = dir + "\\DBPdv8.ini"; break;
                case TipoDB.PDV9: DIR = dir + "\\DBPdv9.ini"; break;
                case TipoDB.PDV10: DIR = dir + "\\DBPdv10.ini"; break;
                case TipoDB.mySQL: DIR = dir + "\\DBMySQL.ini"; break;
                case TipoDB.Firebird: DIR = dir + "\\DBFirebird.ini"; break;
            }

            // A missing settings file opens the server dialog first, which receives the file path
            // and type.
            if (!File.Exists(DIR))
            {
                var frm = new Servidor(DIR, Tipo);
                frm.ShowDialog();
                frm.Dispose();
            }

            // A dialog closed without saving leaves no file: strConexao stays as the base class set it.
            if (!File.Exists(DIR))
                return;

            var objReader = new StreamReader(DIR);

            try
            {
                Retorno = objReader.ReadLine();
            }
            catch
            {
            }
            finally
            {
                objReader.Close();
                objReader.Dispose();
            }

            // An empty or unreadable first line leaves strConexao as the base class set it.
            if (!string.IsNullOrEmpty(Retorno))
            {
                this.strConexao = Retorno;
            }
        }
    }
}
