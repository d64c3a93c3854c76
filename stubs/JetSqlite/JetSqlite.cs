// Stand-in for the Access (Jet) database engine, which Mono has no OLE DB provider for.
// A DbProviderFactory whose connection opens the SQLite file named by "Data Source" and whose
// commands translate the Access SQL the program sends: SELECT TOP n → LIMIT n,
// #MM/dd/yyyy# → 'yyyy-MM-dd', DateValue(x) → date(x), and UPDATE t SET t.col → SET col.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace JetSqlite
{
    public sealed class JetSqliteFactory : DbProviderFactory
    {
        public static readonly JetSqliteFactory Instance = new JetSqliteFactory();

        public override DbConnection CreateConnection() { return new JetConnection(); }
        public override DbCommand CreateCommand() { return new JetCommand(); }
        public override DbParameter CreateParameter() { return new SqliteParameter(); }
        public override DbDataAdapter CreateDataAdapter() { return new JetDataAdapter(); }

        /// <summary>Rewrites the Access dialect into SQLite's.</summary>
        public static string Traduzir(string sql)
        {
            if (sql == null) return null;
            var update = Regex.Match(sql, @"^\s*UPDATE\s+(\w+)\s", RegexOptions.IgnoreCase);
            if (update.Success)
                sql = Regex.Replace(sql, @"\b" + update.Groups[1].Value + @"\.", "", RegexOptions.IgnoreCase);
            // Only a leading TOP is rewritten, and LIMIT n cuts exactly n rows, whereas Access's
            // TOP n also returns the rows tied with the last one under ORDER BY.
            var top = Regex.Match(sql, @"^\s*SELECT\s+TOP\s+(\d+)\s+", RegexOptions.IgnoreCase);
            if (top.Success)
                sql = "SELECT " + sql.Substring(top.Length).TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[1].Value;
            sql = Regex.Replace(sql, @"#(\d{1,2})/(\d{1,2})/(\d{4})#",
                m => string.Format("'{0}-{1:00}-{2:00}'", m.Groups[3].Value, int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value)));
            // SQLite's date() gives 'yyyy-MM-dd' text, unlike Access's DateValue, which gives a
            // Date value.
            return Regex.Replace(sql, @"\bDateValue\s*\(", "date(", RegexOptions.IgnoreCase);
        }
    }

    public sealed class JetDataAdapter : DbDataAdapter { }

    public sealed class JetConnection : DbConnection
    {
        internal readonly SqliteConnection Sqlite = new SqliteConnection();
        string conexao = "";

        public override string ConnectionString
        {
            get { return conexao; }
            set
            {
                conexao = value ?? "";
                var b = new DbConnectionStringBuilder { ConnectionString = conexao };
                object arquivo;
                // Only Data Source is read; Provider, password and every other key of the Access
                // connection string are dropped.
                b.TryGetValue("Data Source", out arquivo);
                Sqlite.ConnectionString = "Data Source=" + arquivo + ";Version=3;FailIfMissing=True";
            }
        }
        public override string Database { get { return Sqlite.Database; } }
        public override string DataSource { get { return Sqlite.DataSource; } }
        public override string ServerVersion { get { return Sqlite.ServerVersion; } }
        public override ConnectionState State { get { return Sqlite.State; } }
        public override void ChangeDatabase(string databaseName) { Sqlite.ChangeDatabase(databaseName); }
        public override void Open() { Sqlite.Open(); }
        public override void Close() { Sqlite.Close(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel nivel) { return Sqlite.BeginTransaction(nivel); }
        protected override DbCommand CreateDbCommand() { return new JetCommand { Connection = this }; }
        protected override void Dispose(bool disposing) { if (disposing) Sqlite.Dispose(); base.Dispose(disposing); }
    }

    public sealed class JetCommand : DbCommand
    {
        readonly SqliteCommand sqlite = new SqliteCommand();
        JetConnection conexao;

        public override string CommandText
        {
            // Returns the rewritten SQLite text rather than the Access text that was set, unlike a
            // real command.
            get { return sqlite.CommandText; }
            set { sqlite.CommandText = JetSqliteFactory.Traduzir(value); }
        }
        public override int CommandTimeout { get { return sqlite.CommandTimeout; } set { sqlite.CommandTimeout = value; } }
        public override CommandType CommandType { get { return sqlite.CommandType; } set { sqlite.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return sqlite.UpdatedRowSource; } set { sqlite.UpdatedRowSource = value; } }
        protected override DbConnection DbConnection
        {
            get { return conexao; }
            set { conexao = (JetConnection)value; sqlite.Connection = conexao == null ? null : conexao.Sqlite; }
        }
        protected override DbParameterCollection DbParameterCollection { get { return sqlite.Parameters; } }
        protected override DbTransaction DbTransaction
        {
            get { return sqlite.Transaction; }
            set { sqlite.Transaction = (SqliteTransaction)value; }
        }
        public override void Cancel() { sqlite.Cancel(); }
        public override void Prepare() { sqlite.Prepare(); }
        protected override DbParameter CreateDbParameter() { return sqlite.CreateParameter(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior comportamento) { return sqlite.ExecuteReader(comportamento); }
        public override int ExecuteNonQuery() { return sqlite.ExecuteNonQuery(); }
        public override object ExecuteScalar() { return sqlite.ExecuteScalar(); }
        protected override void Dispose(bool disposing) { if (disposing) sqlite.Dispose(); base.Dispose(disposing); }
    }
}
