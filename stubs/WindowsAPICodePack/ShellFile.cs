// Stand-in for the Windows shell property system (Microsoft.WindowsAPICodePack.Shell and
// .PropertySystem), which no package registry serves. It holds only the members the project calls
// and reads a file's length and tags through TagLibSharp; the duration is given in 100 ns units,
// and a missing tag as no value (null), as the shell gives them.
using System;
using Microsoft.WindowsAPICodePack.Shell.PropertySystem;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public class ShellFile : IDisposable
    {
        public ShellProperties Properties { get; private set; }

        public static ShellFile FromFilePath(string path)
        {
            using (TagLib.File oFile = TagLib.File.Create(path))
            {
                return new ShellFile
                {
                    Properties = new ShellProperties(
                        (ulong)oFile.Properties.Duration.Ticks, oFile.Tag.Performers.Length == 0 ? null : oFile.Tag.Performers, oFile.Tag.Title)
                };
            }
        }

        // The tags are read and the file closed in FromFilePath, so nothing is left to release.
        public void Dispose()
        {
        }
    }
}

namespace Microsoft.WindowsAPICodePack.Shell.PropertySystem
{
    public class ShellProperty<T>
    {
        public ShellProperty(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }

        public override string ToString()
        {
            return Value == null ? string.Empty : Value.ToString();
        }
    }

    public class ShellProperties
    {
        public ShellProperties(ulong duration, string[] artist, string title)
        {
            System = new SystemProperties
            {
                Media = new MediaProperties { Duration = new ShellProperty<ulong?>(duration) },
                Music = new MusicProperties { Artist = new ShellProperty<string[]>(artist) },
                Title = new ShellProperty<string>(title)
            };
        }

        public SystemProperties System { get; private set; }

        public class SystemProperties
        {
            public MediaProperties Media { get; set; }
            public MusicProperties Music { get; set; }
            public ShellProperty<string> Title { get; set; }
        }

        public class MediaProperties
        {
            public ShellProperty<ulong?> Duration { get; set; }
        }

        public class MusicProperties
        {
            public ShellProperty<string[]> Artist { get; set; }
        }
    }
}
