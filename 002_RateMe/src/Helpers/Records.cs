using System;

namespace RateMe.Helpers
{
    /// <summary>
    /// One vote: Record is the chosen picture, -1 to 3 (3 pictures: 0 to 2; 4 pictures: 0 to 3);
    /// Rate of MaxRate is the same vote as the voter saw it; Response is the text left with it.
    /// </summary>
    public class Records
    {
        public DateTime Date { get; set; }

        public int Record { get; set; }

        public int Rate { get; set; }

        public int MaxRate { get; set; }

        public string Response { get; set; }
    }
}
