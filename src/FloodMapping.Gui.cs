/*
 * Runs an external engine executable against a setup file, or attaches to an already running
 * process by id, and watches it on a background thread. Start spawns a thread running
 * EngineRunning, which launches the engine in the setup file's folder, then polls the sibling
 * ".log" file through FileMonitor every UpdateFrequencyMilliSeconds and raises EngineRTInfoCB with
 * the new lines until the process exits, between a SimStart and a SimEnd status event. Suspend and
 * Resume freeze and thaw each engine thread they can open through kernel32, and End either kills
 * the process or drops a "._kill_" file beside the setup file. Both events are raised without a
 * null check, so handlers need to be attached before Start.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using LANNOLOR.FloodMapping.Data;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;


namespace LANNOLOR.FloodMapping.Gui
{
    /// <summary>
    /// One instance drives one engine run at a time; the process field and ProcessID are written by
    /// the monitor thread and read by the caller's thread.
    /// </summary>
    public class EngineLauncher
    {
        /// <summary>
        /// Only LogUpdate is raised by this class. The array holds the newly read log lines, or the
        /// message of a failure, and is empty when nothing was added.
        /// </summary>
        public delegate void EngineRTInfoCBDelegate(EngineRTInfoType type, string[] lines);
        /// <summary>
        /// Raised from the monitor thread, so handlers run there and not on the thread that called
        /// Start.
        /// </summary>
        public event EngineRTInfoCBDelegate EngineRTInfoCB;

        public enum EngineRTInfoType
        {
            LogUpdate,
            ProgreUpdate
        }
        
        public delegate void EngineStatusCBDelegate(EngineStatusType type);
        /// <summary>
        /// SimEnd is raised after the final log read, and also after a failure reported through
        /// EngineRTInfoCB.
        /// </summary>
        public event EngineStatusCBDelegate EngineStatusCB;

        public enum EngineStatusType
        {
            SimStart,
            SimEnd
        }

        /// <summary>
        /// Null until the monitor thread assigns it; every public member reads it through null and
        /// HasExited checks.
        /// </summary>
        private Process _EngineProcess;
        private Thread _EngineControlthread;

        public string SetupFilePath { 
            get; 
            set; 
        }
        /// <summary>
        /// Used as the process FileName with UseShellExecute off, so it must name an executable,
        /// not a document.
        /// </summary>
        public string Engine
        {
            get;
            set;
        }
        /// <summary>
        /// -1 makes EngineRunning launch a new engine; any other value makes it attach to that
        /// process id instead of starting one.
        /// </summary>
        public int ProcessID { get; set; }
        /// <summary>
        /// The WaitForExit timeout of the poll loop: an exit is noticed at once, but log lines
        /// arrive at most once per interval.
        /// </summary>
        public int UpdateFrequencyMilliSeconds { get; set; }
        /// <summary>
        /// The value is cast to Process_priority. With no live process, reading gives NORMAL and
        /// setting is ignored, and unknown values are ignored too.
        /// </summary>
        public int PrcPriority {
            get {
                if (IsEngineExit)
                {
                    return (int)Process_priority.NORMAL;
                }
                else {
                    // Starting at IDLE means a PriorityClass that matches no case below reads back
                    // as IDLE.
                    Process_priority priority = Process_priority.IDLE;
                    switch (_EngineProcess.PriorityClass)
                    {
                        case ProcessPriorityClass.Idle:
                            priority = Process_priority.IDLE;
                            break;
                        case ProcessPriorityClass.BelowNormal:
                            priority = Process_priority.BELOW_NORMAL;
                            break;
                        case ProcessPriorityClass.Normal:
                            priority = Process_priority.NORMAL;
                            break;
                        case ProcessPriorityClass.AboveNormal:
                            priority = Process_priority.ABOVE_NORMAL;
                            break;
                        case ProcessPriorityClass.High:
                            priority = Process_priority.HIGH;
                            break;
                        case ProcessPriorityClass.RealTime:
                            priority = Process_priority.REALTIME;
                            break;
                        default:
                            break;
                    }
                    return (int)priority;
                }
            }
            set{
                if (IsEngineExit) return;

                switch ((Process_priority)value)
	            {
                    case Process_priority.REALTIME:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.RealTime;
                        break;
                    case Process_priority.HIGH:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.High;
                        break;
                    case Process_priority.ABOVE_NORMAL:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.AboveNormal;
                        break;
                    case Process_priority.NORMAL:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.Normal;
                        break;
                    case Process_priority.BELOW_NORMAL:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.BelowNormal;
                        break;
                    case Process_priority.IDLE:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.Idle;
                        break;
                    default:
                        break;
	            }
            }
        }

        /// <summary>
        /// Win32 thread access rights; only SUSPEND_RESUME is requested here.
        /// </summary>
        [Flags]
        public enum ThreadAccess : int
        {
            TERMINATE = (0x0001),
            SUSPEND_RESUME = (0x0002),
            GET_CONTEXT = (0x0008),
            SET_CONTEXT = (0x0010),
            SET_INFORMATION = (0x0020),
            QUERY_INFORMATION = (0x0040),
            SET_THREAD_TOKEN = (0x0080),
            IMPERSONATE = (0x0100),
            DIRECT_IMPERSONATION = (0x0200)
        }

        [DllImport("kernel32.dll")]
        static extern IntPtr OpenThread(ThreadAccess dwDesiredAccess, bool bInheritHandle,
           uint dwThreadId);
        [DllImport("kernel32.dll")]
        static extern uint SuspendThread(IntPtr hThread);
        [DllImport("kernel32.dll")]
        static extern int ResumeThread(IntPtr hThread);
        [DllImport("kernel32.dll")]
        static extern bool CloseHandle(IntPtr hObject);

        public bool IsEngineRunning { 
            get
            {
                if (_EngineProcess == null || _EngineProcess.HasExited == true)
                {
                    return  false;
                }
                // The suspend part comes from the flag kept by Suspend and Resume, not from the
                // engine's real thread state.
                return !IsEngineSuspend;
            }
        }
        public bool IsEngineExit
        {
            get { 
                    if (_EngineProcess == null)
                    {
                        return true;
                    }
                    return _EngineProcess.HasExited; 
                }
        }
        public bool IsEngineSuspend { get; set; }

       
        /// <summary>
        /// Joined with single spaces in front of the quoted setup file name; no quoting is added to
        /// each argument.
        /// </summary>
        public List<string> ExtraArguments
        {
            get;
            private set;
        }

        public EngineLauncher(string setupfile, string engine)
        {
            SetupFilePath = setupfile;
            Engine = engine;
            ProcessID = -1;
            UpdateFrequencyMilliSeconds = 1000;
            _EngineProcess = null;
            _EngineControlthread = null;
            IsEngineSuspend = false;

            ExtraArguments = new List<string>();
        }

        public void Start()
        {

            // A missing setup file makes Start return silently, with no event raised.
            if (File.Exists(SetupFilePath) == false) return;

            // Restarting stops the old monitor thread, hard-kills any live engine and releases its
            // handle before a new monitor thread starts.
            if (_EngineProcess != null)
            {
                StopMonitor();
                End(false);
                _EngineProcess.Close();
            }

            _EngineControlthread = new Thread(EngineRunning);
            _EngineControlthread.Start();

        }

        public void StopMonitor()
        {
            if (_EngineControlthread == null)
            {
                return;
            }
           // Thread.Abort injects a ThreadAbortException into the monitor thread; Join then waits
           // until its finally block has closed the log file.
           if (_EngineControlthread.ThreadState != System.Threading.ThreadState.Stopped)
           {
               _EngineControlthread.Abort();
               _EngineControlthread.Join();
            }
        }

        public void End(bool bSoftEnd)
        {
            if (_EngineProcess !=null && !_EngineProcess.HasExited)
            {
                // The soft path only creates the file and returns without waiting; the monitor
                // thread sees the exit whenever the engine stops and deletes "._kill_" afterward.
                if (bSoftEnd)
                {
                    // FileMode.Create truncates a leftover file, and FileShare.Read lets another
                    // reader open it while this handle is open.
                    FileStream fs = new FileStream(Path.ChangeExtension(SetupFilePath, "._kill_"), FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                    fs.Close();
                }
                else
                {
                    _EngineProcess.Kill();
                }
            }

        }


        public void Suspend()
        {
            if (_EngineProcess == null || _EngineProcess.HasExited || IsEngineSuspend)
            {
                // A second call while suspended keeps the flag, so that Resume still runs.
                if (IsEngineExit) IsEngineSuspend = false;
                return;
            }

             // The flag is set before the loop; a failure on any thread clears it while the loop
             // goes on, and threads that cannot be opened are skipped without touching it.
             IsEngineSuspend = true;
             IntPtr pOpenThread;
             foreach (ProcessThread item in _EngineProcess.Threads)
             {
                 pOpenThread = OpenThread(ThreadAccess.SUSPEND_RESUME, false, (uint)item.Id );
                 if (pOpenThread == IntPtr.Zero)
                     continue;
                 if (SuspendThread(pOpenThread) == uint.MaxValue)
                 {
                     IsEngineSuspend = false;
                 }
                 CloseHandle(pOpenThread);
             }
        }

        public void Resume()
        {
            // IsEngineRunning is true exactly when the flag is clear on a live process, so Resume
            // acts only while the flag says suspended.
            if (_EngineProcess == null || _EngineProcess.HasExited || IsEngineRunning)
            {
                return ;
            }

            IsEngineSuspend = false;
            IntPtr pOpenThread;
            foreach (ProcessThread item in _EngineProcess.Threads)
            {
                pOpenThread = OpenThread(ThreadAccess.SUSPEND_RESUME, false, (uint)item.Id);
                if (pOpenThread == IntPtr.Zero)
                    continue;
                // Each call lowers the count by one, matching one earlier SuspendThread on that
                // thread.
                if (ResumeThread(pOpenThread) < 0)
                {
                    IsEngineSuspend = true;
                }
                CloseHandle(pOpenThread);
            }
        }

        void EngineRunning()
        {
          
            // Clearing the field first makes IsEngineExit report true until the new process
            // exists.
            _EngineProcess = null;
            FileMonitor logMonitor = null;
            try
            {

                string path = SetupFilePath;

                // The attach path deletes none of the old files, so the log is read from its start
                // and earlier content arrives in the first update.
                if (this.ProcessID == -1)
                {

                    string arguments = string.Empty;
                    if (ExtraArguments.Count > 0)
                    {
                        foreach(string argument in ExtraArguments)
                        {
                            arguments = arguments + argument + " ";
                        }
                    }
                   
                    ProcessStartInfo EngineStartInfo = new ProcessStartInfo();
                    EngineStartInfo.CreateNoWindow = true;
                    EngineStartInfo.UseShellExecute = false;
                    EngineStartInfo.FileName = Engine;
                    // For "C:\runs\case1.xml" with ExtraArguments ["-q"], Arguments becomes -q
                    // "case1.xml" (two spaces) and the working directory is C:\runs.
                    EngineStartInfo.Arguments = arguments + " \"" + Path.GetFileName(path)+"\"" ;
                    DirectoryInfo parentdir = Directory.GetParent(path);
                    EngineStartInfo.WorkingDirectory = parentdir.FullName;
                    // Removing the old log means the monitor reports only this run's output;
                    // File.Delete does nothing when a file is absent.
                    File.Delete(Path.ChangeExtension(path, ".log"));
                    File.Delete(Path.ChangeExtension(path, "._spi_"));
                    File.Delete(Path.ChangeExtension(path, "._kill_"));
                    _EngineProcess = Process.Start(EngineStartInfo);
                }
                else
                {
                    _EngineProcess = Process.GetProcessById(ProcessID);
                }
                if (_EngineProcess == null) return;
                // The monitor exists before ProcessID takes the engine's id, so a restart that
                // stops this thread at any later point still finds ProcessID reset to -1.
                logMonitor = new FileMonitor(Path.ChangeExtension(path,".log"));
                ProcessID = _EngineProcess.Id;
                EngineStatusCB(EngineStatusType.SimStart);
                string[] lines;
                // The do-while reads once before the first wait, and handlers are called on every
                // tick even when the array is empty.
                do
                {
                    lines = logMonitor.ReadFile();
                    EngineRTInfoCB(EngineRTInfoType.LogUpdate, lines);
                } while (!_EngineProcess.WaitForExit(this.UpdateFrequencyMilliSeconds));
              
                // This last read picks up lines written between the final poll and the exit.
                lines = logMonitor.ReadFile();
                EngineRTInfoCB(EngineRTInfoType.LogUpdate, lines);
                EngineStatusCB(EngineStatusType.SimEnd);
                // Removes the marker that End(true) may have created, so it does not affect the
                // next launch.
                File.Delete(Path.ChangeExtension(path,"._kill_"));
            }
            catch (Exception e)
            {
                // The runtime re-raises ThreadAbortException at the end of this catch, so after
                // StopMonitor the ._spi_ cleanup below does not run. Any other failure, such as an
                // engine that cannot start, is passed on as a log line and ends the run, since an
                // exception left on this thread would end the whole program.
                if (!(e is ThreadAbortException))
                {
                    EngineRTInfoCB(EngineRTInfoType.LogUpdate, new[] { e.Message });
                    EngineStatusCB(EngineStatusType.SimEnd);
                }
            }
            finally
            {
                if (logMonitor != null)
                {
                    // Runs on abort too, releasing the log handle; the stream was opened without
                    // FileShare.Delete, so a later File.Delete of the log could otherwise fail.
                    logMonitor.CloseFile();
                    ProcessID = -1;
                }
            }
            try
            {
                string path = SetupFilePath;
                // Errors here are swallowed so that cleanup of "._spi_" can never raise on the
                // monitor thread.
                File.Delete(Path.ChangeExtension(path, "._spi_"));
            }
            catch { };
            return;
        }
    }

    /// <summary>
    /// Reads a growing text file incrementally: the stream position persists between calls, so each
    /// ReadFile returns only bytes appended since the one before.
    /// </summary>
    public class FileMonitor
    {
        public FileMonitor(string path) {
            InputPath = path;
            // If the log does not exist yet, opening is deferred to the first ReadFile that finds
            // it.
            if (File.Exists(path))
            {
                // FileShare.ReadWrite lets the engine keep writing to the log while this handle is
                // open.
                fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
        }
            
        private string InputPath;
        private FileStream fs;

        public string[] ReadFile()
        {
             string[] lines = new string[0];
            if (fs == null && File.Exists(InputPath))
            {
                fs = new FileStream(InputPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }

            if (fs != null)
            {
                    StringBuilder strb = new StringBuilder();
                    byte[] buffer = new byte[1024];
                    int read;
                    // Reads until Read returns 0, which is the current end of the file at that
                    // moment.
                    while ((read = fs.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        // ASCII decoding turns each byte above 127 into '?'.
                        strb.Append(Encoding.ASCII.GetString(buffer, 0, read));
                    }
                    if (strb.Length > 0)
                    {
                        // Splitting only on '\n' keeps carriage returns: "a\r\nb\n" gives ["a\r",
                        // "b", ""], and a line still being written is split across two updates.
                        lines = strb.ToString().Split('\n');
                    }
            }

            return lines;
       }

        public void CloseFile()
        {
            if (fs != null) fs.Close();
        }
    }

}
