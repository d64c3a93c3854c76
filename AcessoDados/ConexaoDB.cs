using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using ConfiguracaoBackup.Util;

namespace AcessoDados
{
    /// <summary>
    /// Runs SQL against the database named by strConexao. Each call opens and closes its own
    /// connection, made by the provider that appSettings "ProvedorDB" names.
    /// </summary>
    public class ConexaoDB
    {
        protected string strConexao;

        public ConexaoDB()
        {
            strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" +
                         Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SIEM.mdb");
        }

        /// <summary>
        /// Reads the first line of the type's settings file in the program's folder.
        /// </summary>
        public ConexaoDB(TipoDB Tipo)
        {
            strConexao = new ConexaoDBOPEN(Tipo, AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/')).strConexao;
        }

        // Read once: under Mono the first SOAP call (System.Web.Services) swaps the configuration
        // system for System.Web's, after which appSettings no longer shows App.config.
        static DbProviderFactory fabrica;

        static DbProviderFactory Fabrica
        {
            get { return fabrica ?? (fabrica = DbProviderFactories.GetFactory(ConfigurationManager.AppSettings["ProvedorDB"] ?? "System.Data.OleDb")); }
        }

        DbConnection Abrir()
        {
            DbConnection con = Fabrica.CreateConnection();
            con.ConnectionString = strConexao;
            con.Open();
            return con;
        }

        /// <summary>
        /// The values fill the command's "?" placeholders in order.
        /// </summary>
        static DbCommand Comando(DbConnection con, string sql, object[] valores)
        {
            DbCommand cmd = con.CreateCommand();
            cmd.CommandText = sql;
            foreach (object valor in valores)
            {
                DbParameter p = cmd.CreateParameter();
                p.Value = valor ?? DBNull.Value;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        public DataSet Get_DS(string sql, params object[] valores)
        {
            using (DbConnection con = Abrir())
            using (DbCommand cmd = Comando(con, sql, valores))
            {
                DbDataAdapter da = Fabrica.CreateDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                da.Fill(ds);
                return ds;
            }
        }

        public int Exec_SQL(string sql, params object[] valores)
        {
            using (DbConnection con = Abrir())
            using (DbCommand cmd = Comando(con, sql, valores))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// First column of the first row, or null when there is no row.
        /// </summary>
        object Primeiro(string sql, object[] valores)
        {
            using (DbConnection con = Abrir())
            using (DbCommand cmd = Comando(con, sql, valores))
            {
                return cmd.ExecuteScalar();
            }
        }

        public int Exec_MAX_Int(string sql, params object[] valores)
        {
            object valor = Primeiro(sql, valores);
            return valor == null || valor is DBNull ? 0 : Convert.ToInt32(valor);
        }

        public string Exec_MAX_String(string sql, params object[] valores)
        {
            object valor = Primeiro(sql, valores);
            return valor == null ? null : valor.ToString();
        }

        public double Exec_MAX_Double(string sql, params object[] valores)
        {
            object valor = Primeiro(sql, valores);
            return valor == null || valor is DBNull ? 0 : Convert.ToDouble(valor);
        }
    }
}
