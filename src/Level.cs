using System.Collections.Generic;

namespace LogoQuiz3DAndroid
{
    /// <summary>
    /// One level of a pack; NumCompleted and Total are set by LevelHandler.
    /// </summary>
    public class Level
    {
        public string Name { get; set; }
        public int Needed { get; set; }
        public List<Logo> Logos { get; set; }
        public int NumLevel { get; set; }
        public bool Open { get; set; }
        public int NumCompleted { get; set; }
        public int Total { get; set; }
    }
}
