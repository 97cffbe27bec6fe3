/*
 * Runs the whole program through its main form. Each test gets a new temporary output folder, a
 * running copy of sleep named PLAYER, and settings written before the form is created. It then
 * clicks controls found by name and polls the song list's status column while pumping the UI
 * thread. Audio sessions are read through NAudio's core audio API, and finished MP3s are read back
 * with TagLibSharp to check bitrate, album and cover. Dispose kills the player if it still runs,
 * then closes the form.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NAudio.CoreAudioApi;
using SpotifyRecorderNG.Properties;
using Xunit;

namespace SpotifyRecorderNG.Tests
{
    /// <summary>
    /// The program as a user runs it: the form, a player stand-in, the stand-ins for Windows audio
    /// and Lame.exe.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// The same name goes into SpotifyProcessName and onto the copied process, so the form
        /// watches for exactly this process.
        /// </summary>
        private const string PLAYER = "srngplayer";
        /// <summary>
        /// xUnit makes a new instance for each test, so every test writes into its own random
        /// folder under the temp path.
        /// </summary>
        private readonly string OutPutDirectory = Helpers.TempDirectory();
        private readonly MainForm Form;
        /// <summary>
        /// Field initializers run before the constructor body, so the player is already running
        /// when the form is created. It sleeps for 60 seconds, so a test must finish or kill it
        /// within that time.
        /// </summary>
        private readonly Process Player = Helpers.StartPlayer(PLAYER);

        /// <summary>
        /// Settings.Default is shared and persisted, and a test that closes the form saves what it
        /// changed (see the last test). Every setting these tests rely on is therefore reset before
        /// the form is built.
        /// </summary>
        public MainFormTests()
        {
            Settings.Default.SpotifyProcessName = PLAYER;
            Settings.Default.OutPutDirectory = OutPutDirectory;
            Settings.Default.SelectedBitrate = 320;
            Settings.Default.Delete15SecTracks = false;
            Settings.Default.Delete30SecTracks = false;
            Settings.Default.AudioScrobbler = false;
            Settings.Default.MuteAudioSessions = true;
            // The recording test starts the player's session at volume 0.1 and expects it raised
            // to 80 / 100 = 0.8.
            Settings.Default.MinimumVolumeInPercent = 80;
            Form = new MainForm();
            Form.Show();
        }

        public void Dispose()
        {
            // Some tests have already killed the player, and HasExited skips those.
            if (!Player.HasExited) Player.Kill();
            Form.Close();
        }

        /// <summary>
        /// Searches nested controls too. Single throws unless exactly one control has the name, so
        /// a renamed or duplicated control fails the test at once.
        /// </summary>
        private T Find<T>(string Name) where T : Control
        {
            return (T)Form.Controls.Find(Name, true).Single();
        }

        /// <summary>
        /// Returns null instead of throwing while the row does not exist yet, so it can be polled
        /// inside WaitFor before the first song is listed.
        /// </summary>
        private Song.Song SongInRow(int Row)
        {
            ListView lvSongs = Find<ListView>("lvSongs");
            return lvSongs.Items.Count > Row ? (Song.Song)lvSongs.Items[Row].Tag : null;
        }

        private string StatusOfRow(int Row)
        {
            ListView lvSongs = Find<ListView>("lvSongs");
            // Column 3 holds the status text the tests compare against, such as "Recording", "Ok",
            // "Deleted" or "Already converted".
            return lvSongs.Items.Count > Row ? lvSongs.Items[Row].SubItems[3].Text : null;
        }

        /// <summary>
        /// Finds the render session of one process on the default multimedia endpoint. Single
        /// throws if that process has no session or more than one.
        /// </summary>
        private static AudioSessionControl Session(int ProcessID)
        {
            SessionCollection oSessions = new MMDeviceEnumerator().GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia).AudioSessionManager.Sessions;
            return Enumerable.Range(0, oSessions.Count).Select(i => oSessions[i]).Single(s => s.GetProcessID == ProcessID);
        }

        [Fact]
        public void Start_RecordsConvertsAndLists_ThenAnExistingMP3IsNotRecordedAgain()
        {
            Find<Button>("btnStartStop").PerformClick();
            // This wait is not asserted; the status label is checked right after it. The
            // one-second wait below, on a condition that never holds, lets about a second of audio
            // be captured.
            Helpers.WaitFor(() => StatusOfRow(0) == "Recording", 5);
            Assert.Equal("Spotify is running", Find<Label>("lblStatus").Text);
            Helpers.WaitFor(() => false, 1);

            // Killing the player ends the song. The row must then reach "Ok", the WAV must be
            // gone, and the MP3 must be near the 320 kbps set in the constructor.
            Player.Kill();
            Assert.True(Helpers.WaitFor(() => StatusOfRow(0) == "Ok"));
            Song.Song oSong = SongInRow(0);
            Assert.Equal(OutPutDirectory, oSong.WorkingDirectory);
            Assert.False(File.Exists(oSong.WavFilePath));
            using (TagLib.File oMP3 = TagLib.File.Create(oSong.MP3FilePath))
            {
                Assert.InRange(oMP3.Properties.AudioBitrate, 310, 330);
            }
            Assert.Equal("Start", Find<Button>("btnStartStop").Text);
            Assert.Equal("Spotify is not running", Find<Label>("lblStatus").Text);

            // A second player run is expected to show up as row 1 reporting the MP3 already there
            // from the first run.
            using (Process oPlayer = Helpers.StartPlayer(PLAYER))
            {
                Find<Button>("btnStartStop").PerformClick();
                Assert.True(Helpers.WaitFor(() => StatusOfRow(1) == "Already converted"));
                oPlayer.Kill();
            }
        }

        [Fact]
        public void ShortTrack_IsDeleted()
        {
            // Stopping right after "Recording" makes the track far shorter than 15 seconds, so
            // with this box checked both the MP3 and the WAV are expected to be removed.
            Find<CheckBox>("chkDelete15SecTracks").Checked = true;
            Find<Button>("btnStartStop").PerformClick();
            Assert.True(Helpers.WaitFor(() => StatusOfRow(0) == "Recording"));

            Find<Button>("btnStartStop").PerformClick();
            Assert.True(Helpers.WaitFor(() => StatusOfRow(0) == "Deleted"));
            Assert.False(File.Exists(SongInRow(0).MP3FilePath));
            Assert.False(File.Exists(SongInRow(0).WavFilePath));
        }

        [Fact]
        public void Recording_MutesOtherSessionsAndRaisesThePlayer_UntilStop()
        {
            int iOwnProcessID = Process.GetCurrentProcess().Id;
            // Lowering the player first lets the test see the volume raised to
            // MinimumVolumeInPercent; the 3 below is the number of decimal places compared.
            Session(Player.Id).SimpleAudioVolume.Volume = 0.1f;
            Find<Button>("btnStartStop").PerformClick();
            Assert.True(Helpers.WaitFor(() => StatusOfRow(0) == "Recording"));
            Assert.Equal(0.8f, Session(Player.Id).SimpleAudioVolume.Volume, 3);
            Assert.False(Session(Player.Id).SimpleAudioVolume.Mute);
            Assert.True(Session(iOwnProcessID).SimpleAudioVolume.Mute);

            Find<Button>("btnStartStop").PerformClick();
            // Checked with no wait, so the sessions must be unmuted within the click itself.
            Assert.False(Session(iOwnProcessID).SimpleAudioVolume.Mute);

            // With MuteAudioSessions off, the next recording leaves every session as it is.
            Assert.True(Helpers.WaitFor(() => StatusOfRow(0) == "Ok"));
            // Removing the MP3 keeps the next recording from being answered with "Already
            // converted", so row 1 can reach "Recording".
            File.Delete(SongInRow(0).MP3FilePath);
            Find<CheckBox>("chkMuteAudioSessions").Checked = false;
            Find<Button>("btnStartStop").PerformClick();
            Assert.True(Helpers.WaitFor(() => StatusOfRow(1) == "Recording"));
            Assert.False(Session(iOwnProcessID).SimpleAudioVolume.Mute);
            Find<Button>("btnStartStop").PerformClick();
        }

        [Fact]
        public void AlbumLookup_IsListed_AndLameTagsTheMP3WithAlbumAndCover()
        {
            // The listener's constructor points the lookup URL at itself, so it must exist before
            // the form starts a lookup; {cover} in the reply becomes the listener's own cover
            // address.
            using (AudioScrobblerListener oService = new AudioScrobblerListener())
            {
                oService.Reply = "<lfm status=\"ok\"><track><album><title>Hotel</title><image size=\"extralarge\">{cover}</image></album></track></lfm>";
                Find<CheckBox>("chkAudioScrobbler").Checked = true;
                Find<Button>("btnStartStop").PerformClick();
                // Column 2 shows the album; both the cover file and the album text must be present
                // before the player is stopped.
                Assert.True(Helpers.WaitFor(() => SongInRow(0)?.AlbumImagePath != null && Find<ListView>("lvSongs").Items[0].SubItems[2].Text == "Hotel"));

                Player.Kill();
                Assert.True(Helpers.WaitFor(() => StatusOfRow(0) == "Ok"));
                using (TagLib.File oMP3 = TagLib.File.Create(SongInRow(0).MP3FilePath))
                {
                    Assert.Equal("Hotel", oMP3.Tag.Album);
                    // The listener serves these same red PNG bytes for every request that is not a
                    // POST, so the cover embedded by Lame must match them exactly.
                    Assert.Equal(AudioScrobblerListener.Png(Color.Red), oMP3.Tag.Pictures[0].Data.Data);
                }
            }
        }

        [Fact]
        public void Settings_OnTheForm_AreSavedWhenItCloses()
        {
            Find<CheckBox>("chkDelete30SecTracks").Checked = true;
            Find<TextBox>("txtCustomLameParameters").Text = "--abr 200";
            Find<ComboBox>("cmbBitrate").SelectedIndex = 0;
            Form.Close();

            // Reload rereads the stored settings, so the checks see what Close saved rather than
            // the values in memory. Index 0 of the list "128;192;320;" gives 128.
            Settings.Default.Reload();
            Assert.True(Settings.Default.Delete30SecTracks);
            Assert.Equal("--abr 200", Settings.Default.CustomLameParameters);
            Assert.Equal(128, Settings.Default.SelectedBitrate);
            // A setting left at its default keeps it too.
            Assert.Equal("128;192;320;", Settings.Default.LameBitrates);
        }
    }
}
