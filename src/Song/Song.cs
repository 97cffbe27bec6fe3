/*
 * Holds one recorded track's artist, title and album data and derives its WAV and MP3 file paths
 * from a working directory. It also turns an integer conversion state plus an encoder return code
 * into a status message. That state field holds either a negative CONVERSATION_STATE value or a
 * progress percentage, where 100 and above means finished. Artist and Title are fixed at
 * construction, and both paths are rebuilt whenever WorkingDirectory is assigned.
 */
using System;
using System.IO;

namespace Song
{
    class Song
    {
        /// <summary>
        /// All members are negative so they cannot clash with the 0 to 100 progress percentages
        /// stored in the same int field.
        /// </summary>
        public enum CONVERSATION_STATE
        {
            RECORDING = -10,
            RECORDING_FINSIHED = -9,
            CONVERTING_IN_PROGRESS = -8,
            DELETED = -7,
            CONVERT_ERROR = -6,
            FILE_EXISTS = -5

        };

        private string sArtist, sTitle;

        public int SongID { get; set; }
        public string Artist
        {
            get
            {
                return this.sArtist;
            }

        }
        public string Title
        {
            get
            {
                return this.sTitle;
            }
        }

        public string Album { get; set; }
        public string AlbumImagePath { get; set; }
        public System.Drawing.Image AlbumImage;

        private string sWorkingDirectory;
        public string WorkingDirectory
        {
            get
            {
                return sWorkingDirectory;
            }
            set 
            {
                sWorkingDirectory = value;
                // With working directory C:\Music, artist A and title B this gives C:\Music\A -
                // B.wav; the backslash separator is written into the format string.
                sWavFilePath = String.Format("{0}\\{1} - {2}.wav", sWorkingDirectory, this.sArtist, this.sTitle);
                sMP3FilePath = String.Format("{0}\\{1} - {2}.mp3", sWorkingDirectory, this.sArtist, this.sTitle);
            }
        }

        private string sWavFilePath;
        public string WavFilePath
        {
            get
            {
                return this.sWavFilePath;
            }
        }

        private string sMP3FilePath;
        public string MP3FilePath
        {
            get
            {
                return this.sMP3FilePath;
            }
        }
        public string MP3FileName
        {
            get
            {
                // Returns only the last path segment, for example A - B.mp3.
                return new FileInfo(sMP3FilePath).Name;
            }
        }

        /// <summary>
        /// Stores either a CONVERSATION_STATE value cast to int or a conversion percentage;
        /// CoversationStateMessage reads both meanings from it.
        /// </summary>
        public int CoversationState { get; set; }
        public int LameReturnCode { get; set; }
        /// <summary>
        /// Checks run from the named states down to the ranges, so a value such as -1, -4 or -11
        /// matches nothing and reads as Unknown.
        /// </summary>
        public string CoversationStateMessage
        {
            get
            {
                if (CoversationState == (int)CONVERSATION_STATE.RECORDING)
                {
                    return "Recording";
                }
                else if (CoversationState == (int)CONVERSATION_STATE.RECORDING_FINSIHED)
                {
                    return "Recording finished";
                }
                else if (CoversationState == (int)CONVERSATION_STATE.CONVERTING_IN_PROGRESS)
                {
                    return "Converting started";
                }
                else if (CoversationState == (int)CONVERSATION_STATE.DELETED)
                {
                    return "Deleted";
                }
                else if (CoversationState == (int)CONVERSATION_STATE.CONVERT_ERROR)
                {
                    return "Converting error. Lame errorcode: " + LameReturnCode;
                }
                else if (CoversationState == (int)CONVERSATION_STATE.FILE_EXISTS)
                {
                    return "Already converted";
                }
                else if (CoversationState >= 0 && CoversationState <= 99)
                {
                    return String.Format("Converting {0}%", CoversationState);
                }
                else if (CoversationState >= 100 && LameReturnCode == 0)
                {
                    return String.Format("Ok");
                }
                else if (CoversationState >= 100 && LameReturnCode != 0)
                {
                    return String.Format("Error: " + LameReturnCode);
                }
                else
                {
                    return "Unknown";
                }

            }
        }





        /// <summary>
        /// Die Klasse Song. Initialisierung der Vars
        /// </summary>
        public Song(string Artist, string Title)
        {
            // A new song starts in RECORDING, while LameReturnCode and SongID stay at -1 until a
            // caller assigns them.
            this.CoversationState = (int)CONVERSATION_STATE.RECORDING;
            this.sArtist = Artist;
            this.sTitle = Title;
            this.sWorkingDirectory=Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            this.sWavFilePath = String.Format("{0}\\{1} - {2}.wav",sWorkingDirectory, Artist, Title);
            this.sMP3FilePath = String.Format("{0}\\{1} - {2}.mp3",sWorkingDirectory, Artist, Title);
            this.LameReturnCode = -1;
            this.SongID = -1;
            this.AlbumImage = null;

       
        }

        /// <summary>
        /// Die Klasse Song. Initialisierung der Vars mit Pfad angabe
        /// </summary>
        public Song(string Artist, string Title, string WorkingDirectory)
        {
            // -1 is not a CONVERSATION_STATE member, so a song built this way reports Unknown
            // until its state is set.
            this.CoversationState = -1;
            this.sArtist = Artist;
            this.sTitle = Title;
            // A null or empty directory falls back to the user's Music folder, as in the
            // two-argument constructor.
            if (String.IsNullOrEmpty(WorkingDirectory))
            {
                this.sWorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            }
            else
	        {

                this.sWorkingDirectory = WorkingDirectory;
	        }
            // The paths are built here directly from the backing field; the WorkingDirectory
            // setter is not called.
            this.sWavFilePath = String.Format("{0}\\{1} - {2}.wav", sWorkingDirectory, Artist, Title);
            this.sMP3FilePath = String.Format("{0}\\{1} - {2}.mp3", sWorkingDirectory, Artist, Title);
            this.LameReturnCode = -1;
            this.SongID = -1;
            this.AlbumImage = null;
        }

    }
}
