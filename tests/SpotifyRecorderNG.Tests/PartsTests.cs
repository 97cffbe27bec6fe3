/*
 * Tests the program's parts one at a time: the startup warning, title splitting, song status texts
 * and file paths, the WAV recorder's lifecycle, the Lame wrapper, reading MP3 details and loading
 * resource strings. The recorder test forces garbage collection to check that finalization does
 * not raise the finished event again. The title test calls a private method by reflection.
 * Conversion runs Lame.exe from the program's folder and waits for its finished event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SpotifyRecorderNG.Properties;
using Xunit;

namespace SpotifyRecorderNG.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void Warning_IsAskedUntilYes_AndYesIsKept()
        {
            // WarningRead persists between runs, so it is cleared first. A No answer must return
            // false, show text starting a "Please note:" line, and save nothing.
            Settings.Default.WarningRead = false;
            string sAsked = null;
            Assert.False(Program.WarningAccepted(s => { sAsked = s; return DialogResult.No; }));
            Assert.Contains("Please note:" + Environment.NewLine, sAsked);
            Assert.False(Settings.Default.WarningRead);

            Assert.True(Program.WarningAccepted(s => DialogResult.Yes));
            // Reload proves Yes was stored. The throwing callback below then proves the warning is
            // not asked again once read.
            Settings.Default.Reload();
            Assert.True(Settings.Default.WarningRead);
            Assert.True(Program.WarningAccepted(s => throw new InvalidOperationException("asked again")));
        }
    }

    public class SpotifyTests
    {
        [Fact]
        public void Start_WithNoSuchProcess_RaisesSpotifyStopped()
        {
            Spotify.Spotify oSpotify = new Spotify.Spotify(20, "no-such-player");
            int iStopped = 0;
            oSpotify.SpotifyStopped += (s, e) => iStopped++;
            // With no process of that name, Start raises SpotifyStopped exactly once before it
            // returns, since the count is checked with no wait.
            oSpotify.Start();
            Assert.Equal(1, iStopped);
            Assert.False(oSpotify.SpotifyIsRunning);
        }

        [Fact]
        public void Title_IsSplitAtTheFirstDash()
        {
            Spotify.Spotify oSpotify = new Spotify.Spotify(20, "no-such-player");
            // The method is private and found by name, so renaming it breaks this test.
            MethodInfo oUpdate = typeof(Spotify.Spotify).GetMethod("UpdateTitleInformation", BindingFlags.NonPublic | BindingFlags.Instance);
            // The title is split at the first dash: "X - Y - Z" gives band "X" and song "Y - Z".
            oUpdate.Invoke(oSpotify, new object[] { "Moby - A Seafood Song - 2008-11-22" });
            Assert.Equal("Moby", oSpotify.BandName);
            Assert.Equal("A Seafood Song - 2008-11-22", oSpotify.Song);

            // With no dash the whole title is the song; a title too short to be one clears it.
            oUpdate.Invoke(oSpotify, new object[] { "Spotify Free" });
            Assert.Equal("", oSpotify.BandName);
            Assert.Equal("Spotify Free", oSpotify.Song);
            // "A-B" counts as too short and clears both band and song.
            oUpdate.Invoke(oSpotify, new object[] { "A-B" });
            Assert.Equal("", oSpotify.BandName);
            Assert.Equal("", oSpotify.Song);
        }
    }

    public class SongTests
    {
        [Fact]
        public void StatusTexts_FollowTheState()
        {
            // The two-argument constructor starts in the recording state. Values between the named
            // states read "Converting n%", 100 reads "Ok" only when Lame returned 0, and otherwise
            // "Error: n".
            Song.Song oSong = new Song.Song("A", "B");
            Assert.Equal("Recording", oSong.CoversationStateMessage);
            oSong.CoversationState = (int)Song.Song.CONVERSATION_STATE.FILE_EXISTS;
            Assert.Equal("Already converted", oSong.CoversationStateMessage);
            oSong.CoversationState = (int)Song.Song.CONVERSATION_STATE.CONVERT_ERROR;
            oSong.LameReturnCode = 1;
            Assert.Equal("Converting error. Lame errorcode: 1", oSong.CoversationStateMessage);
            oSong.CoversationState = 42;
            Assert.Equal("Converting 42%", oSong.CoversationStateMessage);
            oSong.CoversationState = 100;
            oSong.LameReturnCode = 0;
            Assert.Equal("Ok", oSong.CoversationStateMessage);
            oSong.LameReturnCode = 2;
            Assert.Equal("Error: 2", oSong.CoversationStateMessage);
            Assert.Equal("Unknown", new Song.Song("A", "B", null).CoversationStateMessage);
        }

        [Fact]
        public void WorkingDirectory_RebuildsBothPaths()
        {
            // Both paths are "<folder>\<band> - <title>" with .wav or .mp3.
            Song.Song oSong = new Song.Song("A", "B") { WorkingDirectory = "C:\\Rec" };
            Assert.Equal("C:\\Rec\\A - B.wav", oSong.WavFilePath);
            Assert.Equal("C:\\Rec\\A - B.mp3", oSong.MP3FilePath);
        }
    }

    public class RecorderTests
    {
        [Fact]
        public void Dispose_EndsTheWav_AndRaisesOnRecordingFinshedOnce()
        {
            Song.Song oSong = new Song.Song("A", "B", Helpers.TempDirectory());
            int iFinished = 0;
            Recorder.Recorder oRecorder = new Recorder.Recorder(oSong);
            oRecorder.OnRecordingFinshed += (s, e) => iFinished++;
            oRecorder.StartRecording();
            Assert.True(oRecorder.IsRecording);
            Helpers.WaitFor(() => false, 1);
            // Dispose must end the WAV and raise the finished event once. Dropping the reference
            // and running finalizers then checks that finalization does not raise it a second
            // time.
            oRecorder.Dispose();
            oRecorder = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();

            Assert.Equal(1, iFinished);
            Assert.Equal((int)Song.Song.CONVERSATION_STATE.RECORDING_FINSIHED, oSong.CoversationState);
            using (NAudio.Wave.WaveFileReader oWav = new NAudio.Wave.WaveFileReader(oSong.WavFilePath))
            {
                // About one second was recorded, and the capture delivers a buffer every 100 ms,
                // so 0.5 to 2 seconds allows for timing slack.
                Assert.InRange(oWav.TotalTime.TotalSeconds, 0.5, 2);
            }

            // Stopped without Dispose, it is not finished once more when it is collected.
            Thread oThread = new Thread(() =>
            {
                Recorder.Recorder oStopped = new Recorder.Recorder(new Song.Song("A", "C", oSong.WorkingDirectory));
                oStopped.OnRecordingFinshed += (s, e) => iFinished++;
                oStopped.StartRecording();
                oStopped.StopRecording();
            });
            oThread.Start();
            oThread.Join();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Equal(2, iFinished);
        }
    }

    public class LameTests
    {
        [Fact]
        public void Bitrates_KeepTheNumbersInOrder()
        {
            // Non-numbers and empty parts are dropped and the order kept: "320;abc;;128" gives 320
            // and 128.
            List<Lame.Lame.Bitrate> lstBitrates = Lame.Lame.Bitrates("320;abc;;128");
            Assert.Equal(new[] { 320, 128 }, lstBitrates.Select(b => b.Value));
            Assert.Equal("320 kbps", lstBitrates[0].DisplayName);
        }

        [Fact]
        public void MissingInput_IsAConvertError()
        {
            Song.Song oSong = new Song.Song("A", "B", Helpers.TempDirectory());
            // No WAV exists, so the constructor alone sets CONVERT_ERROR, without Convert2MP3 ever
            // being called.
            new Lame.Lame(new FileInfo(typeof(Lame.Lame).Assembly.Location), new Lame.Lame.LameOptions(oSong, 128));
            Assert.Equal((int)Song.Song.CONVERSATION_STATE.CONVERT_ERROR, oSong.CoversationState);
        }

        [Fact]
        public void MissingLameExe_Throws()
        {
            string sDirectory = Helpers.TempDirectory();
            Song.Song oSong = new Song.Song("A", "B", sDirectory);
            // Lame.exe is looked for beside the given file; the new temp folder is empty, so
            // construction throws.
            Assert.Throws<FileNotFoundException>(() => new Lame.Lame(new FileInfo(Path.Combine(sDirectory, "Program.exe")), new Lame.Lame.LameOptions(oSong, 128)));
        }
    }

    public class MP3Tests
    {
        [Fact]
        public void Details_ReadLengthArtistAndTitle()
        {
            // The quotes check that the artist keeps them through Lame's command line into the
            // tags; 2 seconds of silence must read back as length 2.
            Song.Song oSong = new Song.Song("The \"Artist\"", "Title", Helpers.TempDirectory());
            Helpers.WriteWav(oSong.WavFilePath, 2);
            Assert.Equal(0, Helpers.Convert(oSong).Exitcode);

            MP3.MP3.MP3Details oDetails = MP3.MP3.GetMP3Details(oSong.MP3FilePath);
            Assert.Equal(2, oDetails.length);
            Assert.Equal(TimeSpan.FromSeconds(2), oDetails.time);
            Assert.Equal("The \"Artist\"", oDetails.Artist);
            Assert.Equal("Title", oDetails.Title);
            MP3.MP3.MP3Details oNoTags = MP3.MP3.GetMP3Details(oSong.WavFilePath);
            // A WAV with no tags reads as empty artist and title, and a missing file gives null.
            Assert.Equal("", oNoTags.Artist);
            Assert.Equal("", oNoTags.Title);
            Assert.Null(MP3.MP3.GetMP3Details(oSong.WavFilePath + ".missing"));
        }
    }

    public class StringLoaderTests
    {
        [Fact]
        public void LoadStringFromDLLByPath_GivesPlainTextBack_AndEmptyTextForAnythingElse()
        {
            // Plain text comes back unchanged, while an "@" resource reference yields empty text
            // here, whether malformed or pointing to a missing file.
            Assert.Equal("Spotify", StringLoader.LoadStringFromDLL.LoadStringFromDLLByPath("Spotify"));
            Assert.Equal("", StringLoader.LoadStringFromDLL.LoadStringFromDLLByPath("@audiosrv.dll"));
            Assert.Equal("", StringLoader.LoadStringFromDLL.LoadStringFromDLLByPath("@audiosrv.dll,-1,-2"));
            Assert.Equal("", StringLoader.LoadStringFromDLL.LoadStringFromDLLByPath("@/no/such/file.dll,-203"));
        }
    }
}
