/*
 * Builds a connection string from the first line of a per-type .ini file in dir, showing the modal
 * Servidor dialog first when that file is missing; if no file results or its first line is empty,
 * strConexao keeps the base value.
 */
using AcessoDados;
using System.IO;

namespace ConfiguracaoBackup.Util
{
    public class ConexaoDBOPEN : ConexaoDB
    {      
        public ConexaoDBOPEN(TipoDB Tipo, string dir)
        {
            string Retorno = "";
            string arquivo = "";

            // Example: TipoDB.PDV3 with dir "cfg" gives "cfg\DBPdv3.ini"; a dir ending in a
            // backslash doubles the separator.
            switch (Tipo)
            {
                case TipoDB.Local: arquivo = dir + "\\DBLocal.ini"; break;
                case TipoDB.Rede: arquivo = dir + "\\DBRede.ini"; break;
                case TipoDB.SIEM: arquivo = dir + "\\DBSiem.ini"; break;
                case TipoDB.PDV1: arquivo = dir + "\\DBPdv1.ini"; break;
                case TipoDB.PDV2: arquivo = dir + "\\DBPdv2.ini"; break;
                case TipoDB.PDV3: arquivo = dir + "\\DBPdv3.ini"; break;
                case TipoDB.PDV4: arquivo = dir + "\\DBPdv4.ini"; break;
                case TipoDB.PDV5: arquivo = dir + "\\DBPdv5.ini"; break;
                case TipoDB.PDV6: arquivo = dir + "\\DBPdv6.ini"; break;
                case TipoDB.PDV7: arquivo = dir + "\\DBPdv7.ini"; break;
                case TipoDB.PDV8: arquivo = dir + "\\DBPdv8.ini"; break;
                case TipoDB.PDV9: arquivo = dir + "\\DBPdv9.ini"; break;
                case TipoDB.PDV10: arquivo = dir + "\\DBPdv10.ini"; break;
                case TipoDB.mySQL: arquivo = dir + "\\DBMySQL.ini"; break;
                case TipoDB.Firebird: arquivo = dir + "\\DBFirebird.ini"; break;
            }

            if (!File.Exists(arquivo))
            {
                // The dialog gets the target path and type; the file is checked again after it
                // closes.
                var frm = new Servidor(arquivo, Tipo);
                frm.ShowDialog();
                frm.Dispose();
            }

            // A dialog closed without saving leaves no file: strConexao stays as the base class set it.
            if (!File.Exists(arquivo))
                return;

            var objReader = new StreamReader(arquivo);

            try
            {
                // Only the first line is read, and a read error is swallowed, leaving Retorno
                // empty.
                Retorno = objReader.ReadLine();
            }
            catch
            {
            }
            finally
            {
                // Runs in finally so the file handle is released even when reading fails.
                objReader.Close();
                objReader.Dispose();
            }

            // An empty file makes ReadLine return null, which is skipped here too.
            if (!string.IsNullOrEmpty(Retorno))
            {
                this.strConexao = Retorno;
            }
        }
    }
}
