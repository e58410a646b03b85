using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using privavik;
using privavik.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace privavik.Tests
{
    /// <summary>
    /// Each test works in a new temp folder made current, away from privavik.exe and Updater.exe
    /// (the program finds its own file and the updater beside itself), with audio/ in it as the
    /// program ships, fresh settings, a recording xdg-open and calc first on PATH, and the update
    /// server on 127.0.0.1 answering this version.
    /// </summary>
    public abstract class FormTest : IDisposable
    {
        protected static readonly UpdateServer Server = new UpdateServer();
        protected readonly string Dir;
        protected Form1 Form;
        protected readonly List<string> Dialogs = new List<string>();
        DialogResult answer = DialogResult.Cancel;
        System.Windows.Forms.Timer dialogWatch;

        protected FormTest()
        {
            Dir = Path.Combine(Path.GetTempPath(), "privavik-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Dir, "lists"));
            Directory.CreateDirectory(Path.Combine(Dir, "bin"));
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string sound in Directory.GetFiles(Path.Combine(bin, "audio"), "*.wav", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(Dir, sound.Substring(bin.Length).TrimStart('/'));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(sound, copy);
                File.SetLastAccessTimeUtc(copy, NotRead);
            }
            foreach (string tool in new[] { "xdg-open", "calc" })
            {
                string script = Path.Combine(Dir, "bin", tool);
                File.WriteAllText(script, "#!/bin/sh\necho \"" + tool + " $*\" >> \"" + Path.Combine(Dir, "opened.txt") + "\"\n");
                Process.Start("chmod", "+x " + script).WaitForExit();
            }
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Dir, "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
            Environment.CurrentDirectory = Dir;
            Settings.Default.Reset();
            Server.Reset();
            GlobalData.site_url = Server.Url;
            AnswerDialogs(DialogResult.No);
        }

        /// <summary>Creates, shows and returns the main window, as Program.Main does.</summary>
        protected Form1 Start()
        {
            Form = new Form1();
            Form.Show();
            Pump(100);
            return Form;
        }

        /// <summary>Closes the window and starts it again, with the settings read back from disk.</summary>
        protected Form1 Restart()
        {
            Form.Close();
            Form.Dispose();
            Settings.Default.Reload();
            return Start();
        }

        static readonly DateTime NotRead = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Waits until the program has read this shipped sound: SoundPlayer plays only a file that
        /// File.Exists finds, and under Mono it throws on a pool thread for any other name (which
        /// ends the program; the test host swallows it). The fixture set each sound's access time
        /// back, and reading the file moves it on (relatime included).
        /// </summary>
        protected void WaitForSound(string path)
        {
            WaitFor(() => File.GetLastAccessTimeUtc(Path.Combine(Dir, path)) > NotRead, 5);
        }

        protected T Get<T>(string name) where T : Control
        {
            return (T)Form.Controls.Find(name, true).Single();
        }

        protected object Field(string name)
        {
            return typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        protected string[] Games { get { return (string[])Field("games"); } }

        protected static void Raise(Control control, string method, EventArgs args)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args });
        }

        protected void Click(string name)
        {
            Raise(Get<Control>(name), "OnClick", EventArgs.Empty);
            Pump(50);
        }

        protected void MouseUp(string name, MouseButtons button = MouseButtons.Left, int x = 5, int y = 5)
        {
            Raise(Get<Control>(name), "OnMouseUp", new MouseEventArgs(button, 1, x, y, 0));
            Pump(50);
        }

        protected void MouseClick(string name)
        {
            Raise(Get<Control>(name), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Pump(50);
        }

        protected static void Pump(int ms)
        {
            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            } while (watch.ElapsedMilliseconds < ms);
        }

        protected static void WaitFor(Func<bool> condition, int seconds = 30)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>Presses Roll and waits until the reel has stopped; returns the result.</summary>
        protected string Roll(bool ultraStop = true)
        {
            Get<Button>("button1").PerformClick();
            Assert.True((bool)Field("rolling"));
            if (ultraStop)
            {
                // Once the reel has moved all five labels on, Ultra Stop ends the fast phase.
                int steps = (int)Field("stopwheel");
                WaitFor(() => (int)Field("stopwheel") <= steps - 5);
                Get<Button>("button_flat").PerformClick();
            }
            WaitFor(() => !(bool)Field("rolling"));
            Pump(50);
            return Get<Label>("label2").Text;
        }

        /// <summary>Message boxes shown from now on are answered with this and their texts kept in Dialogs.</summary>
        protected void AnswerDialogs(DialogResult result)
        {
            answer = result;
            if (dialogWatch != null)
                return;
            dialogWatch = new System.Windows.Forms.Timer { Interval = 50 };
            dialogWatch.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (open is Form1 || !open.Visible)
                        continue;
                    FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Dialogs.Add(text == null ? open.Text : (string)text.GetValue(open));
                    open.DialogResult = answer;
                    open.Close();
                }
            };
            dialogWatch.Start();
        }

        protected void WriteList(string path, params string[] titles)
        {
            string full = Path.Combine(Dir, path);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllLines(full, titles, Encoding.Default);
        }

        protected string[] ReadList(string path)
        {
            return File.ReadAllLines(Path.Combine(Dir, path), Encoding.Default);
        }

        /// <summary>What the recording xdg-open and calc were handed, a line a start.</summary>
        protected string[] Opened(int count)
        {
            string file = Path.Combine(Dir, "opened.txt");
            WaitFor(() => File.Exists(file) && File.ReadAllLines(file).Length >= count, 10);
            return File.ReadAllLines(file);
        }

        public void Dispose()
        {
            if (dialogWatch != null)
                dialogWatch.Dispose();
            if (Form != null && !Form.IsDisposed)
            {
                Form.Close();
                Form.Dispose();
            }
            Pump(20);
            Environment.CurrentDirectory = Path.GetTempPath();
            try { Directory.Delete(Dir, true); }
            catch (IOException) { }
        }
    }

    /// <summary>
    /// The update server on 127.0.0.1: soft/norrifen_ver answers privavik.exe's file version
    /// unless a test sets another; soft/lists.zip whatever a test puts there; anything else 404.
    /// </summary>
    public class UpdateServer
    {
        readonly HttpListener listener = new HttpListener();
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly string Url;

        public UpdateServer()
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Reset()
        {
            lock (Files)
            {
                Files.Clear();
                string version = FileVersionInfo.GetVersionInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "privavik.exe")).FileVersion;
                Files["/soft/norrifen_ver"] = Encoding.ASCII.GetBytes(version);
            }
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                byte[] body;
                lock (Files)
                    Files.TryGetValue(context.Request.Url.AbsolutePath, out body);
                context.Response.StatusCode = body == null ? 404 : 200;
                if (body != null)
                    context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
