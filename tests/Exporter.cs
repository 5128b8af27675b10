using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs LabelExporter.exe as its README starts it, with a temp folder of its own for the log.
    /// </summary>
    public sealed class Exporter
    {
        public static readonly string Examples = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "examples"));
        public static readonly string JobsDir = Environment.GetEnvironmentVariable("QUADETIX_JOBS") ?? "/tmp/quadetix-jobs";

        public int ExitCode;
        public string Log;
        public readonly string TempDir = Path.Combine(Path.GetTempPath(), "exporter-" + Guid.NewGuid().ToString("N"));

        public static Exporter Run(params string[] args)
        {
            var run = new Exporter();
            Directory.CreateDirectory(run.TempDir);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LabelExporter.exe");
            // Each argument is wrapped in double quotes, so a path with spaces stays one argument.
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                WorkingDirectory = run.TempDir,
            };
            psi.EnvironmentVariables["TMPDIR"] = run.TempDir;
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
                run.ExitCode = p.ExitCode;
            }
            // Log stays null when the run left no LabelExporter_*.log file; if there are several,
            // the first one listed is read.
            string log = Directory.GetFiles(run.TempDir, "LabelExporter_*.log").FirstOrDefault();
            run.Log = log == null ? null : File.ReadAllText(log, Encoding.UTF8);
            return run;
        }

        /// <summary>
        /// The next job the printer stand-in's listener writes after 'before' was taken.
        /// </summary>
        public static byte[] WaitForJob(string[] before)
        {
            // Polls up to 100 times, 200 ms apart, before giving up with TimeoutException.
            for (int i = 0; i < 100; i++)
            {
                string job = Directory.GetFiles(JobsDir).Except(before).FirstOrDefault();
                if (job != null)
                {
                    long size = -1;
                    // The first pass always sleeps, since size starts at -1; reading waits until
                    // the length holds across a 300 ms pause, so a job still being written is not
                    // read half done.
                    while (size != new FileInfo(job).Length)
                    {
                        size = new FileInfo(job).Length;
                        Thread.Sleep(300);
                    }
                    return File.ReadAllBytes(job);
                }
                Thread.Sleep(200);
            }
            throw new TimeoutException("no job reached the printer stand-in");
        }

        public static string[] Jobs()
        {
            // Creating the folder first keeps GetFiles from throwing before the listener has made
            // it.
            Directory.CreateDirectory(JobsDir);
            return Directory.GetFiles(JobsDir);
        }
    }
}
