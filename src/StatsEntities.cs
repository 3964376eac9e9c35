/*
 * Data shapes for the stats service: two records the game sends and one entry of the high-score
 * list it reads back.
 */
using System;

namespace LogoQuiz3DAndroid
{
    /// <summary>
    /// Usage record sent to the stats service by OnlineStats.InsertWebService (XmlSerializer).
    /// </summary>
    public class UserEntity
    {
        /// <summary>
        /// Every member is a public read-write property, and the class keeps its implicit
        /// parameterless constructor; XmlSerializer needs both to write it.
        /// </summary>
        public string PartitionKey { get; set; }
        public string RowKey { get; set; }
        public string DeviceName { get; set; }
        public string Country { get; set; }
        public string Version { get; set; }
        public int TopScore { get; set; }
        public bool BoolStat1 { get; set; }
        public bool BoolStat2 { get; set; }
        public bool BoolStat3 { get; set; }
        public int IntStat1 { get; set; }
        public int IntStat2 { get; set; }
        public int IntStat3 { get; set; }
        public int IntStat4 { get; set; }
        public int IntStat5 { get; set; }
        public int IntStat6 { get; set; }
        public int IntStat7 { get; set; }
        public int InApp1 { get; set; }
        public int InApp2 { get; set; }
        public int InApp3 { get; set; }
        public int InApp4 { get; set; }
        public string StringStat1 { get; set; }
        public string StringStat2 { get; set; }
        public string StringStat3 { get; set; }
        public string StringStat4 { get; set; }
        public string StringStat5 { get; set; }
        public string StringStat6 { get; set; }
        public string StringStat7 { get; set; }
        public string StringStat8 { get; set; }
        public int GameTime { get; set; }
    }

    /// <summary>
    /// High score sent by OnlineStats.SubmitHighscore (XmlSerializer); RowKey is the device id.
    /// </summary>
    public class HighscoreEntity
    {
        public string PartitionKey { get; set; }
        public string RowKey { get; set; }
        /// <summary>
        /// XmlSerializer writes this as xs:dateTime text.
        /// </summary>
        public DateTime CreationDate { get; set; }
        public string Name { get; set; }
        public int Score { get; set; }
    }

    /// <summary>
    /// One entry of the list the service returns, read by DataContractJsonSerializer.
    /// </summary>
    public class HighScoreMinimum
    {
        /// <summary>
        /// Without a DataContract attribute, DataContractJsonSerializer maps public properties by
        /// name, so the JSON members must be exactly Name, Score and ID, with case matching.
        /// </summary>
        public string Name { get; set; }
        public int Score { get; set; }
        public string ID { get; set; }
    }
}
