/*
 * StandIn starts a python3 script from stubs/ with a fresh temp path as its first argument, then
 * collects its standard output line by line. It waits for that path to appear before returning. It
 * also gives static helpers that find controls by name and run a command through a form's own
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace WelvoRix.Tests
{
    // Runs a stand-in from stubs/ on a pty of its own, and works a form's controls as a user does
    class StandIn : IDisposable
    {
        /// <summary>
        /// Walks up from the test binary folder to the first folder that contains stubs. If no
        /// folder above has one, GetParent returns null and FullName throws.
        /// </summary>
        public static readonly string Root = findRoot(AppDomain.CurrentDomain.BaseDirectory);
        public readonly string PortPath = Path.Combine(Path.GetTempPath(), "welvorix-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Filled from a thread-pool thread, hence the lock; at the end of the stream a null line
        /// is added too.
        /// </summary>
        public readonly List<string> Output = new List<string>();
        Process process;

        static string findRoot(string dir)
        {
            return Directory.Exists(Path.Combine(dir, "stubs")) ? dir : findRoot(Directory.GetParent(dir).FullName);
        }

        public StandIn(string script, string args = "")
        {
            // The script path is relative and is resolved against Root through WorkingDirectory.
            ProcessStartInfo info = new ProcessStartInfo("python3", "stubs/" + script + " " + PortPath + " " + args);
            info.WorkingDirectory = Root;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            process = Process.Start(info);
            process.OutputDataReceived += (s, e) => { lock (Output) Output.Add(e.Data); };
            process.BeginOutputReadLine();
            // Waits at most 5 s (100 × 50 ms) for the port file, then carries on whether or not it
            // exists.
            for (int i = 0; i < 100 && !File.Exists(PortPath); i++)
                Thread.Sleep(50);
        }

        public void Dispose()
        {
            process.Kill();
            // WaitForExit comes before the delete, so the file is removed only once the process is
            // gone.
            process.WaitForExit();
            File.Delete(PortPath);
        }

        public static T find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too; throws if the name is absent or the control is not a
            // T.
            return (T)form.Controls.Find(name, true)[0];
        }

        // Chooses the command, types its arguments and presses Send: gives back what the output box gained
        public static string send(Form form, string command, string args = "")
        {
            ComboBox commands = find<ComboBox>(form, "commandDropDown");
            // Items are matched on their text up to the first space; an unknown command gives -1,
            // which clears the selection.
            commands.SelectedIndex = commands.Items.Cast<string>().ToList().FindIndex(c => c.Split(' ')[0] == command);
            find<TextBox>(form, "argsTB").Text = args;
            RichTextBox output = find<RichTextBox>(form, "outputRTB");
            int before = output.Text.Length;
            find<Button>(form, "sendBtn").PerformClick();
            // Works only because the output box is only appended to and the click runs to
            // completion before returning.
            return output.Text.Substring(before);
        }
    }
}
