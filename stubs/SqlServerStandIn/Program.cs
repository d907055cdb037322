// Stand-in for Microsoft SQL Server, which cannot run on these machines: a small server that speaks
// SQL Server's wire protocol (TDS 7.4) on a loopback port, so the project's EF Core contexts connect
// through their real UseSqlServer, and that hands each statement on to SQLite (a file database).
// Usage: SqlServerStandIn <port> <sqlite-file> [script.sql ...]
// The scripts (schema files, then seed data) run when the SQLite file is new. Port 0 takes a free
// port; the port in use is printed on the first line.
using System.Net;
using System.Net.Sockets;
using Microsoft.Data.Sqlite;
using SqlServerStandIn;

var file = args[1];
var connectionString = new SqliteConnectionStringBuilder { DataSource = file, DefaultTimeout = 30 }.ToString();
var isNew = !File.Exists(file);

using (var db = new SqliteConnection(connectionString))
{
    db.Open();
    using var wal = db.CreateCommand();
    wal.CommandText = "PRAGMA journal_mode=WAL";
    wal.ExecuteNonQuery();

    if (isNew)
    {
        foreach (var script in args.Skip(2))
        {
            var noCount = false;
            foreach (var statement in SqlTranslator.Split(File.ReadAllText(script)))
            {
                var sql = SqlTranslator.Translate(statement, ref noCount);
                if (sql == null)
                    continue;

                using var command = db.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }
    }
}

var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}");

while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => new TdsSession(client, connectionString).Run());
}
