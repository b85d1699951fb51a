using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KassePelrivexGalvonia.Tests
{
    /// <summary>
    /// The program started as the README starts it, in a temporary folder: prog\ holds the exe and
    /// galvonia.ini, kasse\ is the till folder (PATH) with OM\ (PAOM2), SIGN\ and the workstation
    /// folders. The test plays the till (pc-om in, om-pc out, each reply removed) and the handhelds
    /// (device-input lines of the driver stand-in, device output read back).
    /// </summary>
    public sealed class ProgramRun : IDisposable
    {
        public static readonly Encoding Ansi = Encoding.GetEncoding(1252);
        public readonly string Root = Path.Combine(Path.GetTempPath(), "galvonia-" + Guid.NewGuid().ToString("N"));
        public string Prog => Path.Combine(Root, "prog");
        public string Kasse => Path.Combine(Root, "kasse");
        private Process process;
        private readonly StringBuilder console = new StringBuilder();

        public ProgramRun(string iniExtra = "", bool start = true)
        {
            Directory.CreateDirectory(Prog);
            foreach (var dir in new[] { "OM", "SIGN", "WS001", "WS002" })
                Directory.CreateDirectory(Path.Combine(Kasse, dir));
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var file in Directory.GetFiles(bin).Where(f => Path.GetFileName(f).StartsWith("KassePelrivexGalvonia.exe") || f.EndsWith(".dll")))
                File.Copy(file, Path.Combine(Prog, Path.GetFileName(file)));
            File.WriteAllText(Path.Combine(Prog, "galvonia.ini"),
                "[GALVONIA]\r\nWS001=1001\r\nWS002=1002\r\nPATH=..\\kasse\r\nPAOM2=..\\kasse\\OM\r\nCOM=1\r\nBAUD=9600\r\nLOGFUNKTION=1\r\n" + iniExtra, Ansi);
            if (start)
                Start();
        }

        public void Start(string args = "")
        {
            var info = new ProcessStartInfo("mono", "KassePelrivexGalvonia.exe " + args) { WorkingDirectory = Prog, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["LANG"] = "de_DE.UTF-8";
            process = Process.Start(info);
            DataReceivedEventHandler keep = (s, e) => { lock (console) console.AppendLine(e.Data); };
            process.OutputDataReceived += keep;
            process.ErrorDataReceived += keep;
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            Wait(() => File.Exists(LogFile) && File.ReadAllText(LogFile).Contains("frmOM_Load"), "program start");
            Thread.Sleep(300);
        }

        public bool Exited => process.HasExited;
        /// <summary>What the program printed, e.g. an exception no handler caught (Mono prints it and goes on).</summary>
        public string Console { get { lock (console) return console.ToString(); } }
        public string LogFile => Path.Combine(Prog, "Galvonia.log");
        public string Log => File.Exists(LogFile) ? File.ReadAllText(LogFile) : string.Empty;

        /// <summary>Started with handheld 1001 on, its readers as given, and the power-on output read.</summary>
        public static ProgramRun Started(string readers = "")
        {
            var run = new ProgramRun();
            run.PowerOn(1001, readers);
            run.Output();
            return run;
        }

        /// <summary>The next reply with its line ends as "\n"; null when none comes.</summary>
        public string Answer() => Reply()?.Replace("\r", string.Empty);

        /// <summary>Sends device-input lines and waits until the stand-in has taken them.</summary>
        public void Device(params string[] lines)
        {
            string file = Path.Combine(Prog, "oman-in.txt");
            WriteWhole(file, string.Join("\r\n", lines) + "\r\n", Encoding.UTF8);
            Wait(() => !File.Exists(file), "device input taken");
            Thread.Sleep(150);
        }

        /// <summary>Powers on handheld 1001 (workstation 001) with macros and article lists present.</summary>
        public void PowerOn(int serial = 1001, string readers = "")
        {
            Device("MAXPowerOn|" + serial + "|1|1|" + readers);
        }

        /// <summary>Writes an instruction file for a workstation, as the till does.</summary>
        public void Till(string ws, params string[] lines)
        {
            string file = Path.Combine(Kasse, "pc-om" + ws + ".txt");
            WriteWhole(file, string.Join("\r\n", lines) + "\r\n", Ansi);
            Wait(() => !File.Exists(file), "instruction " + lines[0] + " taken");
            Thread.Sleep(150);
        }

        /// <summary>The file appears whole (written aside, then renamed), so it is never read half written.</summary>
        private static void WriteWhole(string file, string text, Encoding encoding)
        {
            Wait(() => !File.Exists(file), "previous " + Path.GetFileName(file) + " taken");
            File.WriteAllText(file + ".tmp", text, encoding);
            File.Move(file + ".tmp", file);
        }

        /// <summary>Reads and removes the next reply to the till; null when none comes.</summary>
        public string Reply(string ws = "001", int millis = 3000)
        {
            string file = Path.Combine(Kasse, "om-pc" + ws + ".txt");
            var watch = Stopwatch.StartNew();
            while (!File.Exists(file) && watch.ElapsedMilliseconds < millis)
                Thread.Sleep(20);
            if (!File.Exists(file))
                return null;
            Thread.Sleep(50);
            string text = File.ReadAllText(file, Ansi).TrimEnd('\r', '\n');
            File.Delete(file);
            return text;
        }

        /// <summary>The driver calls recorded since the last call of this method.</summary>
        public List<string> Output()
        {
            string file = Path.Combine(Prog, "oman-out.txt");
            if (!File.Exists(file))
                return new List<string>();
            var lines = File.ReadAllLines(file).ToList();
            File.Delete(file);
            return lines;
        }

        /// <summary>Runs a shell command (xdotool for the window) and returns what it printed.</summary>
        public static string Sh(string command)
        {
            var info = new ProcessStartInfo("bash", "-c \"" + command.Replace("\"", "\\\"") + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var p = Process.Start(info))
            {
                string text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return text.Trim();
            }
        }

        public static void Wait(Func<bool> condition, string what, int millis = 20000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > millis)
                    throw new TimeoutException("waiting for " + what);
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            if (process != null && !process.HasExited)
            {
                process.Kill();
                process.WaitForExit(5000);
            }
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
