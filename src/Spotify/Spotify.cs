using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Timers;
using Song;

namespace Spotify
{
    internal partial class Spotify
    {
        #region Properties

        private const double DEFAULT_UPDATE_INTERVAL = 50.00;
        private Timer SpotifyTimer;
        private Process SpotifyProcess;
        private string SpotifyProcessName = "";
        private string LastSongName = "";
        private Regex oRegExRemoveInvalidPath;

        public event EventHandler<NewSongEventArgs> NewSong;

        public event EventHandler SpotifyStarted;

        public event EventHandler SpotifyStopped;

        /// <summary>
        /// Milliseconds, as used by System.Timers.Timer. Setting it while the timer runs restarts
        /// the countdown.
        /// </summary>
        public double UpdateInterval
        {
            get { return SpotifyTimer.Interval; }
            set { SpotifyTimer.Interval = value; }
        }

        public bool SpotifyIsRunning { get; set; }

        public string CurrentlyPlayed { get; set; }

        public string BandName { get; set; }

        public string Song { get; set; }

        public SpotifyProcesses AllSpotifyProcesses { get; set; }

        public class NewSongEventArgs : EventArgs
        {
            public Song.Song Song { get; set; }
            public string Band { get; set; }
            public string Songtitle { get; set; }
            public string FileName { get; set; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// The timer is created stopped; polling begins only in Start. This overload leaves the
        /// process name empty.
        /// </summary>
        public Spotify(double UpdateInterval)
        {
            SpotifyTimer = new Timer { Interval = UpdateInterval };
            init();
        }

        /// <summary>
        /// The process name is passed on to SpotifyProcesses, which looks it up without the ".exe"
        /// suffix.
        /// </summary>
        public Spotify(double UpdateInterval, string SpodifyProcessName)
        {
            SpotifyProcessName = SpodifyProcessName;
            SpotifyTimer = new Timer {Interval = UpdateInterval};
            init();
        }

        #endregion Constructor

        #region Methods

        private void init()
        {
            SpotifyTimer.Elapsed += OnTimerElapsed;
            SpotifyIsRunning = false;
            CurrentlyPlayed = "";
            LastSongName = "";
            BandName = "";
            Song = "";
            //Pattern to check for illegal characters
            oRegExRemoveInvalidPath =
                new Regex("[" +
                          Regex.Escape(new string(Path.GetInvalidFileNameChars()) +
                          new string(Path.GetInvalidPathChars())) +
                          "]");
            AllSpotifyProcesses = new SpotifyProcesses(SpotifyProcessName);
        }


        public void Stop()
        {
            //Stop Spotify timer
            SpotifyTimer.Stop();
            SpotifyIsRunning = false;
            OnSpotifyStop(EventArgs.Empty);
        }

        /// <summary>
        /// SpotifyStarted is not raised here; it fires on the first timer tick that finds the
        /// process.
        /// </summary>
        public void Start()
        {
            
            //Check if Spotify is running
            if (AllSpotifyProcesses.SpotifyRunning)
            {                
                //Start polling Spotify
                SpotifyTimer.Start();
                
            }
            else
            {
                SpotifyIsRunning = false;
                OnSpotifyStop(EventArgs.Empty);
            }
        }
     
        private void UpdateTitleInformation(string CurrentlyPlayed)
        {
            // Only the first '-' splits, so "Moby - A Seafood Song - 2008-11-22" gives "Moby" and
            // "A Seafood Song - 2008-11-22". A title with no '-' gives no BandName and the whole
            // title as Song.
            if (CurrentlyPlayed.Length >= 4)
            {
                //Split Band from Title (Find leftmost - to support song titles with -)
                //This happens with days of the year, e.g. Moby - A Seafood Song - 2008-11-22
                string[] arrInfo = CurrentlyPlayed.Split(new[] { '-' }, 2, StringSplitOptions.RemoveEmptyEntries);
                //Check if arrInfo has 2 elements
                if (arrInfo.Length >= 2)
                {
                    //Get Bandname
                    BandName = arrInfo[0].Trim();
                    // Get Songname
                    Song = arrInfo[1].Trim();
                }
                else
                {
                    BandName = "";
                    Song = CurrentlyPlayed.Trim();
                }
            }
            else
            {
                BandName = "";
                Song = "";
            }
        }
        
        /// <summary>
        /// Method to remove invalid path characters.
        /// </summary>
        /// <param name="InputString">String to remove chars from.</param>
        /// <returns>String without invalid chars.</returns>
        private string RemoveInvalidPathChars(string InputString)
        {
            return oRegExRemoveInvalidPath.Replace(InputString, "");
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so all three events reach
        /// their handlers off the UI thread. A tick that comes while another runs waits for it, so
        /// each new song is seen and reported once.
        /// </summary>
        private void OnTimerElapsed(object sender, EventArgs e)
        {
            //Check if Spotify is running
            lock (SpotifyTimer)
            if (AllSpotifyProcesses.SpotifyRunning)
            {
                //Set SpotifRunning and fire OnSpotifyStart if needed
                if (!SpotifyIsRunning)
                {
                    // Raised only on the transition from not running to running, not on every
                    // tick.
                    OnSpotifyStart(EventArgs.Empty);
                    SpotifyIsRunning = true;
                    Debug.WriteLine("Spotify up");
                }
                
                
                //Get window title
                CurrentlyPlayed = RemoveInvalidPathChars(AllSpotifyProcesses.GetSpotifySongTitle.Length >= 4 ? AllSpotifyProcesses.GetSpotifySongTitle.Trim() : string.Empty);
                //Check if its a valid track string (mostly songs are over 4 chars long
                if (!string.IsNullOrEmpty(CurrentlyPlayed))
                {
                    //Check if it's a new song
                    if (CurrentlyPlayed != LastSongName)
                    {
                        // A title equal to the player name is not treated as a track. Polling
                        // stops and LastSongName is left unchanged.
                        if (CurrentlyPlayed == "Spotify")
                        {
                            Stop();
                        }
                        else
                        {
                            //Save it in a temporary string to identify changes
                            LastSongName = CurrentlyPlayed;
                            Debug.WriteLine("New Song:" + CurrentlyPlayed);
                            //Get songname and bandname from CurrentlyPlayed
                            UpdateTitleInformation(CurrentlyPlayed);
                            // FileName carries the full cleaned title, not the split parts.
                            NewSongEventArgs ev = new NewSongEventArgs();
                            ev.Song = new Song.Song(BandName, Song);
                            ev.Band = BandName;
                            ev.Songtitle = Song;
                            ev.FileName = CurrentlyPlayed;
                            //Fire the event
                            OnNewSong(ev);
                        }
                    }
                    
                }
            }
            else
            {
                //Does Spotify is running and not yet notified?
                if (SpotifyIsRunning)
                {
                    //Yes -> Change properties
                    SpotifyIsRunning = false;
                    // Cleared so that after a restart the first track counts as new.
                    Debug.WriteLine("Spotify down");
                    CurrentlyPlayed = "";
                    LastSongName = "";
                    BandName = "";
                    Song = "";
                }
                // With no process found, polling halts and SpotifyStopped is raised even if it was
                // already raised before. Polling resumes only through Start.
                SpotifyTimer.Stop();
                //Notify that Spotify stopped
                OnSpotifyStop(EventArgs.Empty);
            }
        }

        protected virtual void OnNewSong(NewSongEventArgs e)
        {
            // The handler is copied first so an unsubscribe between the null check and the call
            // cannot leave a null delegate to invoke.
            EventHandler<NewSongEventArgs> handler = NewSong;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnSpotifyStart(EventArgs e)
        {
            SpotifyStarted?.Invoke(this, e);
        }

        protected virtual void OnSpotifyStop(EventArgs e)
        {
            SpotifyStopped?.Invoke(this, e);
        }

        #endregion Methods
    }
}
