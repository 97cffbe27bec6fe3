/*
 * Runs the external Lame.exe encoder to turn a recorded WAV file into a tagged MP3. The
 * constructor finds Lame.exe next to the application. It then builds the full argument string from
 * a LameOptions instance and appends album and cover-image tags when the song has them.
 * Convert2MP3 starts the process without a window and reads its stderr asynchronously. Each stderr
 * callback raises OnStateUpdate with the last parsed percentage, which is also written to the
 * song's CoversationState. The process exit raises OnRecordingFinshed with the exit code. Both
 * events arrive on threads other than the caller's, so handlers that touch UI have to marshal
 * back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows;
using Microsoft.WindowsAPICodePack.Shell;
using Microsoft.WindowsAPICodePack.Shell.PropertySystem;
using System.Drawing.Imaging;

namespace Lame
{
    /// <summary>
    /// One instance handles one conversion: the argument string is fixed in the constructor, and
    /// each call to Convert2MP3 creates a new Process.
    /// </summary>
    class Lame
    {

        private const int LAME_TIMER_STATUS_UPDATE_INTERVALL = 1000;
        /// <summary>
        /// The complete argument string for Lame.exe. It is built once in the constructor, so
        /// changes made to Options afterwards never reach the encoder.
        /// </summary>
        string LameParameter;

        /// <summary>
        /// Set in the constructor, which throws when the file is missing, so an existing instance
        /// always found Lame.exe at construction time.
        /// </summary>
        private FileInfo oLameExe;
        /// <summary>
        /// The same object as Options.Song. Progress, error state and the return code are written
        /// into it, so other holders of that Song see the changes.
        /// </summary>
        public Song.Song oSong;
        private readonly string[] LameStaticParameters = { "--nohist", "--disptime 1 --flush" }; // --nohist = Not use History / --flush = Force flush of output after each encoded frame
        /// <summary>
        /// The values for {3}, {4}, {6} and {7} sit inside double quotes, so they are passed
        /// through EscapeArgument first. {2} and {5} both receive bitrateInKbps.
        /// </summary>
        private string LameParameterTemplate = "{0} {1} -b {2} --ta \"{3}\" --tt \"{4}\" -b {5} \"{6}\" \"{7}\""; // --ta = set Artist-Tag / --tt = set Songtitle-Tag / -b bitrate specify bitrate / first file, then outputfile
        /// <summary>
        /// Captures the digits between "(" and "%)" and requires three more '|' separators before
        /// the line end. For example "(42%) a|b|c|d" gives group 1 = "42"; a line without this
        /// shape leaves the progress unchanged.
        /// </summary>
        private Regex oStateFromSTDERR = new Regex(@"\((\d+)%\).+\|.+\|.+\|.+$");
        /// <summary>
        /// Created by Convert2MP3 and disposed in OnLameExit after the finished event has been
        /// raised.
        /// </summary>
        private Process oLameProcess;
        private LameOptions Options;
        /// <summary>
        /// The last known progress in percent, shared by the stderr callback and both event
        /// payloads. The constructor instead stores the CONVERT_ERROR value here when the input
        /// file is missing.
        /// </summary>
        private int iStateOfConvert = 0;

        /// <summary>
        /// Pairs a kbps number with its display text, e.g. Value 192 gives DisplayName "192 kbps".
        /// </summary>
        public class Bitrate
        {
            private int _Value;

            public Bitrate(int Value)
            {
                this.Value = Value;
            }

            public int Value { get => _Value; set => _Value = value; }
            public string DisplayName
            {
                get
                {
                    return this.Value + " kbps";
                }
            }
        }

        /// <summary>
        /// Settings for one encoding. Both constructors set DeleteSourceFile to true and take
        /// outputfile from the Song's MP3FilePath. LameCustomParameters stays null unless assigned,
        /// and string.Format then inserts nothing for {1}.
        /// </summary>
        public class LameOptions
        {
            private string _outputfile;
            private string _inputfile;
            private int _bitrateInKbps;
            private string _Artist;
            private string _Songtitle;
            private bool _DeleteSourceFile;
            private string _LameCustomParameters;
            private Song.Song _Song;

            public string outputfile
            {
                get
                {
                    return this._outputfile;
                }
                set
                {
                    this._outputfile = value;
                }
            }

            public string inputfile
            {
                get
                {
                    return this._inputfile;
                }
                set
                {
                    this._inputfile = value;
                }
            }

            public int bitrateInKbps
            {
                get
                {
                    return this._bitrateInKbps;
                }
                set
                {
                    this._bitrateInKbps = value;
                }
            }


            public string Artist
            {
                get
                {
                    return this._Artist;
                }
                set
                {
                    this._Artist = value;
                }
            }


            public string Songtitle
            {
                get
                {
                    return this._Songtitle;
                }
                set
                {
                    this._Songtitle = value;
                }
            }


            public Song.Song Song
            {
                get
                {
                    return this._Song;
                }
                set
                {
                    this._Song = value;
                }
            }


            public bool DeleteSourceFile
            {
                get
                {
                    return this._DeleteSourceFile;
                }
                set
                {
                    this._DeleteSourceFile = value;
                }
            }

            public string LameCustomParameters { get => _LameCustomParameters; set => _LameCustomParameters = value; }

            /// <summary>
            /// Creates a new Song from the names and the input file's folder. The input path is
            /// kept exactly as given, while the output path is whatever that Song derives as
            /// MP3FilePath.
            /// </summary>
            public LameOptions(string Artistname, string Songtitle, int Bitrate, string InputFile)
            {
                this.inputfile = InputFile;
                this.bitrateInKbps = Bitrate;
                this.Artist = Artistname;
                this.Songtitle = Songtitle;
                this.Song = new Song.Song(Artistname, Songtitle, Path.GetDirectoryName(InputFile));
                this.outputfile = this.Song.MP3FilePath;
                this.DeleteSourceFile = true;
            }

            /// <summary>
            /// Takes both paths, artist and title from an existing Song, so the encoder reads the
            /// file that Song names as WavFilePath.
            /// </summary>
            public LameOptions(Song.Song Song, int Bitrate)
            {
                this.outputfile = Song.MP3FilePath;
                this.inputfile = Song.WavFilePath;
                this.bitrateInKbps = Bitrate;
                this.Artist = Song.Artist;
                this.Songtitle = Song.Title;
                this.Song = Song;
                this.DeleteSourceFile = true;
            }

        }

        public class ConvertingFinishedEventArgs : EventArgs
        {
            private Song.Song _Song;
            private string _Inputfile;
            private string _Outputfile;
            private string _Songtitle;
            private string _Artist;
            private int _Exitcode;
            private bool _DeleteSourceFile;

            public Song.Song Song { get => _Song; set => _Song = value; }
            public string Inputfile { get => _Inputfile; set => _Inputfile = value; }
            public string Outputfile { get => _Outputfile; set => _Outputfile = value; }
            public string Songtitle { get => _Songtitle; set => _Songtitle = value; }
            public string Artist { get => _Artist; set => _Artist = value; }
            public int Exitcode { get => _Exitcode; set => _Exitcode = value; }
            public bool DeleteSourceFile { get => _DeleteSourceFile; set => _DeleteSourceFile = value; }
        }

        public class ConvertingStatsEventArgs : EventArgs
        {
            private Song.Song _Song;
            private string _Inputfile;
            private string _Outputfile;
            private string _Songtitle;
            private string _Artist;
            private int _State;
            public Song.Song Song { get => _Song; set => _Song = value; }
            public string Inputfile { get => _Inputfile; set => _Inputfile = value; }
            public string Outputfile { get => _Outputfile; set => _Outputfile = value; }
            public string Songtitle { get => _Songtitle; set => _Songtitle = value; }
            public string Artist { get => _Artist; set => _Artist = value; }
            public int State { get => _State; set => _State = value; }
        }

        /// <summary>
        /// Parses a semicolon-separated list. Empty entries are dropped and non-numeric ones are
        /// skipped silently, e.g. "128;;abc;320" yields 128 and 320.
        /// </summary>
        public static List<Bitrate> Bitrates(string Bitrates) {
            List<Bitrate> lstBitrates = new List<Bitrate>();
            string[] sBitrates = Bitrates.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string sbitrate in sBitrates) {
                int i = 0;
                if (Int32.TryParse(sbitrate, out i))
                {
                    lstBitrates.Add(new Bitrate(i));
                }
            }
            return lstBitrates;
        }


        /// <summary>
        /// Throws if Lame.exe is not in the folder of AppStartPath. A missing input file does not
        /// throw; it only sets the song's state to CONVERT_ERROR.
        /// </summary>
        public Lame(FileInfo AppStartPath, LameOptions Options)
        {
            this.Options = Options;
            // Uses the folder containing AppStartPath, so the caller passes the path of a file in
            // the application directory, not the directory itself.
            oLameExe = new FileInfo(AppStartPath.DirectoryName + @"\Lame.exe");

            if (!oLameExe.Exists) throw new FileNotFoundException("Lame.exe not found in application directory " + AppStartPath.DirectoryName);

            // A missing input does not stop construction. It only marks the song with
            // CONVERT_ERROR, and Convert2MP3 can still be called afterwards.
            if (!File.Exists(Options.inputfile))
                Options.Song.CoversationState = iStateOfConvert = (int)Song.Song.CONVERSATION_STATE.CONVERT_ERROR;

            oSong = Options.Song;

            // With bitrate 192 and no custom parameters the result looks like: --nohist --disptime
            // 1 --flush  -b 192 --ta "Artist" --tt "Title" -b 192 "in.wav" "out.mp3".
            LameParameter = string.Format(this.LameParameterTemplate, string.Join(" ", this.LameStaticParameters), this.Options.LameCustomParameters, this.Options.bitrateInKbps, EscapeArgument(this.Options.Artist), EscapeArgument(this.Options.Songtitle), this.Options.bitrateInKbps, EscapeArgument(this.Options.inputfile), EscapeArgument(this.Options.outputfile));

            if (!string.IsNullOrEmpty(Options.Song.Album)){
                // Appended after the output file name. The album text is escaped like the other
                // quoted values.
                LameParameter = LameParameter + " --tl \"" + EscapeArgument(Options.Song.Album) + "\"";
            }

            // The cover is added only if the image file exists at this moment. An album lookup
            // that completes after construction does not reach the argument string.
            if (!string.IsNullOrEmpty(Options.Song.AlbumImagePath) && File.Exists(Options.Song.AlbumImagePath))
            {
                LameParameter = LameParameter + " --ti \"" + EscapeArgument(Options.Song.AlbumImagePath) + "\"";
            }

        }

        // Escapes a value for use inside a quoted command line argument
        private static string EscapeArgument(string Value)
        {
            // Null or empty input is returned unchanged; a null value then becomes empty text in
            // string.Format.
            if (string.IsNullOrEmpty(Value)) return Value;
            // Each double quote gets a backslash, and the backslashes directly before it are
            // doubled, so they stay literal under Windows argument parsing. Example: a\"b becomes
            // a\\\"b.
            string sEscaped = Regex.Replace(Value, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled because the template puts a closing quote right
            // after the value. Example: C:\dir\ becomes C:\dir\\.
            return Regex.Replace(sEscaped, @"(\\+)$", "$1$1");
        }

        public void Convert2MP3()
        {
            oLameProcess = new Process();
            oLameProcess.StartInfo.UseShellExecute = false;
            oLameProcess.StartInfo.RedirectStandardOutput = true;
            // Lame writes its progress lines to stderr, which is the only stream read here.
            oLameProcess.StartInfo.RedirectStandardError = true;
            oLameProcess.StartInfo.FileName = oLameExe.FullName;
            oLameProcess.StartInfo.Arguments = LameParameter;
            oLameProcess.StartInfo.CreateNoWindow = true;
            // Without this, Exited is never raised and OnLameExit does not run.
            oLameProcess.EnableRaisingEvents = true;
            oLameProcess.Exited += new EventHandler(OnLameExit);
            Debug.WriteLine("Starting Lame.\n\tExe: " + oLameProcess.StartInfo.FileName + "\n\tArguments:" + oLameProcess.StartInfo.Arguments);            
            // The handler is attached before Start, and BeginErrorReadLine is called only after
            // Start, because asynchronous reading requires a running process.
            oLameProcess.ErrorDataReceived += new DataReceivedEventHandler(OnDataErrorReceived);
            oLameProcess.Start();
            oLameProcess.BeginErrorReadLine();
        }

        private void OnDataErrorReceived(Object oSendingProcess, DataReceivedEventArgs oStdErrData)
        {
            string strState = "0";
            if (!String.IsNullOrEmpty(oStdErrData.Data))
            {
                //Output auslesen
                Debug.WriteLine("Lame stdout: " + oStdErrData.Data);
                // A line that does not match keeps the previous iStateOfConvert, but the event
                // below is still raised with that value.
                Match oMatch = oStateFromSTDERR.Match(oStdErrData.Data);                
                if (oMatch.Success)
                {
                    strState = oMatch.Groups[1].Value;
                    Debug.WriteLine("Lame converting progress: " + strState);
                    try
                    {
                        // If the digits cannot be converted, the earlier percentage is kept.
                        iStateOfConvert = Convert.ToInt16(strState);
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            // Raised for every callback, including empty lines and the final null that marks the
            // end of the stream, so subscribers can see repeated values.
            ConvertingStatsEventArgs e = new ConvertingStatsEventArgs();
            e.Inputfile = Options.inputfile;
            e.Outputfile = Options.outputfile;
            e.Songtitle = Options.Songtitle;
            e.Artist = Options.Artist;
            e.State = iStateOfConvert;
            e.Song = oSong;
            // Overwrites the song's state with the percentage. If the constructor set
            // CONVERT_ERROR and no progress line has matched yet, that error value is written
            // again.
            e.Song.CoversationState = iStateOfConvert;
            StateUpdate(e);
        }

        /// <summary>
        /// Raised on a thread-pool thread once the process ends. The finished event waits until the
        /// last stderr lines have been handled, and the process is released after it.
        /// </summary>
        private void OnLameExit(object sender, EventArgs e)
        {
            oLameProcess.WaitForExit();
            Debug.WriteLine("Lame exit. Return code: " + oLameProcess.ExitCode.ToString());            
            ConvertingFinishedEventArgs ef = new ConvertingFinishedEventArgs();
            ef.Inputfile = this.Options.inputfile;
            ef.Outputfile = this.Options.outputfile;
            ef.Songtitle = this.Options.Songtitle;
            ef.Artist = Options.Artist;
            ef.Exitcode = oLameProcess.ExitCode;
            ef.Song = oSong;
            ef.DeleteSourceFile = Options.DeleteSourceFile;
            // The return code is stored on the song before handlers run, so they can read it from
            // either the args or the Song.
            ef.Song.LameReturnCode = oLameProcess.ExitCode;
            this.ConvertingFinshed(ef);
            oLameProcess.Dispose();
        }

        /// <summary>
        /// Raised once per started process, after all stderr callbacks have been handled.
        /// </summary>
        public event EventHandler<ConvertingFinishedEventArgs> OnRecordingFinshed;
        protected virtual void ConvertingFinshed(ConvertingFinishedEventArgs e)
        {
            OnRecordingFinshed?.Invoke(this, e);
        }

        /// <summary>
        /// Raised from the stderr callback thread, once for each line Lame writes.
        /// </summary>
        public event EventHandler<ConvertingStatsEventArgs> OnStateUpdate;
        protected virtual void StateUpdate(ConvertingStatsEventArgs e)
        {
            OnStateUpdate?.Invoke(this, e);
        }


    }
}
