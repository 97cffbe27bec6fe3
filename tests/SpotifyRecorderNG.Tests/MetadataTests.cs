/*
 * Answers the album lookup locally with an HttpListener on a free loopback port. A POST gets the
 * text in Reply with StatusCode and has its body kept in PostedData; any other request gets a
 * small red PNG, which serves as the cover download. Pointing Metadata.AudioScrobbler.QueryURLPOST
 * at the listener sends the program's lookups there. The lookup finishes on its own time, so the
 * tests poll for its effects and check the album and cover, or that a failed reply changes
 * nothing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace SpotifyRecorderNG.Tests
{
    /// <summary>
    /// A listener of the test's own in place of the Last.fm service: it answers track.getInfo with
    /// Reply, keeps what was posted and serves a PNG as the cover.
    /// </summary>
    internal sealed class AudioScrobblerListener : IDisposable
    {
        private readonly HttpListener Listener = new HttpListener();
        private readonly string Address;
        public string Reply;
        public int StatusCode = 200;
        public string PostedData;

        public AudioScrobblerListener()
        {
            // Port 0 makes the system pick a free port. The TcpListener is stopped at once so that
            // HttpListener can bind that port.
            TcpListener oFreePort = new TcpListener(IPAddress.Loopback, 0);
            oFreePort.Start();
            Address = "http://127.0.0.1:" + ((IPEndPoint)oFreePort.LocalEndpoint).Port + "/";
            oFreePort.Stop();
            Listener.Prefixes.Add(Address);
            Listener.Start();
            // A background thread does not keep the test process alive after the tests end.
            new Thread(Serve) { IsBackground = true }.Start();
            // QueryURLPOST is static, so the most recently created listener receives every lookup
            // in the program.
            Metadata.Metadata.AudioScrobbler.QueryURLPOST = Address + "2.0";
        }

        public void Dispose()
        {
            // Closing makes the blocked GetContext throw, which returns from Serve at the catch
            // below.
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
                    // Reply must be set before a POST arrives; {cover} becomes this listener's own
                    // URL, so the cover is fetched from here.
                    Body = Encoding.UTF8.GetBytes(Reply.Replace("{cover}", Address + "cover.png"));
                    oContext.Response.StatusCode = StatusCode;
                    // PostedData is set before the response is sent, so a test that sees it set
                    // cannot yet assume the reply has been handled.
                    using (StreamReader oReader = new StreamReader(oContext.Request.InputStream)) PostedData = oReader.ReadToEnd();
                }
                oContext.Response.OutputStream.Write(Body, 0, Body.Length);
                oContext.Response.Close();
            }
        }

        /// <summary>
        /// A 4 by 4 image with one red pixel. Tests compare against a fresh call, so they rely on
        /// one colour always giving the same bytes.
        /// </summary>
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

    }

    public class MetadataTests : IDisposable
    {
        private readonly AudioScrobblerListener Service = new AudioScrobblerListener();

        public void Dispose()
        {
            Service.Dispose();
        }

        [Fact]
        public void Query_SetsAlbumAndCover()
        {
            Service.Reply = "<lfm status=\"ok\"><track><album><title>Hotel</title><image size=\"small\">none</image><image size=\"extralarge\">{cover}</image></album></track></lfm>";
            // The padded artist is expected trimmed in the posted data, and the space in the title
            // encoded as %20. The small image is skipped in favour of the extralarge one.
            Song.Song oSong = new Song.Song(" Moby ", "A Seafood Song");
            Metadata.Metadata.AudioScrobbler.QueryAudioScrobbler(oSong);

            Assert.True(Helpers.WaitFor(() => oSong.AlbumImagePath != null));
            Assert.StartsWith("method=track.getInfo&artist=Moby&track=A%20Seafood%20Song&api_key=", Service.PostedData);
            Assert.Equal("Hotel", oSong.Album);
            Assert.Equal(AudioScrobblerListener.Png(Color.Red), File.ReadAllBytes(oSong.AlbumImagePath));
            Assert.Equal(4, oSong.AlbumImage.Width);
        }

        [Fact]
        public void FailedStatus_LeavesTheSongAsItWas()
        {
            Service.Reply = "<lfm status=\"failed\"><error code=\"6\">Track not found</error></lfm>";
            Song.Song oSong = new Song.Song("Nobody", "Nothing");
            Metadata.Metadata.AudioScrobbler.QueryAudioScrobbler(oSong);

            Assert.True(Helpers.WaitFor(() => Service.PostedData != null));
            // An extra second after the post, because PostedData is set before the reply goes out;
            // the song is checked only after the reply had time to be handled.
            Helpers.WaitFor(() => false, 1);
            Assert.Null(oSong.Album);
            Assert.Null(oSong.AlbumImagePath);
            Assert.Null(oSong.AlbumImage);

            // An error status ends the lookup too, and the program goes on.
            Service.StatusCode = 500;
            // Cleared so that the wait below notices the second post.
            Service.PostedData = null;
            Metadata.Metadata.AudioScrobbler.QueryAudioScrobbler(oSong);
            Assert.True(Helpers.WaitFor(() => Service.PostedData != null));
            Helpers.WaitFor(() => false, 1);
            Assert.Null(oSong.Album);
        }
    }
}
