/*
 * Runs EngineLauncher and FileMonitor end to end. Each test gets a fresh temp folder holding
 * run.pfs and builds a launcher whose callbacks record every status and append every streamed log
 * batch. The test then blocks on two events that those callbacks signal. The events, status list
 * and log buffer belong to the instance, so xUnit's new instance per test keeps runs apart, and a
 * test that reuses a launcher must reset them itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

using LANNOLOR.FloodMapping.Data;
using LANNOLOR.FloodMapping.Gui;

namespace LANNOLOR.FloodMapping.Tests
{
    /// <summary>
    /// EngineLauncher and FileMonitor as the plug-in uses them, against the engine stand-in on PATH.
    /// </summary>
    public class EngineLauncherTests
    {
        /// <summary>
        /// Given by file name only, so it is resolved through PATH, both here and in the attach
        /// test.
        /// </summary>
        private const string Engine = "LANNOLOR.FloodMapping.Engine.exe";
        private readonly string setup;
        private readonly string log;
        private readonly List<EngineLauncher.EngineStatusType> statuses = new List<EngineLauncher.EngineStatusType>();
        private readonly StringBuilder logText = new StringBuilder();
        /// <summary>
        /// Set on SimStart; ended is set on any other status, so a run that fails before starting
        /// still releases WaitForEnd.
        /// </summary>
        private readonly ManualResetEvent started = new ManualResetEvent(false);
        private readonly ManualResetEvent ended = new ManualResetEvent(false);

        public EngineLauncherTests()
        {
            // A GUID folder per instance keeps parallel tests from sharing setup or log files.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            setup = Path.Combine(folder, "run.pfs");
            // The launcher is expected to stream run.log beside the setup, which the tests compare
            // against.
            log = Path.ChangeExtension(setup, ".log");
            // The first test expects the engine to echo this key back as "Read: OutputMesh = 3".
            File.WriteAllText(setup, "[FloodMapping]\nOutputMesh = 3\n");
        }

        /// <summary>
        /// onStart runs inside the SimStart callback, before started is set, so a test can act on
        /// the launcher while its engine is live.
        /// </summary>
        private EngineLauncher Launcher(Action<EngineLauncher> onStart = null)
        {
            EngineLauncher launcher = new EngineLauncher(setup, Engine) { UpdateFrequencyMilliSeconds = 50 };
            // Joining each batch with "\n" rebuilds the raw file text, because FileMonitor returns
            // a trailing empty entry when a read ends on a line break (see the last test).
            launcher.EngineRTInfoCB += (type, lines) => logText.Append(string.Join("\n", lines));
            launcher.EngineStatusCB += type =>
            {
                statuses.Add(type);
                if (type == EngineLauncher.EngineStatusType.SimStart)
                {
                    onStart?.Invoke(launcher);
                    started.Set();
                }
                else ended.Set();
            };
            return launcher;
        }

        private void WaitForEnd()
        {
            // The 30-second cap turns a hung run into a failure, and the sequence check demands
            // exactly one SimStart followed by one SimEnd.
            Assert.True(ended.WaitOne(TimeSpan.FromSeconds(30)));
            Assert.Equal(new[] { EngineLauncher.EngineStatusType.SimStart, EngineLauncher.EngineStatusType.SimEnd }, statuses.ToArray());
        }

        [Fact]
        public void ARunStreamsWhatTheEngineLogsBetweenStartAndEnd()
        {
            // The run must replace this stale content, and none of it may reach the callback.
            File.WriteAllText(log, "stale line from an earlier run\n");
            Launcher().Start();
            WaitForEnd();
            Assert.Equal(File.ReadAllText(log), logText.ToString());
            Assert.DoesNotContain("stale", File.ReadAllText(log));
            Assert.Contains("Read: OutputMesh = 3\n", logText.ToString());
            Assert.Contains("Progress: 5 of 5", logText.ToString());
        }

        [Fact]
        public void EndStopsARunEarlySoftlyThroughTheMarkerOrByKilling()
        {
            EngineLauncher launcher = Launcher();
            launcher.Start();
            Assert.True(started.WaitOne(TimeSpan.FromSeconds(30)));
            // End(true) asks for a soft stop, which the engine acknowledges in its log before it
            // reaches the final progress line.
            launcher.End(true);
            WaitForEnd();
            Assert.Contains("Stop requested: the engine stops.", logText.ToString());
            Assert.DoesNotContain("Progress: 5 of 5", logText.ToString());

            // Reusing the launcher requires clearing the shared state so WaitForEnd sees only the
            // second run.
            statuses.Clear();
            logText.Clear();
            started.Reset();
            ended.Reset();
            launcher.Start();
            Assert.True(started.WaitOne(TimeSpan.FromSeconds(30)));
            // End(false) kills the process, so the soft-stop message must not appear.
            launcher.End(false);
            WaitForEnd();
            Assert.DoesNotContain("Stop requested: the engine stops.", logText.ToString());
            Assert.DoesNotContain("Progress: 5 of 5", logText.ToString());
        }

        [Fact]
        public void PriorityIsThatOfTheLiveEngineAndNormalWithoutOne()
        {
            int priority = -1;
            EngineLauncher launcher = Launcher(running =>
            {
                running.PrcPriority = (int)Process_priority.BELOW_NORMAL;
                priority = running.PrcPriority;
            });
            // Outside a run the launcher reports NORMAL; inside onStart, the setter and getter act
            // on the live engine.
            Assert.Equal((int)Process_priority.NORMAL, launcher.PrcPriority);
            launcher.Start();
            WaitForEnd();
            Assert.Equal((int)Process_priority.BELOW_NORMAL, priority);
            Assert.Equal((int)Process_priority.NORMAL, launcher.PrcPriority);
        }

        [Fact]
        public void SuspendingASuspendedEngineKeepsItSuspended()
        {
            bool suspended = false;
            EngineLauncher launcher = Launcher(running =>
            {
                // The flag is set before Suspend, so the call meets an engine already marked
                // suspended and the flag must stay true.
                running.IsEngineSuspend = true;
                running.Suspend();
                suspended = running.IsEngineSuspend;
            });
            launcher.Start();
            WaitForEnd();
            Assert.True(suspended);
        }

        [Fact]
        public void StartingAgainDuringARunKillsItAndRunsAfresh()
        {
            // The first run lingers in its SimStart handler, so the restart stops its monitor there.
            int runs = 0;
            // runs++ == 0 holds only for the first start, and the 2-second sleep keeps that run's
            // callback busy while the second Start is issued.
            EngineLauncher launcher = Launcher(running => { if (runs++ == 0) { started.Set(); Thread.Sleep(2000); } });
            launcher.Start();
            Assert.True(started.WaitOne(TimeSpan.FromSeconds(30)));
            // Clearing statuses drops the first run's SimStart, so WaitForEnd judges only the
            // fresh run.
            statuses.Clear();
            launcher.Start();
            WaitForEnd();
            Assert.Contains("Progress: 5 of 5", logText.ToString());
        }

        [Fact]
        public void AnEngineThatCannotStartIsReportedAndEndsTheRun()
        {
            EngineLauncher launcher = Launcher();
            // With an engine that cannot be found, the run must report SimEnd alone and stream
            // some error text.
            launcher.Engine = "missing.exe";
            launcher.Start();
            Assert.True(ended.WaitOne(TimeSpan.FromSeconds(30)));
            Assert.Equal(new[] { EngineLauncher.EngineStatusType.SimEnd }, statuses.ToArray());
            Assert.NotEqual("", logText.ToString());
        }

        [Fact]
        public void AProcessIdSetBeforeStartAttachesToARunningEngine()
        {
            // The setup path is relative to the working directory, so the engine finds run.pfs in
            // the temp folder.
            ProcessStartInfo info = new ProcessStartInfo(Engine, "\"run.pfs\"") { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(setup) };
            using (Process engine = Process.Start(info))
            {
                EngineLauncher launcher = Launcher();
                // Setting ProcessID before Start makes the launcher watch this process instead of
                // launching its own.
                launcher.ProcessID = engine.Id;
                launcher.Start();
                WaitForEnd();
                Assert.Contains("Progress: 5 of 5", logText.ToString());
                // The monitor thread resets ProcessID after it raises SimEnd.
                Assert.True(SpinWait.SpinUntil(() => launcher.ProcessID == -1, TimeSpan.FromSeconds(30)));
            }
        }

        [Fact]
        public void FileMonitorReturnsOnlyWhatWasAppendedSinceItsLastRead()
        {
            FileMonitor monitor = new FileMonitor(log);
            // Nothing has written the log here yet, and the first read is still expected to be
            // empty.
            Assert.Empty(monitor.ReadFile());
            File.AppendAllText(log, "first\n");
            Assert.Equal(new[] { "first", "" }, monitor.ReadFile());
            File.AppendAllText(log, "second\nthird");
            // A read that ends mid-line has no trailing empty entry, so "third" comes back whole.
            Assert.Equal(new[] { "second", "third" }, monitor.ReadFile());
            Assert.Empty(monitor.ReadFile());
            monitor.CloseFile();
        }
    }
}
