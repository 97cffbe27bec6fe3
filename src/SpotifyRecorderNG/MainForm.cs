/*
 * Watches the player, records each song it reports and converts each finished recording to MP3,
 * showing all songs in a list. A click creates the Spotify watcher; its NewSong event leads to
 * RecordSong, which starts a Recorder. When that recording finishes, a Lame conversion starts, and
 * the end of the conversion may delete the WAV and short tracks. The fields oSpotify, oRecorder
 * and MutedAudioSessions hold the state of the current watch. A one-second timer repaints the
 * list, so state changes made on other threads become visible.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NAudio.CoreAudioApi;
using SpotifyRecorderNG.Properties;
using StringLoader;

namespace SpotifyRecorderNG
{
    /// <summary>
    /// Joins the parts: Spotify reports each new song, a Recorder records it into its WAV, and Lame
    /// converts the finished WAV to MP3. Their events arrive on timer, capture and process threads
    /// and are handled on the UI thread.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Non-null only while watching. Stopped and new-song events whose sender is not this
        /// instance are ignored.
        /// </summary>
        private Spotify.Spotify oSpotify;
        /// <summary>
        /// The single current recorder, or null when nothing is being recorded.
        /// </summary>
        private Recorder.Recorder oRecorder;
        /// <summary>
        /// Holds only sessions this form muted itself. Sessions the user had already muted are
        /// skipped, so unmuting leaves them muted.
        /// </summary>
        private readonly List<AudioSessionControl> MutedAudioSessions = new List<AudioSessionControl>();

        public MainForm()
        {
            InitializeComponent();
            cmbBitrate.DisplayMember = "DisplayName";
            // Read first: setting the data source selects the first bitrate, which is then stored.
            int iSelectedBitrate = Settings.Default.SelectedBitrate;
            List<Lame.Lame.Bitrate> lstBitrates = Lame.Lame.Bitrates(Settings.Default.LameBitrates);
            cmbBitrate.DataSource = lstBitrates;
            // If the stored value is not in the list, FindIndex returns -1 and the box is left
            // empty. The setting then keeps the first bitrate, which was written when the data
            // source was set.
            cmbBitrate.SelectedIndex = lstBitrates.FindIndex(b => b.Value == iSelectedBitrate);
        }

        /// <summary>
        /// Posts with BeginInvoke without waiting when called from another thread, and runs at once
        /// on the UI thread. After the form is disposed, the action is dropped.
        /// </summary>
        private void OnUIThread(MethodInvoker Action)
        {
            if (IsDisposed) return;
            if (InvokeRequired) BeginInvoke(Action);
            else Action();
        }

        private void btnStartStop_Click(object sender, EventArgs e)
        {
            // Stop raises SpotifyStopped, and its handler does the cleanup and resets the button.
            if (oSpotify != null)
            {
                oSpotify.Stop();
                return;
            }
            // Handlers are attached before Start, because Start can raise SpotifyStopped at once
            // when no player runs.
            oSpotify = new Spotify.Spotify(Settings.Default.DefaultSpotifyPollIntervall, Settings.Default.SpotifyProcessName);
            oSpotify.NewSong += OnNewSong;
            oSpotify.SpotifyStarted += OnSpotifyStarted;
            oSpotify.SpotifyStopped += OnSpotifyStopped;
            btnStartStop.Text = "Stop";
            oSpotify.Start();
        }

        private void OnSpotifyStarted(object sender, EventArgs e)
        {
            OnUIThread(() => lblStatus.Text = "Spotify is running");
        }

        /// <summary>
        /// Raised by Stop, by Start when no player runs, and by the timer when the player is gone:
        /// watching ends each time and resumes only through Start.
        /// </summary>
        private void OnSpotifyStopped(object sender, EventArgs e)
        {
            OnUIThread(() =>
            {
                if (sender != oSpotify) return;
                oSpotify.Dispose();
                oSpotify = null;
                btnStartStop.Text = "Start";
                lblStatus.Text = "Spotify is not running";
                // Recording is stopped before other sessions are unmuted.
                StopRecording();
                UnmuteAudioSessions();
            });
        }

        private void OnNewSong(object sender, Spotify.Spotify.NewSongEventArgs e)
        {
            OnUIThread(() =>
            {
                if (sender == oSpotify) RecordSong(e.Song);
            });
        }

        private void RecordSong(Song.Song oSong)
        {
            // Disposing the previous recorder raises its finished event, which starts converting
            // the previous song's WAV.
            StopRecording();
            // An empty setting keeps the song's own working directory.
            if (!string.IsNullOrEmpty(Settings.Default.OutPutDirectory)) oSong.WorkingDirectory = Settings.Default.OutPutDirectory;
            Directory.CreateDirectory(oSong.WorkingDirectory);
            // Adds one empty cell per column, so RefreshSongList can write each cell by column
            // index. The Tag holds the song.
            lvSongs.Items.Add(new ListViewItem(new string[lvSongs.Columns.Count]) { Tag = oSong });
            // An existing MP3 is not recorded again, and oRecorder stays null.
            if (File.Exists(oSong.MP3FilePath))
            {
                oSong.CoversationState = (int)Song.Song.CONVERSATION_STATE.FILE_EXISTS;
            }
            else
            {
                oRecorder = new Recorder.Recorder(oSong);
                oRecorder.OnRecordingFinshed += OnRecordingFinished;
                // Volumes and mutes are set before capture begins.
                AdjustAudioSessions();
                oRecorder.StartRecording();
            }
            // The lookup runs even when the MP3 already exists.
            if (Settings.Default.AudioScrobbler) Metadata.Metadata.AudioScrobbler.QueryAudioScrobbler(oSong);
            RefreshSongList();
        }

        /// <summary>
        /// Dispose alone stops the recording and raises OnRecordingFinshed once.
        /// </summary>
        private void StopRecording()
        {
            if (oRecorder == null) return;
            oRecorder.Dispose();
            oRecorder = null;
        }

        private void OnRecordingFinished(object sender, Recorder.Recorder.RecordingFinishedEventArgs e)
        {
            try
            {
                // The program's folder, found through its assembly: the same as the exe's path when
                // it runs on its own, and also right when a test host loads it.
                Lame.Lame oLame = new Lame.Lame(new FileInfo(typeof(MainForm).Assembly.Location),
                    new Lame.Lame.LameOptions(e.Song, Settings.Default.SelectedBitrate) { LameCustomParameters = Settings.Default.CustomLameParameters });
                oLame.OnStateUpdate += (s, ev) => OnUIThread(RefreshSongList);
                oLame.OnRecordingFinshed += OnConvertingFinished;
                // Set before Convert2MP3, so the first refresh already shows the conversion.
                e.Song.CoversationState = (int)Song.Song.CONVERSATION_STATE.CONVERTING_IN_PROGRESS;
                oLame.Convert2MP3();
            }
            catch (FileNotFoundException ex)
            {
                e.Song.CoversationState = (int)Song.Song.CONVERSATION_STATE.CONVERT_ERROR;
                lblStatus.Text = ex.Message;
            }
            RefreshSongList();
        }

        /// <summary>
        /// Runs on a process thread when Lame has ended.
        /// </summary>
        private void OnConvertingFinished(object sender, Lame.Lame.ConvertingFinishedEventArgs e)
        {
            // A nonzero exit code leaves both files in place.
            if (e.Exitcode == 0)
            {
                if (e.DeleteSourceFile) File.Delete(e.Inputfile);
                if (Settings.Default.Delete15SecTracks || Settings.Default.Delete30SecTracks)
                {
                    MP3.MP3.MP3Details oDetails = MP3.MP3.GetMP3Details(e.Outputfile);
                    // The limit is 30 seconds when the 30-second box is checked and 15 otherwise.
                    // For example, a 20-second track is deleted only under the 30-second setting.
                    // Unreadable details keep the file.
                    if (oDetails != null && oDetails.length <= (Settings.Default.Delete30SecTracks ? 30 : 15))
                    {
                        File.Delete(e.Outputfile);
                        e.Song.CoversationState = (int)Song.Song.CONVERSATION_STATE.DELETED;
                    }
                }
            }
            OnUIThread(RefreshSongList);
        }

        /// <summary>
        /// Raises the player's sessions to the minimum volume and, when asked, mutes every other
        /// session until watching stops.
        /// </summary>
        private void AdjustAudioSessions()
        {
            // Matches the player's sessions by the process IDs of every process with the
            // configured name.
            List<uint> lstPlayerProcessIDs = Process.GetProcessesByName(Settings.Default.SpotifyProcessName).Select(p => (uint)p.Id).ToList();
            // For example, a setting of 50 gives 0.5.
            float fMinimumVolume = Settings.Default.MinimumVolumeInPercent / 100f;
            SessionCollection oSessions = new MMDeviceEnumerator().GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia).AudioSessionManager.Sessions;
            for (int i = 0; i < oSessions.Count; i++)
            {
                AudioSessionControl oSession = oSessions[i];
                if (lstPlayerProcessIDs.Contains(oSession.GetProcessID))
                {
                    // The volume is only raised, never lowered: 0.3 becomes 0.5, while 0.8 stays
                    // 0.8.
                    if (oSession.SimpleAudioVolume.Volume < fMinimumVolume) oSession.SimpleAudioVolume.Volume = fMinimumVolume;
                }
                else if (Settings.Default.MuteAudioSessions && !oSession.SimpleAudioVolume.Mute)
                {
                    // Sessions already muted fail the test above, so repeated calls for each new
                    // song add no duplicates.
                    Debug.WriteLine("Muting audio session " + LoadStringFromDLL.LoadStringFromDLLByPath(oSession.DisplayName) + " (process " + oSession.GetProcessID + ")");
                    oSession.SimpleAudioVolume.Mute = true;
                    MutedAudioSessions.Add(oSession);
                }
            }
        }

        private void UnmuteAudioSessions()
        {
            foreach (AudioSessionControl oSession in MutedAudioSessions) oSession.SimpleAudioVolume.Mute = false;
            // Clearing the list lets the next recording start with no mutes recorded.
            MutedAudioSessions.Clear();
        }

        private void RefreshSongList()
        {
            foreach (ListViewItem oItem in lvSongs.Items)
            {
                Song.Song oSong = (Song.Song)oItem.Tag;
                oItem.SubItems[colArtist.Index].Text = oSong.Artist;
                oItem.SubItems[colTitle.Index].Text = oSong.Title;
                oItem.SubItems[colAlbum.Index].Text = oSong.Album;
                oItem.SubItems[colStatus.Index].Text = oSong.CoversationStateMessage;
            }
            // A cover is shown only when exactly one row is selected.
            picCover.Image = lvSongs.SelectedItems.Count == 1 ? ((Song.Song)lvSongs.SelectedItems[0].Tag).AlbumImage : null;
        }

        private void lvSongs_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshSongList();
        }

        private void tmrRefresh_Tick(object sender, EventArgs e)
        {
            RefreshSongList();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            dlgOutPutDirectory.SelectedPath = Settings.Default.OutPutDirectory;
            // Writing the setting updates the bound text box.
            if (dlgOutPutDirectory.ShowDialog(this) == DialogResult.OK) Settings.Default.OutPutDirectory = dlgOutPutDirectory.SelectedPath;
        }

        private void cmbBitrate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The type test skips a null selection, as happens when the index is set to -1.
            if (cmbBitrate.SelectedItem is Lame.Lame.Bitrate oBitrate) Settings.Default.SelectedBitrate = oBitrate.Value;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopping through the watcher ends recording and unmutes sessions in the stopped
            // handler. Settings are saved last, so changes made through the bindings are kept.
            if (oSpotify != null) oSpotify.Stop();
            Settings.Default.Save();
        }
    }
}
