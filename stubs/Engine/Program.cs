// Stand-in for the flood mapping engine, LANNOLOR.FloodMapping.Engine.exe, which can't be had here.
// It computes no flood map: it logs each line of the setup it read, then a few progress lines, and
// stops early where the launcher's ._kill_ marker appears. The log is the setup's name with .log.
using System.IO;
using System.Threading;

namespace LANNOLOR.FloodMapping.Engine
{
    public static class Program
    {
        private const int Steps = 5;

        public static int Main(string[] args)
        {
            string setup = args[args.Length - 1];
            string kill = Path.ChangeExtension(setup, "._kill_");
            using (StreamWriter log = new StreamWriter(Path.ChangeExtension(setup, ".log"), true))
            {
                log.AutoFlush = true;
                foreach (string line in File.ReadAllLines(setup))
                {
                    log.WriteLine("Read: " + line);
                }
                for (int step = 1; step <= Steps; step++)
                {
                    if (File.Exists(kill))
                    {
                        log.WriteLine("Stop requested: the engine stops.");
                        return 0;
                    }
                    Thread.Sleep(200);
                    log.WriteLine("Progress: {0} of {1}", step, Steps);
                }
            }
            return 0;
        }
    }
}
