using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using EC1000ScriptAssistant;
using EC1000ScriptAssistant.Logging;
using ScanMaster.Data.Automation.Database;
using Xunit;

namespace Tests.ScriptAssistant
{
    /// <summary>
    /// Plays the controller's script: sends framed invocations to a listening SessionListener and
    /// reads the framed replies.
    /// </summary>
    public class SessionListenerTests
    {
        static readonly int Port = StartListener();

        static int StartListener()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            new Thread(() => new SessionListener().Listen(port)) { IsBackground = true }.Start();

            // Auto scroll is unchecked in the log window, as a user may: under Mono its scrolling
            // on the window's thread can deadlock with a message box painting on the session's.
            LoggerView view = null;
            while (view == null || !view.IsHandleCreated)
            {
                Thread.Sleep(10);
                try { view = LogManager.LoggerView; }
                catch (NullReferenceException) { }   // before the listener's first log
            }
            view.Invoke(new MethodInvoker(() => ((CheckBox)view.Controls.Find("chkAutoScroll", true)[0]).Checked = false));
            return port;
        }

        static object[] Call(int target, string method, params object[] args)
        {
            using (var client = Connect())
            {
                return Call(client, target, method, args);
            }
        }

        static TcpClient Connect()
        {
            for (int i = 0; ; i++)
            {
                try { return new TcpClient("localhost", Port); }
                catch (SocketException) when (i < 100) { Thread.Sleep(100); }
            }
        }

        static object[] Call(TcpClient client, int target, string method, params object[] args)
        {
            var writer = new BinaryWriter(client.GetStream());
            writer.Write(7);                                 // message id
            writer.Write((int)MessageType.MethodInvocation);
            writer.Write(target);
            WriteString(writer, method);
            writer.Write((byte)args.Length);
            foreach (var arg in args)
            {
                if (arg is int i) { writer.Write((byte)ArgDataType.Int32); writer.Write(i); }
                else if (arg is byte[] b) { writer.Write((byte)ArgDataType.ByteArray); writer.Write(b.Length); writer.Write(b); }
                else { writer.Write((byte)ArgDataType.String); WriteString(writer, (string)arg); }
            }
            writer.Flush();

            var reader = new BinaryReader(client.GetStream());
            reader.ReadInt32();
            Assert.Equal(MessageType.MethodReturn, (MessageType)reader.ReadInt32());
            Assert.Equal(7, reader.ReadInt32());
            var reply = new object[reader.ReadByte()];
            for (int i = 0; i < reply.Length; i++)
            {
                reply[i] = MessageHelper.DeserializeData(reader, (ArgDataType)reader.ReadByte());
            }
            return reply;
        }

        static void WriteString(BinaryWriter writer, string text)
        {
            writer.Write(false);
            writer.Write(Encoding.Unicode.GetByteCount(text));
            writer.Write(Encoding.Unicode.GetBytes(text));
        }

        [Fact]
        public void MessageBoxRequestIsAnsweredWithTheButtonPressed()
        {
            // OK is pressed until the reply comes: a press before the box's modal loop runs is lost,
            // and the list of open forms may change while this thread reads it.
            bool answered = false;
            new Thread(() =>
            {
                while (!answered)
                {
                    Thread.Sleep(100);
                    try
                    {
                        Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Script asks" && f.Visible);
                        box?.Invoke(new MethodInvoker(() => box.AcceptButton.PerformClick()));
                    }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();

            var reply = Call(0, "ShowMessageBox", "Go on?", "Script asks", (int)MessageBoxButtons.OKCancel);
            answered = true;
            Assert.Equal(new object[] { (int)DialogResult.OK }, reply);
        }

        [Fact]
        public void DllReaderLoadsAnAssemblyAndCallsAStaticMethod()
        {
            using (var client = Connect())
            {
                var reader = Call(client, 0, "NewDllReader");
                Assert.Equal(1, reader[0]);
                int id = (int)reader[1];

                Assert.Equal(new object[] { 1 }, Call(client, id, "Load", typeof(Math).Assembly.Location));
                byte[] intInt = { 6, 6 };   // DotNetDataType.Int32 twice
                Assert.Equal(new object[] { 1, 7 }, Call(client, id, "CallStaticMethod", "System.Math", "Max", 6, 2, intInt, 3, 7));

                var failed = Call(client, id, "Load", Path.Combine(Path.GetTempPath(), "no-such.dll"));
                Assert.Equal(2, failed[0]);
                Assert.StartsWith("Exception: ", (string)failed[1]);
            }
        }

        // The designer's database object (024): the connection chosen in its editor makes it an
        // ODBC connection (not a file), whose string and provider the marking's script hands the
        // assistant. The script's writer DatabaseConnectivityHelper reads hidden strings from its
        // start, so the object's values are handed here as it hands them.
        [Fact]
        public void DatabaseObjectMadeInTheEditorIsQueriedThroughItsOdbcConnection()
        {
            var database = new DatabaseConnectionAutomationObject();
            var editor = (A.DatabaseConnectivityEditorVM)FormatterServices.GetUninitializedObject(typeof(A.DatabaseConnectivityEditorVM));
            editor.AutomationBase = database;
            editor.SetConnection("Driver={PostgreSQL Unicode};Server=localhost;Port=5432;Database=scriptassistant;Uid=scriptassistant;Pwd=scriptassistant");

            Assert.Equal(DatabaseType.DatabaseFromOleDBConnection, database.SelectedDatabaseType);
            using (var client = Connect())
            {
                var db = Call(client, 0, "NewDatabase", database.ConnectionString, database.InvariantProviderName);
                Assert.Equal(1, db[0]);

                var query = Call(client, (int)db[1], "ExecuteQuery", "SELECT id, name FROM parts ORDER BY id");
                Assert.Equal(new object[] { 1, true, 2, 2, "id", "name" }, query.Where((v, i) => i != 1).ToArray());
                Assert.Equal(new object[] { 1, 2, "mirror" }, Call(client, (int)query[1], "GetRecord", 1));
            }
        }

        [Fact]
        public void PropertyOfAnUnknownObjectGetsTheFailureReply()
        {
            using (var client = Connect())
            {
                int id = (int)Call(client, 0, "NewDllReader")[1];
                Assert.Equal(new object[] { 2, "Object 99999 does not exist" }, Call(client, id, "GetProperty", 99999, "Length", 6));
            }
        }

        [Fact]
        public void EventArgumentsAreReadBackAsWritten()
        {
            var stream = new MemoryStream();
            var sent = new MethodInvocationMessage { TargetObjectId = 3, MethodName = "changed", Args = new object[] { "text", 2.5m, 4 } };
            sent.Serialize(new BinaryWriter(stream));
            stream.Position = 0;
            var read = new MethodInvocationMessage();
            read.Deserialize(new BinaryReader(stream));
            Assert.Equal(new object[] { "text", 2.5m, 4 }, read.Args);
        }

        [Fact]
        public void UnknownMethodGetsTheFailureReply()
        {
            Assert.Equal(new object[] { 2, "Object 0 has no method Explode" }, Call(0, "Explode"));
        }
    }
}
