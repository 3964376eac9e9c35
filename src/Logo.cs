using System;
using System.Collections.Generic;

namespace LogoQuiz3DAndroid
{
    public class Logo
    {
        public enum CorrectEntered
        {
            False,
            Correct,
            Almost
        }

        public int ID { get; set; }
        public string Image { get; set; }
        public string Hint1 { get; set; }
        public string Hint2 { get; set; }
        public List<string> Titles { get; set; }
        public bool Hint1Open { get; set; }
        public bool Hint2Open { get; set; }
        public bool HintResolveOpen { get; set; }
        public bool Completed { get; set; }

        /// <summary>
        /// Correct when the entry equals one of the titles, ignoring case and surrounding spaces;
        /// Almost when it is within two edits of one of them; otherwise False.
        /// </summary>
        public CorrectEntered IsTitleCorrect(string entered)
        {
            var entry = entered.Trim().ToLowerInvariant();
            var almost = false;
            foreach (var title in Titles)
            {
                var expected = title.Trim().ToLowerInvariant();
                if (entry == expected)
                    return CorrectEntered.Correct;
                if (LevenshteinDistance.Compute(entry, expected, 2) <= 2)
                    almost = true;
            }
            return almost ? CorrectEntered.Almost : CorrectEntered.False;
        }
    }
}
