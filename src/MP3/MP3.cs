/*
 * Reads the duration, artist and title of an audio file through the Windows Shell property system.
 * Properties that are absent come back as length 0 and empty strings. A path that does not exist
 * yields null instead of an exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Shell;
using Microsoft.WindowsAPICodePack.Shell.PropertySystem;

namespace MP3
{
    class MP3
    {
        public class MP3Details
        {
            private int _length;
            private TimeSpan _time;
            private string _Artist;
            private string _Title;

            public int length { get => _length; set => _length = value; }
            public TimeSpan time { get => _time; set => _time = value; }
            public string Artist { get => _Artist; set => _Artist = value; }
            public string Title { get => _Title; set => _Title = value; }
        }

        public static MP3Details GetMP3Details(string FilePath)
        {
            if (File.Exists(FilePath))
            {
                MP3Details oMP3Details = new MP3Details();
                // Stays 0, and time stays TimeSpan.Zero, when the shell reports no duration or its
                // value does not parse.
                oMP3Details.length = 0;
                ShellFile oMP3 = ShellFile.FromFilePath(FilePath);

                UInt64 iDuration;
                if (oMP3.Properties.System.Media.Duration.Value != null)
                {
                    iDuration = 0;
                    // The shell duration is in 100-nanosecond ticks, and integer division
                    // truncates. For example, 2,455,000,000 ticks gives 245 seconds, shown as
                    // 4:05.
                    if (UInt64.TryParse(oMP3.Properties.System.Media.Duration.Value.ToString(), out iDuration))
                    {
                        oMP3Details.length = Convert.ToInt32(iDuration / (UInt64)TimeSpan.TicksPerSecond);
                        oMP3Details.time = new TimeSpan(0, 0, oMP3Details.length);
                    }
                }

                if (oMP3.Properties.System.Music.Artist.Value != null)
                {
                    // The artist property holds several names, which are joined with spaces, e.g.
                    // "A" and "B" become "A B".
                    oMP3Details.Artist = String.Join(" ", oMP3.Properties.System.Music.Artist.Value);
                }
                else
                {
                    oMP3Details.Artist = "";
                }

                if (oMP3.Properties.System.Title.Value != null)
                {
                    oMP3Details.Title = oMP3.Properties.System.Title.Value;
                }
                else
                {
                    oMP3Details.Title = "";
                }

                // Releases the shell object before returning; all values have already been copied
                // into the result.
                oMP3.Dispose();
                return oMP3Details;
            }
            else
            {
                return (null);
            }
        }
    }

}
