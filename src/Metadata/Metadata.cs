/*
 * Looks up the album title and cover art for a song from the AudioScrobbler track.getInfo web
 * service. QueryAudioScrobbler posts the artist and title as form data. AsyncProcessWebResponse
 * then parses the XML reply on a callback thread and stores the album on the Song. It also
 * downloads the extralarge cover, saves it as a PNG in the temp folder, and keeps both the image
 * and that path on the Song. Lame reads Album and AlbumImagePath in its constructor, so these
 * values only reach an MP3 if the reply was handled before the encoder was created.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Windows;
using System.Windows.Forms;

namespace Metadata
{
    class Metadata
    {
        public class AudioScrobbler {
            public static string ApiKey = "YOUR_AUDIOSCROBBLER_API_KEY"; // Public AudioScrobbler API Key
            public static string QueryURLGET = "http://ws.audioscrobbler.com/2.0/?method=track.getInfo&artist={0}&track={1}&api_key={2}";
            public static string QueryURLPOST = "https://ws.audioscrobbler.com/2.0";
            /// <summary>
            /// The placeholders are artist, track and API key. Artist and track are URL-escaped
            /// before they are inserted.
            /// </summary>
            public static string PostDataFormat = "method=track.getInfo&artist={0}&track={1}&api_key={2}";

            /// <summary>
            /// Sends the request synchronously and handles the reply asynchronously, so Song fields
            /// change later on another thread. Errors in sending and in handling the reply are only
            /// logged.
            /// </summary>
            public static void QueryAudioScrobbler(Song.Song Song)
            {
                string postData;
                byte[] rawPostData;
                System.IO.Stream requestStream;
                // Values are trimmed and then escaped, e.g. " AC/DC " becomes AC%2FDC. A null
                // Artist or Title throws here, outside the try block.
                postData = string.Format(PostDataFormat, Uri.EscapeDataString(Song.Artist.Trim()), Uri.EscapeDataString(Song.Title.Trim()), ApiKey);
                // ASCII is enough because the escaped form data contains only ASCII characters.
                rawPostData = System.Text.Encoding.ASCII.GetBytes(postData);

                Debug.WriteLine("Querying AudioScrobbler: " + QueryURLPOST);
                HttpWebRequest AudioScrobblerWebRequest = (HttpWebRequest)WebRequest.Create(QueryURLPOST);
                try
                {
                    AudioScrobblerWebRequest.Method = "POST";
                    AudioScrobblerWebRequest.Timeout = 10000;
                    AudioScrobblerWebRequest.ContentType = "application/x-www-form-urlencoded";
                    // Must be set to the exact byte count before GetRequestStream is called.
                    AudioScrobblerWebRequest.ContentLength = rawPostData.Length;
                    requestStream = AudioScrobblerWebRequest.GetRequestStream();
                    requestStream.Write(rawPostData, 0, rawPostData.Length);
                    requestStream.Close();
                    // The request and the Song reach the callback through the closure, so the
                    // state argument is null.
                    AudioScrobblerWebRequest.BeginGetResponse((result) =>
                    {
                        // Caught here, as an error left on the callback thread would end the program.
                        try
                        {
                            Metadata.AsyncProcessWebResponse(result, AudioScrobblerWebRequest, Song);
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine("Error while processing AudioScrobbler response occured: " + ex.Message);
                        }
                    }, null);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("Error while querying AudioScrobbler occured: " + ex.Message);
                }
            }
        }


        /// <summary>
        /// Runs on a callback thread. Exceptions from EndGetResponse, parsing, or downloading the
        /// image are not caught here but in the callback that calls it.
        /// </summary>
        public static void AsyncProcessWebResponse(IAsyncResult Result, HttpWebRequest request , Song.Song Song)
        {
            using (var response = (HttpWebResponse)request.EndGetResponse(Result))
            {
                System.IO.Stream ResponseData = response.GetResponseStream();
                XmlDocument ResponseDataAsXMLDoc = new XmlDocument();
                // With no resolver, no external DTDs or entities are fetched while the reply is
                // loaded.
                ResponseDataAsXMLDoc.XmlResolver = null;
                ResponseDataAsXMLDoc.Load(ResponseData);
                XmlNode oXmlNodeStatus = ResponseDataAsXMLDoc.SelectSingleNode("/lfm");

                // Album and image are read only when the root element reports status "ok"; any
                // other status is only logged.
                if (oXmlNodeStatus.Attributes["status"].Value == "ok")
                {
                    XmlNode oXmlNodeTrackAlbum = ResponseDataAsXMLDoc.SelectSingleNode("/lfm/track/album/title");
                    if (oXmlNodeTrackAlbum != null)
                    {
                        Debug.WriteLine("Audioscrobbler Album Title found: " + oXmlNodeTrackAlbum.InnerText);
                        Song.Album = oXmlNodeTrackAlbum.InnerText;
                    }

                    // Only the image entry whose size attribute is "extralarge" is used; other
                    // sizes are ignored.
                    XmlNode oXmlNodeAlbumImage = ResponseDataAsXMLDoc.SelectSingleNode("/lfm/track/album/image[@size=\"extralarge\"]");
                    if (oXmlNodeAlbumImage != null)
                    {
                        Debug.WriteLine("Audioscrobbler Album Image found: " + oXmlNodeAlbumImage.InnerText);
                        HttpWebRequest oAlbumImageWebRequest = (HttpWebRequest)WebRequest.Create(oXmlNodeAlbumImage.InnerText);
                        // The image is downloaded synchronously on the same callback thread, so
                        // the Song fields below change only after the download finishes.
                        HttpWebResponse oAlbumImageResponse = (HttpWebResponse)oAlbumImageWebRequest.GetResponse();
                        if (oAlbumImageResponse != null)
                        {
                            Debug.WriteLine("Audioscrobbler Album Image download ok.");
                            // Builds a unique name in the temp folder from a random file name
                            // with a .png extension.
                            string SavePath = System.IO.Path.GetTempPath() + Path.GetFileNameWithoutExtension(System.IO.Path.GetRandomFileName()) + ".png";
                            Debug.WriteLine("Audioscrobbler Save Album Image to " + SavePath);
                            System.Drawing.Image oAlbumImage = System.Drawing.Image.FromStream(oAlbumImageResponse.GetResponseStream());
                            Song.AlbumImage = oAlbumImage;
                            // Always saved in PNG format, matching the .png extension chosen
                            // above, whatever format the server sent.
                            oAlbumImage.Save(SavePath, System.Drawing.Imaging.ImageFormat.Png);
                            // The path is set only after Save returns, so AlbumImagePath never
                            // names a partly written file.
                            Song.AlbumImagePath = SavePath;
                            oAlbumImageResponse.Close();
                        }
                    }
                }
                else
                {
                    Debug.WriteLine("AudioScrobbler Response error: " + oXmlNodeStatus.Attributes["status"].Value);
                }
            }
        }

    }

}
