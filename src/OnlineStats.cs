/*
 * Reports the game's state to a remote stats service over HTTP and fetches the high-score list
 * back. Usage and high-score records are serialized to XML with XmlSerializer, encrypted by
 * AESEncryption and Base64-encoded. Usage records go as a form field on a POST; high scores go
 * URL-encoded in a GET query string. Both carry a per-install identifier that GetDeviceID reads
 * from a file in the personal folder, writing that file first if it is absent, and caches in a
 * static field. The high-score response is read as JSON into HighScoreArray and turned into three
 * text columns for the Leaderboards activity.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Android;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using String = System.String;
using Uri = Android.Net.Uri;

namespace LogoQuiz3DAndroid
{
    /// <summary>
    /// Sends usage, high-score and error reports to the stats service. Network failures of usage
    /// and error reports are swallowed; a failed high-score submit is passed on to its caller.
    /// </summary>
    public class OnlineStats
    {
        /// <summary>
        /// Cached device id. It stays null while the installation file can't be read, so each later
        /// GetDeviceID call retries the file.
        /// </summary>
        private static string sID = null;
        private const string SettingsFile = "INSTALLATION";
        /// <summary>
        /// Resolved once, when the class is first used.
        /// </summary>
        private static string SettingsDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        /// <summary>
        /// The stats service's address: environment variable STATS_SERVER, else the game's own.
        /// </summary>
        private static string ServerAddress
        {
            get { return Environment.GetEnvironmentVariable("STATS_SERVER") ?? "https://stats.example"; }
        }

        /// <summary>
        /// Filled only by a SubmitHighscore call that gets and parses a response; null until then.
        /// </summary>
        public static HighScoreMinimum[] HighScoreArray { get; private set; }

        public static bool HighscoreSubmitted { get; set; }

        /// <summary>
        /// Record that someone is using our application
        /// </summary>
        public static void InsertWebService(int isStart)
        {
            var user = new UserEntity();
            // The country comes from the device's default Java locale and may be empty when the
            // locale has no region.
            var locale = Java.Util.Locale.Default;
            var country = locale.Country;
	    user.DeviceName = Android.OS.Build.Model;
            user.PartitionKey = Config.InstallDate;
            user.RowKey = GetDeviceID();
            user.Country = country;
            user.Version = "2.04";
            user.TopScore = Config.TotalTitlesCompleted;
            user.BoolStat1 = Config.IsAdRemoved;
            user.BoolStat2 = Config.HasRated;
            user.BoolStat3 = Config.HasLikedFB;
            user.IntStat1 = Config.TotalPurchasedCoins;
            user.IntStat2 = Config.FalseTitlesEntered;
            user.IntStat3 = Config.AlmostTitlesEntered;
            // Stats 4 and 5 and string stats 2 to 8 are sent as 0 or empty on every call.
            user.IntStat4 = 0;
            user.IntStat5 = 0;
            user.IntStat6 = Config.InGameBannerClicked;
            user.IntStat7 = Config.MoreGamesBannerClicked;
            user.InApp1 = Config.TotalInAppPurchase1;
            user.InApp2 = Config.TotalInAppPurchase2;
            user.InApp3 = Config.TotalInAppPurchase3;
            user.InApp4 = Config.TotalInAppPurchase4;
            // The only string stat with content: the completed-items string from LevelHandler.
            user.StringStat1 = LevelHandler.GetItemsCompletedString();
            user.StringStat2 = string.Empty;
            user.StringStat3 = string.Empty;
            user.StringStat4 = string.Empty;
            user.StringStat5 = string.Empty;
            user.StringStat6 = string.Empty;
            user.StringStat7 = string.Empty;
            user.StringStat8 = string.Empty;
            user.GameTime = Config.TotalGameTime;

            //PartitionKey & RowKey are KEY indexes

            // We are using a XMLSerializer
            var stringwriter = new StringWriter();

            var serializer = new XmlSerializer(typeof(UserEntity));
            serializer.Serialize(stringwriter, user);
            var xml = stringwriter.ToString();

            var bytes = AESEncryption.Encrypt(xml);
            // The encrypted bytes are Base64-encoded so they can travel as text in a form field.
            var encryptedXml = Convert.ToBase64String(bytes);

            // isStart is written into the query as a number; only the encrypted record goes in the
            // POST body.
            var uri = ServerAddress + "/Register/Submit?isStart=" + isStart + "&gameName=LogoQuiz&OS=Android";
            SubmitToWebservice(uri, encryptedXml);
        }

        /// <summary>
        /// Submit to the server
        /// </summary>
        /// <param name="uri"></param>
        private static async void SubmitToWebservice(string uri, string data)
        {
            // Because the method is async void, callers can't await it or observe failures, and
            // InsertWebService returns once the POST starts awaiting. A new HttpClient is created
            // per call and disposed when the method ends.
            using var client = new HttpClient();

            try
            {
                HttpContent content = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("data", data)
      
            });

               // The response is disposed without being inspected, and any exception, including a
               // network failure, is caught and ignored.
               using var response = await client.PostAsync(uri, content);
            }
            catch (Exception)
            {
            }
           

        }

        //Gets an unique deviceId
        public static string GetDeviceID()
        {
            // The file is touched only on calls that find sID still null.
            if (sID == null)
            {
                // Installation file
                var installation = Path.Combine(SettingsDir, SettingsFile);

                // Check if installation file exist
                if (!File.Exists(installation))
                {
                    // Creates a new installation file
                    WriteInstallationFile(installation);
                }

                // Read and asign file
                sID = ReadInstallationFile(installation);
            }
            // Can return null when the installation file could not be read.
            return sID;
        }

        /// <summary>
        /// Submits highscore
        /// </summary>
        /// <param name="name"></param>
        /// <param name="highscore"></param>
        public static async Task SubmitHighscore(string name, int highscore, Leaderboards activity)
        {
            // The name is passed through StringTool.Truncate with a limit of 11.
            name = StringTool.Truncate(name, 11);
            HighscoreSubmitted = false;
            var id = GetDeviceID();
            // RowKey is the per-install id, the same value later matched against the IDs in the
            // returned list.
            var row = new HighscoreEntity
            {
                CreationDate = DateTime.Now,
                Name = name,
                Score = highscore,
                PartitionKey = "3DLogoQuizAndroid",
                RowKey = id
            };

            var xml = new StringWriter();

            var serializer = new XmlSerializer(typeof (HighscoreEntity));
            serializer.Serialize(xml, row);
            var xmlString = xml.ToString();

            var encrypted = AESEncryption.Encrypt(xmlString);
            // Base64 can contain '+', '/' and '=', so it is URL-encoded before going into the
            // query string.
            var encryptedBase64 = WebUtility.UrlEncode(System.Convert.ToBase64String(encrypted));

            var uri = ServerAddress + "/Highscore/SubmitUniqueWithListReturn?data=" + encryptedBase64;


            // Each column starts with its header and a blank line, and the rows are appended below
            // it one line each.
            var col1 = "Position" + Environment.NewLine + Environment.NewLine;
            var col2 = "Name" + Environment.NewLine + Environment.NewLine;
            var col3 = "Score" + Environment.NewLine + Environment.NewLine;
           

            using var client = new HttpClient();

            try
            {
                using HttpResponseMessage response = await client.GetAsync(new System.Uri(uri));
                // The body is parsed as JSON without checking the HTTP status; a body that isn't a
                // HighScoreMinimum array makes ReadObject throw, and that exception is rethrown
                // below.
                Stream stream = await response.Content.ReadAsStreamAsync();
                
                var ser = new DataContractJsonSerializer(typeof(HighScoreMinimum[]));
                HighScoreArray = (HighScoreMinimum[])ser.ReadObject(stream);

                

                // Stays 0 when this device's id is not in the list. For example, if the third
                // entry's ID matches, position becomes 3; if several entries match, the last one
                // wins.
                int position = 0;
                var tempID = GetDeviceID();
                
                int pos = 1;
                foreach (var item in HighScoreArray)
                {
                    col1 += pos + ". " + Environment.NewLine;
                    // Line breaks are stripped from names so each entry takes exactly one line and
                    // the three columns stay aligned row by row.
                    col2 += item.Name.Replace(Environment.NewLine,"") + Environment.NewLine;
                    col3 += item.Score + Environment.NewLine;

                    
                    if (string.Compare(tempID, item.ID) == 0)
                    {
                        position = pos;
                    }

                    pos++;
                }
               

                // Posted through RunOnUiThread so UpdateUI runs on the UI thread, whichever thread
                // resumes after the awaits.
                activity.RunOnUiThread(() =>
                {
                    activity.UpdateUI(col1, col2, col3, position);
                });

            }
            catch (Exception)
            {
                // The caller re-enables its change button when the submit fails.
                throw;
            }
        }

        /// <summary>
        /// Submit an error to the server
        /// </summary>
        /// <param name="msg"></param>
        public static async void SubmitError(string msg)
        {
            // Like SubmitToWebservice, this is async void and fire-and-forget; failures are
            // swallowed below.
            using var client = new HttpClient();

            // The message is URL-encoded so any text survives as a query value.
            var uri = ServerAddress + "/Error/Submit?Message=" + WebUtility.UrlEncode(msg) + "&PartitionKey=LogoQuizAndroid";


            try
            {
                using var response = await client.GetAsync(uri);
            }
            catch (Exception)
            {
                
            }

        }
        //Read installation file
        private static String ReadInstallationFile(String installation)
        {
            try
            {
                

                // Returns the whole file content untrimmed.
                return System.IO.File.ReadAllText(installation);

            }
            catch (Exception)
            {

                // We do nothing because we can live with this
            }
            // Reached only when the read threw.
            return null;
        }

        /// <summary>
        /// Writes installation file
        /// </summary>
        /// <param name="installation"></param>
        private static void WriteInstallationFile(String installation)
        {
            try
            {
                using (FileStream stream = new FileStream(installation, FileMode.Create, FileAccess.Write))
                {
                    // A random UUID string is 36 ASCII characters, so id.Length equals the number
                    // of bytes produced.
                    String id = Java.Util.UUID.RandomUUID().ToString();
                    byte[] utf8 = Encoding.ASCII.GetBytes(id);

                    stream.Write(utf8, 0, id.Length);
                }
            }
            catch (Exception)
            {
                // We do nothing because we can live with this
            }
            
        }
    }
}
