using AcessoDados;
using Mono.Data.Sqlite;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SIEM.Tests
{
    /// <summary>
    /// What the tests run in: a fresh demo database named by the DB*.ini files in the test
    /// assembly's folder, a fresh working folder, the test certificate and the service stand-in.
    /// </summary>
    static class Ambiente
    {
        public const int Porta = 18090;

        public static readonly string Raiz = AcharRaiz();

        static string AcharRaiz()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "SIEM.csproj")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        /// <summary>
        /// Makes a new database from the schema and the sample rows, points every DB*.ini at it
        /// and makes a new current folder; returns that folder.
        /// </summary>
        public static string NovoBanco()
        {
            string pasta = Path.Combine(Path.GetTempPath(), "siem-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            string banco = Path.Combine(pasta, "SIEM.db");
            using (var con = new SqliteConnection("Data Source=" + banco + ";Version=3"))
            {
                con.Open();
                foreach (string arquivo in new[] { "AcessoDados/SIEM.sql", "tests/dados/amostra.sql" })
                    using (var cmd = new SqliteCommand(File.ReadAllText(Path.Combine(Raiz, arquivo)), con))
                        cmd.ExecuteNonQuery();
            }
            string linha = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + banco;
            foreach (string ini in new[] { "DBLocal.ini", "DBMySQL.ini", "DBFirebird.ini" })
                File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ini), linha);
            // ConexaoDB reads its provider once. Read it now, before any test's first SOAP call: under Mono
            // that call swaps the configuration system, and the test runner's domain (unlike SIEM.exe) then no
            // longer sees App.config.
            new ConexaoDB(TipoDB.Local).Get_DS("SELECT 1");
            Environment.CurrentDirectory = pasta;
            return pasta;
        }

        public static X509Certificate2 Certificado()
        {
            string pfx = Path.Combine(Raiz, "run/teste.pfx");
            if (!File.Exists(pfx))
                Process.Start("bash", Path.Combine(Raiz, "stubs/certificado.sh")).WaitForExit();
            return new X509Certificate2(pfx, "teste", X509KeyStorageFlags.Exportable);
        }

        /// <summary>Runs acao with the service address setting nome pointing at a port where nothing listens.</summary>
        public static void SemServico(ApplicationSettingsBase config, string nome, Action acao)
        {
            object endereco = config[nome];
            config[nome] = "http://127.0.0.1:9/";
            try
            {
                acao();
            }
            finally
            {
                config[nome] = endereco;
            }
        }

        /// <summary>The stand-in's output: one line "METHOD /path → status" per request.</summary>
        public static readonly string Log = Path.Combine(Raiz, "run/servicos-testes.log");

        /// <summary>Starts the web-service stand-in unless it already listens.</summary>
        public static void Servicos()
        {
            if (Ouvindo())
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(Log));
            Process.Start("bash", "-c \"exec mono '" + Path.Combine(Raiz, "stubs/Servicos/bin/Servicos.exe") + "' " + Porta + " >> '" + Log + "' 2>&1\"");
            for (int i = 0; i < 50 && !Ouvindo(); i++)
                System.Threading.Thread.Sleep(100);
        }

        static bool Ouvindo()
        {
            try
            {
                using (var c = new TcpClient("127.0.0.1", Porta))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
