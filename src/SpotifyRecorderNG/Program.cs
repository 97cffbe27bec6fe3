using System;
using System.Configuration;
using System.Windows.Forms;
using SpotifyRecorderNG.Properties;

namespace SpotifyRecorderNG
{
    static class Program
    {
        /// <summary>
        /// The appSettings entry AudioScrobblerQueryURL of the exe's .config points the album lookup
        /// at another service.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string sQueryURL = ConfigurationManager.AppSettings["AudioScrobblerQueryURL"];
            if (!string.IsNullOrEmpty(sQueryURL)) Metadata.Metadata.AudioScrobbler.QueryURLPOST = sQueryURL;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (!WarningAccepted(sWarning => MessageBox.Show(sWarning, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))) return;
            Application.Run(new MainForm());
        }

        /// <summary>
        /// Asks once: Yes is kept across starts, any other answer ends the program.
        /// </summary>
        internal static bool WarningAccepted(Func<string, DialogResult> AskUser)
        {
            if (Settings.Default.WarningRead) return true;
            if (AskUser(Settings.Default.WarningMessage.Replace("\\n", Environment.NewLine)) != DialogResult.Yes) return false;
            Settings.Default.WarningRead = true;
            Settings.Default.Save();
            return true;
        }
    }
}
