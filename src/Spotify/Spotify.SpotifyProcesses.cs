using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Timers;

namespace Spotify
{
    internal partial class Spotify
    {
        #region Properties
        /// <summary>
        /// Tracks every process with the given name and rebuilds the list whenever one of them is
        /// found to have exited.
        /// </summary>
        public class SpotifyProcesses
        {
            #region Properties
            public string ProcessName { get; set; }
            private List<Process> SpotifyProcessList { get; set; }

            #endregion Properties

            public SpotifyProcesses(string Processname)
            {
                ProcessName = Processname;
                SpotifyProcessList = new List<Process>();
            }

            public void FindProcesses()
            {
                // Old handles are unhooked and disposed before the rescan, so an exit of a process
                // from the previous scan no longer triggers a rescan and no handle is left open.
                for (var x = SpotifyProcessList.Count - 1; x >= 0; x--)
                    if (SpotifyProcessList[x] != null)
                    {
                        SpotifyProcessList[x].Exited -= OnProcessExit;
                        SpotifyProcessList[x].Dispose();
                    }
                SpotifyProcessList.Clear();
                // GetProcessesByName takes the name without ".exe". An empty result leaves the
                // list empty, so SpotifyRunning reports false.
                SpotifyProcessList.AddRange(Process.GetProcessesByName(ProcessName));
                for (var x = SpotifyProcessList.Count - 1; x >= 0; x--)
                    if (SpotifyProcessList[x] != null)
                        SpotifyProcessList[x].Exited += OnProcessExit;
            }

            /// <summary>
            /// Each read can rescan. Any exited process forces a full rescan; otherwise Refresh
            /// drops the cached MainWindowTitle so the next title read is current.
            /// </summary>
            public bool SpotifyRunning
            {
                get
                {
                    if (SpotifyProcessList.Count >= 1)
                    {
                        if (SpotifyProcessList.FindAll(p => p.HasExited).Count >= 1)
                            FindProcesses();
                        else
                            foreach (var process in SpotifyProcessList)
                                process.Refresh();
                    }
                    else
                    {
                        FindProcesses();
                    }

                    return SpotifyProcessList.Count >= 1;
                }
            }

            public string GetSpotifySongTitle
            {
                get
                {
                    // Several processes share the name, but usually only one owns a titled main
                    // window. The first titled one wins, and an empty string means none has a
                    // title.
                    var process = SpotifyProcessList.Find(t => !string.IsNullOrEmpty(t.MainWindowTitle));
                    if (process != null) return process.MainWindowTitle;
                    return string.Empty;
                }
            }

            /// <summary>
            /// Exited is raised only when EnableRaisingEvents is set on a process, which this class
            /// does not do; exits are also picked up by the HasExited check in SpotifyRunning.
            /// </summary>
            private void OnProcessExit(object sender, EventArgs e)
            {
                FindProcesses();
            }

            #region Dispose Interface

            /// <summary>
            /// Can run more than once, because a second call finds the list already cleared.
            /// </summary>
            public void Dispose()
            {
                for (var x = SpotifyProcessList.Count - 1; x >= 0; x--)
                    if (SpotifyProcessList[x] != null)
                    {
                        SpotifyProcessList[x].Exited -= OnProcessExit;
                        SpotifyProcessList[x].Dispose();
                    }
                SpotifyProcessList.Clear();
            }

            /// <summary>
            /// This destructor will run only if the Dispose method 
            /// does not get called.
            /// It gives your base class the opportunity to finalize.
            /// Do not provide destructors in types derived from this class.
            /// </summary>
            ~SpotifyProcesses() // C# destructor invokes Finalize()
            {
                Dispose();
            }

            #endregion Dispose Interface
        }

        #endregion Properties        
        #region Dispose Interface

        public void Dispose()
        {
            AllSpotifyProcesses.Dispose();
        }

        /// <summary>
        /// This destructor will run only if the Dispose method 
        /// does not get called.
        /// It gives your base class the opportunity to finalize.
        /// Do not provide destructors in types derived from this class.
        /// </summary>
        ~Spotify() // C# destructor invokes Finalize()
        {
            Dispose();
        }

        #endregion Dispose Interface
    }
}
