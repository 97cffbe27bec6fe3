/*
 * Records whatever the default output device plays, using NAudio's WASAPI loopback capture, into
 * the song's WAV file. The constructor opens both the capture and the writer, so the WAV file is
 * created before recording starts. StartRecording begins the capture, and OnDataAvailable appends
 * each buffer to the writer. StopRecording tears down the capture and then the writer, marks the
 * song RECORDING_FINSIHED and raises OnRecordingFinshed. Dispose and the finalizer both route
 * through StopRecording.
 */
using System;
using System.Diagnostics;
using System.Media;
using System.Windows.Forms;
using NAudio.CoreAudioApi;
using NAudio.Wave;
using Song;

namespace Recorder
{
    /// <summary>
    /// StopRecording sets both the capture and the writer to null, so a later StartRecording calls
    /// init again, which opens a new writer on the same WavFilePath.
    /// </summary>
    class Recorder : IDisposable
    {
        private WasapiLoopbackCapture CaptureInput;
        private WaveFileWriter WaveWriter;
        private Song.Song oSong;
        private string _Band;
        private string _Songtitle;
        public string Band { get => _Band; set => _Band = value; }
        public string Songtitle { get => _Songtitle; set => _Songtitle = value; }

        public string WavFilePath { get
            {
                return oSong.WavFilePath;
            }
        }

        /// <summary>
        /// True only after CaptureInput.StartRecording has returned without throwing.
        /// </summary>
        public Boolean IsRecording = false;

        public class RecordingFinishedEventArgs : EventArgs
        {
            private Song.Song _Song;
            private string _Band;
            private string _Songtitle;
            private string _FilePath;

            public Song.Song Song { get => _Song; set => _Song = value; }
            public string Band { get => _Band; set => _Band = value; }
            public string Songtitle { get => _Songtitle; set => _Songtitle = value; }
            public string FilePath { get => _FilePath; set => _FilePath = value; }
        }

        public Recorder(Song.Song Song)
        {
            this.oSong = Song;
            this.Band = oSong.Artist;
            this.Songtitle = oSong.Title;
            init();
        }

        private void init() {            
            CaptureInput = new NAudio.Wave.WasapiLoopbackCapture();
            // The writer takes the capture's wave format, so the WAV header describes exactly the
            // samples the loopback device delivers.
            WaveWriter = new NAudio.Wave.WaveFileWriter(oSong.WavFilePath, CaptureInput.WaveFormat);
            CaptureInput.DataAvailable += new EventHandler<WaveInEventArgs>(OnDataAvailable);
        }

        public void StartRecording() {
            // Reset first so that a failed start reports not recording.
            IsRecording = false;
            if (CaptureInput == null || WaveWriter == null) this.init();
            try
            {
                CaptureInput.StartRecording();
                IsRecording = true;
                Debug.WriteLine("Recording started.\n\tFile=" + this.oSong.WavFilePath + "\n\tBand=" + this.Band + "\n\tSong=" + this.Songtitle);
            } catch (Exception ex)
            {
                // A start failure is only logged; IsRecording stays false and the writer stays
                // open.
                Debug.WriteLine("Error occured while start Recording:" + ex.Message);
            }
        }

        /// <summary>
        /// Safe to call repeatedly. Each call still marks the song as RECORDING_FINSIHED only while the
        /// writer is open, and always raises the finished event.
        /// </summary>
        public void StopRecording() {
            if (CaptureInput != null)
            {
                // Unsubscribed before stopping so buffers delivered during shutdown are no longer
                // written.
                CaptureInput.DataAvailable -= OnDataAvailable;
                CaptureInput.StopRecording();
                GC.SuppressFinalize(CaptureInput);
                CaptureInput.Dispose();
                CaptureInput = null;
            }
            if (WaveWriter != null)
            {
                WaveWriter.Flush();
                // Closing the writer finalizes the WAV header lengths, so the file is complete
                // only after this point.
                WaveWriter.Close();
                WaveWriter.Dispose();
                GC.SuppressFinalize(WaveWriter);
                Debug.WriteLine("Recording finished.\n\tFile=" + this.oSong.WavFilePath + "\n\tBand=" + this.Band + "\n\tSong=" + this.Songtitle);
                this.oSong.CoversationState = (int)Song.Song.CONVERSATION_STATE.RECORDING_FINSIHED;
                WaveWriter = null;
            }
            this.IsRecording = false;

            Debug.WriteLine("Recording of " + this.oSong.WavFilePath + " stopped");
            // Stopped, nothing is left for the finalizer to stop or to report.
            GC.SuppressFinalize(this);
            // Raised on every call, even when nothing was open, so a repeated stop or a Dispose
            // after a stop raises the event again.
            FireFinishEvent();

        }

        private void FireFinishEvent()
        {
            RecordingFinishedEventArgs e = new RecordingFinishedEventArgs();
            e.Song = this.oSong;
            e.Band = this.Band;
            e.Songtitle = this.Songtitle;
            e.FilePath = this.oSong.WavFilePath;
            this.RecordingFinshed(e);
        }

        public void Dispose()
        {
            StopRecording();
        }

        private void OnDataAvailable(object sender, WaveInEventArgs e)
        {        
            // The null check drops buffers that arrive after the writer was closed. Only
            // BytesRecorded bytes are written, because the buffer can be larger than the data it
            // holds.
            if (WaveWriter != null) WaveWriter.Write(e.Buffer, 0, e.BytesRecorded);
        }


        public event EventHandler<RecordingFinishedEventArgs> OnRecordingFinshed;
        protected virtual void RecordingFinshed(RecordingFinishedEventArgs e)
        {
            OnRecordingFinshed?.Invoke(this, e);
        }

        /// <summary>
        /// A recorder never stopped or disposed still gets stopped here, and it raises the finished
        /// event from the finalizer thread.
        /// </summary>
        ~Recorder()
        {
            this.Dispose();
        }

    }

}
