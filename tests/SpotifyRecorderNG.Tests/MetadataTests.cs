using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SpotifyRecorderNG.Properties;
using Xunit;

namespace SpotifyRecorderNG.Tests
{
    /// <summary>
    /// The album lookup against a listener of the test's own, which answers track.getInfo with
    /// Reply and serves a PNG as the cover.
    /// </summary>
    public class MetadataTests : IDisposable
    {
        private readonly HttpListener Listener = new HttpListener();
        private readonly string Address;
        private string Reply;
        private string PostedData;

        public MetadataTests()
        {
            TcpListener oFreePort = new TcpListener(IPAddress.Loopback, 0);
            oFreePort.Start();
            Address = "http://127.0.0.1:" + ((IPEndPoint)oFreePort.LocalEndpoint).Port + "/";
            oFreePort.Stop();
            Listener.Prefixes.Add(Address);
            Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            Metadata.Metadata.AudioScrobbler.QueryURLPOST = Address + "2.0";
        }

        public void Dispose()
        {
            Listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext oContext;
                try { oContext = Listener.GetContext(); } catch (Exception) { return; }
                byte[] Body = Png(Color.Red);
                if (oContext.Request.HttpMethod == "POST")
                {
                    Body = Encoding.UTF8.GetBytes(Reply.Replace("{cover}", Address + "cover.png"));
                    using (StreamReader oReader = new StreamReader(oContext.Request.InputStream)) PostedData = oReader.ReadToEnd();
                }
                oContext.Response.OutputStream.Write(Body, 0, Body.Length);
                oContext.Response.Close();
            }
        }

        internal static byte[] Png(Color Color)
        {
            using (Bitmap oBitmap = new Bitmap(4, 4))
            using (MemoryStream oStream = new MemoryStream())
            {
                oBitmap.SetPixel(0, 0, Color);
                oBitmap.Save(oStream, ImageFormat.Png);
                return oStream.ToArray();
            }
        }

        [Fact]
        public void Query_SetsAlbumAndCover()
        {
            Reply = "<lfm status=\"ok\"><track><album><title>Hotel</title><image size=\"small\">none</image><image size=\"extralarge\">{cover}</image></album></track></lfm>";
            Song.Song oSong = new Song.Song(" Moby ", "A Seafood Song");
            Metadata.Metadata.AudioScrobbler.QueryAudioScrobbler(oSong);

            Assert.True(Helpers.WaitFor(() => oSong.AlbumImagePath != null));
            Assert.StartsWith("method=track.getInfo&artist=Moby&track=A%20Seafood%20Song&api_key=", PostedData);
            Assert.Equal("Hotel", oSong.Album);
            Assert.Equal(Png(Color.Red), File.ReadAllBytes(oSong.AlbumImagePath));
            Assert.Equal(4, oSong.AlbumImage.Width);
        }

        [Fact]
        public void FailedStatus_LeavesTheSongAsItWas()
        {
            Reply = "<lfm status=\"failed\"><error code=\"6\">Track not found</error></lfm>";
            Song.Song oSong = new Song.Song("Nobody", "Nothing");
            Metadata.Metadata.AudioScrobbler.QueryAudioScrobbler(oSong);

            Assert.True(Helpers.WaitFor(() => PostedData != null));
            Helpers.WaitFor(() => false, 1);
            Assert.Null(oSong.Album);
            Assert.Null(oSong.AlbumImagePath);
            Assert.Null(oSong.AlbumImage);
        }

        [Fact]
        public void Form_ListsTheAlbum_AndLameTagsTheMP3WithAlbumAndCover()
        {
            Reply = "<lfm status=\"ok\"><track><album><title>Hotel</title><image size=\"extralarge\">{cover}</image></album></track></lfm>";
            Settings.Default.SpotifyProcessName = "srngplayer";
            Settings.Default.OutPutDirectory = Helpers.TempDirectory();
            Settings.Default.AudioScrobbler = true;
            Settings.Default.Delete15SecTracks = false;
            Settings.Default.Delete30SecTracks = false;
            using (Process oPlayer = Helpers.StartPlayer("srngplayer"))
            using (MainForm oForm = new MainForm())
            {
                oForm.Show();
                ListView lvSongs = (ListView)oForm.Controls.Find("lvSongs", true)[0];
                ((Button)oForm.Controls.Find("btnStartStop", true)[0]).PerformClick();
                Assert.True(Helpers.WaitFor(() => lvSongs.Items.Count == 1 && lvSongs.Items[0].SubItems[2].Text == "Hotel"));
                Song.Song oSong = (Song.Song)lvSongs.Items[0].Tag;
                Assert.True(Helpers.WaitFor(() => oSong.AlbumImagePath != null));

                oPlayer.Kill();
                Assert.True(Helpers.WaitFor(() => lvSongs.Items[0].SubItems[3].Text == "Ok"));
                using (TagLib.File oMP3 = TagLib.File.Create(oSong.MP3FilePath))
                {
                    Assert.Equal("Hotel", oMP3.Tag.Album);
                    Assert.Equal(Png(Color.Red), oMP3.Tag.Pictures[0].Data.Data);
                }
            }
        }
    }
}
