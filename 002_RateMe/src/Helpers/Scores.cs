/*
 * A plain holder pairing one double Score with its Date.
 */
using System;

namespace RateMe.Helpers
{
    public class Scores
    {
        public double Score { get; set; }

        public DateTime Date { get; set; }
    }
}
