// Stand-in for NAudio's WASAPI loopback capture, which needs Windows audio. It holds only the
// members the project calls: an IEEE-float 44.1 kHz stereo format and, between StartRecording and
// StopRecording, silent buffers raised through DataAvailable in real time on a background thread.
using System;
using System.Threading;

namespace NAudio.Wave
{
    public class WasapiLoopbackCapture : IDisposable
    {
        private const int BUFFER_MILLISECONDS = 100;
        private Thread CaptureThread;
        private volatile bool Capturing;

        public WaveFormat WaveFormat { get; private set; } = WaveFormat.CreateIeeeFloatWaveFormat(44100, 2);

        public event EventHandler<WaveInEventArgs> DataAvailable;

        public event EventHandler<StoppedEventArgs> RecordingStopped;

        public void StartRecording()
        {
            if (Capturing) throw new InvalidOperationException("Already recording");
            Capturing = true;
            CaptureThread = new Thread(Capture) { IsBackground = true };
            CaptureThread.Start();
        }

        public void StopRecording()
        {
            Capturing = false;
            if (CaptureThread != null && CaptureThread != Thread.CurrentThread) CaptureThread.Join();
            CaptureThread = null;
        }

        private void Capture()
        {
            byte[] buffer = new byte[WaveFormat.AverageBytesPerSecond * BUFFER_MILLISECONDS / 1000];
            DateTime next = DateTime.UtcNow;
            while (Capturing)
            {
                next = next.AddMilliseconds(BUFFER_MILLISECONDS);
                TimeSpan wait = next - DateTime.UtcNow;
                if (wait > TimeSpan.Zero) Thread.Sleep(wait);
                if (Capturing) DataAvailable?.Invoke(this, new WaveInEventArgs(buffer, buffer.Length));
            }
            RecordingStopped?.Invoke(this, new StoppedEventArgs());
        }

        public void Dispose()
        {
            StopRecording();
        }
    }
}
