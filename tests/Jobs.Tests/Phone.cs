// The README try behind the licence check, typed as a user types it: fresh stand-in servers in this process, a data
// folder with what a granted licence leaves (tests/setup-granted-licence.sh), and the app on the stand-in phone
// (stubs/Host, a process of its own) started offline so that the stored licence is used; then the network comes back
// and a full sync from the side menu fills the local DB.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CALLAREL.Servers;
using Microsoft.AspNetCore.Builder;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;
using Xunit.Sdk;

namespace Jobs.Tests
{
    public sealed class Phone : IDisposable
    {
        public const string ScopeId = "5c000000-0000-4000-8000-000000000001";
        public const string ClientId = "c7000000-0000-4000-8000-000000000001";
        public const string UserId = "max.muster@contoso.example";

        private static readonly string Root = FindRoot();
        private readonly WebApplication _servers;
        private Process _host;
        private readonly StringBuilder _output = new StringBuilder();
        private int _mark;

        private Phone(string[] settings)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _servers = Program.Build(Port);
            _servers.StartAsync().GetAwaiter().GetResult();
            Server = (ServerState)((IApplicationBuilder)_servers).Properties[nameof(ServerState)];

            DataFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "callarel-jobs", Guid.NewGuid().ToString("N"))).FullName;
            var setup = new ProcessStartInfo("bash", Path.Combine(Root, "tests", "setup-granted-licence.sh")) { RedirectStandardOutput = true };
            setup.Environment["CALLAREL_DATA_DIR"] = DataFolder;
            setup.Environment["CALLAREL_PORT"] = Port.ToString();
            using (var script = Process.Start(setup))
            {
                script.StandardOutput.ReadToEnd();
                script.WaitForExit();
            }

            _host = StartHost(settings);
        }

        public int Port { get; }

        public string DataFolder { get; }

        /// <summary>The state of the stand-in servers (their tables, blobs and snapshots).</summary>
        public ServerState Server { get; }

        /// <summary>All that the phone printed so far.</summary>
        public string Output
        {
            get
            {
                lock (_output)
                    return _output.ToString();
            }
        }

        /// <summary>The screen printed last.</summary>
        public string Screen
        {
            get
            {
                var output = Output;
                var start = output.LastIndexOf("\n\n===", StringComparison.Ordinal);
                return start < 0 ? output : output.Substring(start + 2);
            }
        }

        /// <summary>
        /// Starts the phone on its home page behind the licence check; with <paramref name="sync"/> the network comes
        /// back and a full sync has filled the local DB. Settings are NAME=value for the phone's process.
        /// </summary>
        public static Phone Start(bool sync = true, params string[] settings)
        {
            var phone = new Phone(settings);
            try
            {
                // A data folder that has never synced has no employee yet: the app says so once, then shows its home page.
                phone.Sees("Msg_UserNotConfigured", 180);
                phone.Type("tap Btn_OK");
                phone.Sees("(HomePage)");
                if (sync)
                {
                    phone.Type("network on");
                    phone.Sync();
                }
            }
            catch
            {
                phone.Dispose();
                throw;
            }

            return phone;
        }

        /// <summary>
        /// A full sync from the side menu, waited for until it ends with its toast and the toast has gone (a back typed
        /// while it shows would not reach the page); then the side menu is closed.
        /// </summary>
        public Phone Sync()
        {
            Type("menu");
            Type("tap Btn_SynchronizeFull");
            Sees("Dlg_SyncFinished", 180);
            ToastGone();
            if (Screen.Contains("(side menu; 'menu' closes it)"))
                Type("menu");
            return this;
        }

        /// <summary>My tasks (its home-page tile, or another entry that opens the list), then the task of that name.</summary>
        public Phone OpenTask(string name, string myTasks = "Auto_Itm_HomePageItem_MyTasksMenuItem")
        {
            Type("tap " + myTasks);
            Sees(name);
            Type("tap " + name);
            Sees("(MyTaskTabbedPage)");
            return this;
        }

        /// <summary>Waits until the condition holds (what the app does in the background), else fails with what was awaited.</summary>
        public Phone Until(Func<bool> condition, string what = "the condition", int seconds = 60)
        {
            for (var until = DateTime.UtcNow.AddSeconds(seconds); !condition(); Thread.Sleep(200))
            {
                if (DateTime.UtcNow > until)
                    throw new XunitException($"not within {seconds} s: {what}; last screen:\n{Screen}");
            }

            return this;
        }

        /// <summary>Waits until the toast shown has gone; the screen is printed again on each empty line.</summary>
        public Phone ToastGone()
        {
            for (var until = DateTime.UtcNow.AddSeconds(30); Screen.Contains("(ToastPopupView)"); Thread.Sleep(300))
            {
                if (DateTime.UtcNow > until)
                    throw new XunitException($"the toast did not go\n{Screen}");
                Type(string.Empty);
            }

            return this;
        }

        /// <summary>Types a line on the text screen (tap, type, back, menu, network, ...).</summary>
        public Phone Type(string line)
        {
            lock (_output)
                _mark = _output.Length;
            _host.StandardInput.WriteLine(line);
            _host.StandardInput.Flush();
            return this;
        }

        /// <summary>
        /// Waits until what the phone printed since the last typed line shows <paramref name="text"/>; returns the
        /// screen printed last. The test fails with that screen when the text does not come.
        /// </summary>
        public string Sees(string text, int seconds = 60)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                // Once the app has ended, all it printed is read before the text counts as not shown.
                var ended = _host.HasExited;
                if (ended)
                    _host.WaitForExit();
                lock (_output)
                {
                    if (_output.ToString(_mark, _output.Length - _mark).Contains(text, StringComparison.Ordinal))
                        return Screen;
                }

                if (DateTime.UtcNow > until || ended)
                    throw new XunitException($"the phone does not show '{text}' within {seconds} s; last screen:\n{Screen}\n--- since the last typed line:\n{Since()}");
                Thread.Sleep(100);
            }
        }

        /// <summary>What the phone printed since the last typed line.</summary>
        public string Since()
        {
            lock (_output)
                return _output.ToString(_mark, _output.Length - _mark);
        }

        /// <summary>
        /// Waits until the phone has handled the lines typed so far: it answers a line it does not know ("?") at once
        /// with its commands, after it has printed the screen those lines left. <see cref="Since"/> still reads from
        /// the last typed line on.
        /// </summary>
        public Phone Handled()
        {
            const string answer = "(commands: ";
            var answers = Since().Split(answer).Length;
            _host.StandardInput.WriteLine("?");
            _host.StandardInput.Flush();
            return Until(() => Since().Split(answer).Length > answers, "the phone answers a line it does not know");
        }

        /// <summary>
        /// Taps a target that the app holds disabled while it is still busy in the background (a send, a sync): a tap
        /// refused as disabled is typed again until the app takes it.
        /// </summary>
        public Phone TapWhenEnabled(string target, int seconds = 60)
        {
            return Until(() => !Type("tap " + target).Handled().Since().Contains($"('{target}' is disabled)"), $"'{target}' is enabled", seconds);
        }

        /// <summary>Rows of the app's local database; values are bound as $p0, $p1, ...</summary>
        public List<object[]> Db(string sql, params object[] values)
        {
            var path = Path.Combine(DataFolder, "local", ScopeId, ClientId, UserId + ".db");
            using var connection = new SqliteConnection($"Data Source={path};Mode=ReadOnly;Pooling=False");
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            for (var i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("$p" + i, values[i] ?? DBNull.Value);
            var rows = new List<object[]>();
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }

            return rows;
        }

        /// <summary>Copies of the rows of a table of the mobile backend (the seed's scope and client), deleted ones included.</summary>
        public List<JObject> ServerRows(string table)
        {
            lock (Server.Sync)
            {
                var tables = Server.Partitions[ServerState.PartitionKey(ScopeId, ClientId)];
                return tables.TryGetValue(table, out var rows) ? rows.Values.Select(r => (JObject)r.DeepClone()).ToList() : new List<JObject>();
            }
        }

        /// <summary>Adds a central app setting (group Sync, not editable by the user) to the servers' app settings.</summary>
        public Phone ServerAppSetting(string name, string displayName, int order, string value)
        {
            lock (Server.Sync)
                ((JArray)Server.Data["AppSettings"]["AppSettingsItems"]).Add(JObject.FromObject(new
                {
                    Name = name, DisplayName = displayName, Description = "", AppSettingsGroupName = "Sync", Order = order,
                    DefaultValue = value, IsEditByUser = false, Value = value, AppSettingsConfigType = 0, SelectValues = new string[0],
                }));
            return this;
        }

        /// <summary>
        /// What a file of the phone's data folder holds so far, read beside the app that may be writing it; empty while
        /// there is no such file.
        /// </summary>
        public string ReadFile(string name)
        {
            try
            {
                using var reader = new StreamReader(new FileStream(Path.Combine(DataFolder, name), FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete));
                return reader.ReadToEnd();
            }
            catch (IOException)
            {
                return string.Empty;
            }
        }

        /// <summary>Quits the app and waits until it has closed.</summary>
        public Phone Quit()
        {
            try
            {
                if (!_host.HasExited)
                    Type("quit");
            }
            catch (IOException)
            {
                // The app was closing on its own: its input is already shut.
            }

            if (!Ended())
                throw new XunitException($"the app does not close\n{Screen}");
            return this;
        }

        /// <summary>Whether the app has closed (within 20 s).</summary>
        public bool Ended() => _host.WaitForExit(20000);

        /// <summary>
        /// Starts the app once more on the phone's data folder, after it closed (or quits it first), against the same
        /// servers and offline as the try starts it; settings as for <see cref="Start"/>. What it printed before is
        /// not seen again.
        /// </summary>
        public Phone StartAgain(params string[] settings)
        {
            Quit();
            _host.Dispose();
            lock (_output)
                _mark = _output.Length;
            _host = StartHost(settings);
            return this;
        }

        public void Dispose()
        {
            try
            {
                if (!_host.HasExited)
                {
                    Type("quit");
                    if (!_host.WaitForExit(10000))
                        _host.Kill(true);
                }
            }
            catch (Exception e) when (e is InvalidOperationException || e is IOException)
            {
            }

            _host.Dispose();
            _servers.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)_servers).Dispose();
            try
            {
                Directory.Delete(DataFolder, true);
            }
            catch (IOException)
            {
            }
        }

        private Process StartHost(string[] settings)
        {
            var configuration = new DirectoryInfo(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory)).Parent.Name;
            var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(Root, "stubs", "Host", "bin", configuration, "net10.0", "CALLAREL.Host.dll")}\"")
            {
                WorkingDirectory = Root,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["CALLAREL_DATA_DIR"] = DataFolder;
            start.Environment["CALLAREL_SERVER_URL"] = $"http://127.0.0.1:{Port}/";
            start.Environment["CALLAREL_NETWORK"] = "off";
            foreach (var setting in settings)
            {
                var parts = setting.Split('=', 2);
                start.Environment[parts[0]] = parts[1];
            }

            var host = new Process { StartInfo = start };
            host.OutputDataReceived += (sender, e) => Append(e.Data);
            host.ErrorDataReceived += (sender, e) => Append(e.Data);
            host.Start();
            host.BeginOutputReadLine();
            host.BeginErrorReadLine();
            return host;
        }

        private void Append(string line)
        {
            if (line == null)
                return;
            lock (_output)
                _output.Append(line).Append('\n');
        }

        private static string FindRoot()
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(folder.FullName, "CALLAREL.sln")))
                folder = folder.Parent;
            return folder.FullName;
        }
    }
}
