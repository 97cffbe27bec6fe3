// Stand-in for NAudio's Windows audio sessions (NAudio.CoreAudioApi), which need Windows audio.
// It holds only the members the project calls: one session for each process running on this
// machine, with an empty display name, at volume 1.0 and not muted at first. What is set on a
// session is kept for the life of the program.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace NAudio.CoreAudioApi
{
    public enum DataFlow
    {
        Render,
        Capture,
        All
    }

    public enum Role
    {
        Console,
        Multimedia,
        Communications
    }

    public class MMDeviceEnumerator
    {
        public MMDevice GetDefaultAudioEndpoint(DataFlow dataFlow, Role role)
        {
            return new MMDevice();
        }
    }

    public class MMDevice
    {
        public AudioSessionManager AudioSessionManager { get; } = new AudioSessionManager();
    }

    public class AudioSessionManager
    {
        private static readonly Dictionary<uint, SimpleAudioVolume> Volumes = new Dictionary<uint, SimpleAudioVolume>();

        public SessionCollection Sessions
        {
            get
            {
                lock (Volumes)
                {
                    List<AudioSessionControl> sessions = new List<AudioSessionControl>();
                    foreach (uint processId in Process.GetProcesses().Select(p => (uint)p.Id))
                    {
                        if (!Volumes.ContainsKey(processId)) Volumes[processId] = new SimpleAudioVolume();
                        sessions.Add(new AudioSessionControl(processId, Volumes[processId]));
                    }
                    return new SessionCollection(sessions);
                }
            }
        }
    }

    public class SessionCollection
    {
        private readonly List<AudioSessionControl> Sessions;

        internal SessionCollection(List<AudioSessionControl> sessions)
        {
            Sessions = sessions;
        }

        public int Count => Sessions.Count;

        public AudioSessionControl this[int index] => Sessions[index];
    }

    public class AudioSessionControl
    {
        internal AudioSessionControl(uint processId, SimpleAudioVolume volume)
        {
            GetProcessID = processId;
            SimpleAudioVolume = volume;
        }

        public uint GetProcessID { get; }

        public string DisplayName { get; } = string.Empty;

        public SimpleAudioVolume SimpleAudioVolume { get; }
    }

    public class SimpleAudioVolume
    {
        public float Volume { get; set; } = 1.0f;

        public bool Mute { get; set; }
    }
}
