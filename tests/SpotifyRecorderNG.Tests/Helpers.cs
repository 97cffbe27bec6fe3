using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NAudio.Wave;
using Xunit;

// The settings, the audio sessions and the player's process name are shared by the whole program.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SpotifyRecorderNG.Tests
{
    internal static class Helpers
    {
        /// <summary>
        /// Pumps the UI thread until the condition holds; false when the time runs out first.
        /// </summary>
        public static bool WaitFor(Func<bool> Condition, int Seconds = 30)
        {
            Stopwatch oWatch = Stopwatch.StartNew();
            while (!Condition())
            {
                if (oWatch.Elapsed.TotalSeconds > Seconds) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        public static string TempDirectory()
        {
            string sDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(sDirectory);
            return sDirectory;
        }

        /// <summary>
        /// The player stand-in: a copy of sleep that runs under the player's process name.
        /// </summary>
        public static Process StartPlayer(string ProcessName)
        {
            string sPlayer = Path.Combine(TempDirectory(), ProcessName);
            File.Copy("/bin/sleep", sPlayer);
            return Process.Start(sPlayer, "60");
        }

        /// <summary>
        /// Silence in the format that the loopback capture records.
        /// </summary>
        public static void WriteWav(string FilePath, int Seconds)
        {
            using (WaveFileWriter oWriter = new WaveFileWriter(FilePath, WaveFormat.CreateIeeeFloatWaveFormat(44100, 2)))
            {
                oWriter.Write(new byte[oWriter.WaveFormat.AverageBytesPerSecond * Seconds], 0, oWriter.WaveFormat.AverageBytesPerSecond * Seconds);
            }
        }

        /// <summary>
        /// Converts the song's WAV with Lame.exe from the program's folder and waits for the end.
        /// </summary>
        public static Lame.Lame.ConvertingFinishedEventArgs Convert(Song.Song Song)
        {
            Lame.Lame oLame = new Lame.Lame(new FileInfo(typeof(Lame.Lame).Assembly.Location), new Lame.Lame.LameOptions(Song, 128));
            Lame.Lame.ConvertingFinishedEventArgs oFinished = null;
            oLame.OnRecordingFinshed += (s, e) => oFinished = e;
            oLame.Convert2MP3();
            Assert.True(WaitFor(() => oFinished != null));
            return oFinished;
        }
    }
}
