/*
 * Drives the Statistics screen through Phone. Each test writes votes and settings into the
 * preferences file, runs the app with a list of commands, splits the output into screens and reads
 * single view lines from them. Dates are built from today, so the periods, the custom range, the
 * monthly trend and the export file name all move with the day the tests run. Vote sets each rate
 * to the record plus two, out of five, and the counts read back show that a vote lands in the
 * ScoreN slot whose N is that rate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using RateMe.Helpers;
using Xunit;
using static Tests.Phone;

namespace Tests
{
    public class StatisticsTests
    {
        /// <summary>
        /// Read once when the class loads; every vote and expected date below is derived from it or
        /// from FirstOfMonth.
        /// </summary>
        static readonly DateTime Today = DateTime.Today;
        static readonly DateTime FirstOfMonth = new DateTime(Today.Year, Today.Month, 1);

        /// <summary>Monday of the week Statistics calls this week (a Sunday closes it).</summary>
        static readonly DateTime Monday = Today.AddDays(Today.DayOfWeek == DayOfWeek.Sunday ? -6 : 1 - (int)Today.DayOfWeek);

        /// <summary>
        /// Joins the five quoted counts with commas and uses "-" for a slot whose line is not
        /// printed. A line such as Score3TextView TextView "1" gives 1 in the third place.
        /// </summary>
        static string Counts(string screen) => string.Join(",", Enumerable.Range(1, 5).Select(i => Line(screen, $"Score{i}TextView")?.Split('"')[1] ?? "-"));

        /// <summary>
        /// Takes the quoted text of the score line; it throws if that line is not printed.
        /// </summary>
        static string Score(string screen) => Line(screen, "SelectedPeriodScoreTextView").Split('"')[1];

        [Fact]
        public void EachPeriodCountsItsVotesAndScoresThemAgainstLastWeek()
        {
            using var phone = new Phone();
            // Each vote sits just inside or just outside a period bound: two today, one at noon on
            // last week's Monday, one exactly at the first of the month two months back, one a
            // second before that, and one five months back.
            var votes = new List<Records>
            {
                Vote(Today.AddSeconds(1), 3), Vote(Today.AddSeconds(2), 1), Vote(Monday.AddDays(-7).AddHours(12), 3),
                Vote(FirstOfMonth.AddMonths(-2), -1), Vote(FirstOfMonth.AddMonths(-2).AddSeconds(-1), 2), Vote(FirstOfMonth.AddMonths(-5), 2),
            };
            // A vote at the last second of this week's Monday counts for this week but not for
            // today, so it is only added when Monday is not today; earlierThisWeek carries that
            // into the expected counts and score.
            var earlierThisWeek = Monday < Today ? 1 : 0;
            if (earlierThisWeek == 1) votes.Add(Vote(Monday.AddDays(1).AddSeconds(-1), 0));
            phone.Prefs(Int("ImageCount", 2), Records(votes.ToArray()));
            // screens[0] is the Options launch screen, [1] the default period, and [2] to [5] the
            // spinner choices 1 to 4.
            var screens = Screens(phone.Run("tap OpenStatisticsButton", "select TimePeriodSpinner 1", "select TimePeriodSpinner 2", "select TimePeriodSpinner 3", "select TimePeriodSpinner 4"));

            Assert.Equal("0,0,1,0,1", Counts(screens[1]));
            // On five slots, rate 1 scores 0 and rate 5 scores 100. Today's rates 3 and 5 give 50
            // and 100, averaging 75, and last week's single rate 5 gives 100, hence -25.
            Assert.Equal("75", Score(screens[1]));
            Assert.Equal("IncreaseSinceLastWeekTextView TextView \"-25\"", Line(screens[1], "IncreaseSinceLastWeekTextView"));
            Assert.Equal("PerformanceImageView AppCompatImageView image=sun_small", Line(screens[1], "PerformanceImageView"));
            Assert.Equal($"0,{earlierThisWeek},1,0,1", Counts(screens[2]));
            // The extra rate-2 vote adds 25: (25 + 50 + 100) / 3 = 58.3, shown as 58.
            Assert.Equal(earlierThisWeek == 1 ? "58" : "75", Score(screens[2]));
            // Only the first slot is asserted, which shows that the rate-1 vote two months back
            // falls outside period 2.
            Assert.StartsWith("0,", Counts(screens[3]));
            // Period 3 takes in last week's vote and the rate-1 vote exactly at the first of the
            // month two months back, but not the rate-4 vote one second earlier.
            Assert.Equal($"1,{earlierThisWeek},1,0,2", Counts(screens[4]));
            // Last 6 months also takes that earlier second and the vote five months back, raising
            // the fourth slot to 2.
            Assert.Equal($"1,{earlierThisWeek},1,2,2", Counts(screens[5]));
            // A fresh run opens Statistics with the period chosen in the previous run still
            // selected.
            Assert.Equal("TimePeriodSpinner Spinner #4 \"Last 6 months\"", Line(phone.Run("tap OpenStatisticsButton"), "TimePeriodSpinner"));
        }

        /// <summary>
        /// With ImageCount 0, Score2 to Score4 are shown and Score5 is hidden; with ImageCount 1,
        /// Score2 to Score5 are shown. In both cases the best vote and the rate-2 vote are the top
        /// and bottom shown slots, scoring 100 and 0 and averaging 50.
        /// </summary>
        [Theory]
        [InlineData(0, 2, "-,1,0,1,(invisible)", "50")]
        [InlineData(1, 3, "-,1,0,0,1", "50")]
        public void TheImageCountSetsTheSlotsShownAndTheScoreScale(int imageCount, int best, string counts, string score)
        {
            using var phone = new Phone();
            phone.Prefs(Int("ImageCount", imageCount), Records(Vote(Today.AddSeconds(1), best), Vote(Today.AddSeconds(2), 0)));
            var screen = Screens(phone.Run("tap OpenStatisticsButton"))[1];
            // Score1TextView is printed as hidden with ImageCount 0 but is absent from the output
            // with ImageCount 1.
            Assert.Equal(imageCount == 0 ? "Score1TextView TextView \"0\" (invisible)" : null, Line(screen, "Score1TextView"));
            // Each of Score2 to Score5 becomes its quoted count or the word (invisible), so a
            // hidden slot shows up in the expected string.
            var shown = string.Join(",", Enumerable.Range(2, 4).Select(i => Line(screen, $"Score{i}TextView")).Select(l => l.EndsWith("(invisible)") ? "(invisible)" : l.Split('"')[1]));
            Assert.Equal(counts, "-," + shown);
            Assert.Equal(score, Score(screen));
        }

        [Fact]
        public void TheCustomRangeIsSetWithThePickersAndTakesItsBoundsIn()
        {
            using var phone = new Phone();
            var (first, second) = (Today.AddDays(-10), Today.AddDays(-5));
            phone.Prefs(Int("ImageCount", 2), Records(Vote(first.AddHours(10), 0), Vote(second.AddHours(10), 1), Vote(second.AddHours(20), 2), Vote(Today.AddDays(-1).AddHours(10), 3)));
            var day = $"{second:yyyy-MM-dd}";
            // screens[2] is the custom period. Then the From date picker and its value are [3] and
            // [4], the To date [5] and [6], the To time [7] and [8], the From time [9] and [10],
            // and the From time reopened [11].
            var screens = Screens(phone.Run("tap OpenStatisticsButton", "select TimePeriodSpinner 5", "tap ScoreDateFromButton", $"date {day}",
                "tap ScoreDateToButton", $"date {day}", "tap ScoreTimeToButton", "time 12:00", "tap ScoreTimeFromButton", "time 10:00", "tap ScoreTimeFromButton"));

            // The date buttons are not printed until the custom period is chosen. From then starts
            // at the earliest vote's day, so all four votes count.
            Assert.Null(Line(screens[1], "ScoreDateFromButton"));
            Assert.Equal($"ScoreDateFromButton Button \"{first.ToShortDateString()}\"", Line(screens[2], "ScoreDateFromButton"));
            Assert.Equal("0,1,1,1,1", Counts(screens[2]));
            Assert.Contains($"-- date picker: {first:yyyy-MM-dd} --", screens[3]);
            // Setting From to five days back drops only the vote from ten days back.
            Assert.Equal("0,0,1,1,1", Counts(screens[4]));
            Assert.Contains($"-- date picker: {Today:yyyy-MM-dd} --", screens[5]);
            // The To picker opens at today. Setting it to the same day still counts that day's
            // 20:00 vote, so only yesterday's vote drops.
            Assert.Equal("0,0,1,1,0", Counts(screens[6]));
            // The end time starts at 23:59; moving it to 12:00 drops the 20:00 vote.
            Assert.Contains("-- time picker: 23:59 --", screens[7]);
            Assert.Equal("0,0,1,0,0", Counts(screens[8]));
            // A From time of 10:00 still counts the vote made at exactly 10:00, and reopening the
            // picker shows the chosen 10:00.
            Assert.Equal("0,0,1,0,0", Counts(screens[10]));
            Assert.Contains("-- time picker: 10:00 --", screens[11]);
        }

        [Fact]
        public void TheTrendShowsEachMonthsOwnScore()
        {
            using var phone = new Phone();
            phone.Prefs(Int("ImageCount", 2), Records(Vote(FirstOfMonth.AddHours(1), 3), Vote(FirstOfMonth.AddMonths(-1).AddHours(1), -1), Vote(FirstOfMonth.AddMonths(-2).AddHours(1), 1)));
            var months = Enumerable.Range(0, 6).Select(i => FirstOfMonth.AddMonths(-i).ToString("MMM", CultureInfo.InvariantCulture)).ToList();
            // Each month's point scores that month's votes alone: rate 5 gives 100, rate 1 gives
            // 0, rate 3 gives 50, and months with no votes show 0. The current month is listed
            // first.
            Assert.Equal($"PerformanceTrendChart ChartView LineChart [{months[0]}=100 {months[1]}=0 {months[2]}=50 {months[3]}=0 {months[4]}=0 {months[5]}=0]",
                Line(phone.Run("tap OpenStatisticsButton"), "PerformanceTrendChart"));
        }

        [Fact]
        public void ExportWithNoRecordsOnlySaysSo()
        {
            using var phone = new Phone();
            // With no records the export stops at a toast and never requests the storage
            // permission.
            var output = phone.Run("tap OpenStatisticsButton", "tap ExportButton");
            Assert.Contains("toast: No results to export", output);
            Assert.DoesNotContain("-- permission", output);
        }

        [Theory]
        [InlineData(0, "1,0,1", "50")]
        [InlineData(1, "1,0,1,0", "33")]
        [InlineData(2, "1,1,0,1,0", "33")]
        public void ExportAsksForThePermissionThenWritesTheFileOnce(int imageCount, string totals, string monthScore)
        {
            using var phone = new Phone();
            phone.Prefs(Int("ImageCount", imageCount), Records(Vote(Today.AddHours(1), -1), Vote(Today.AddHours(2), 0), Vote(Today.AddHours(3), 2, "hello")));
            // The first tap asks for the permission, allow writes the file, and the next tap finds
            // it already there. The name carries the period's start and end, here both today.
            var screens = Screens(phone.Run("tap OpenStatisticsButton", "tap ExportButton", "allow", "tap ExportButton", "tap ExportButton"));
            var file = Path.Combine(phone.Dir, "external", "Android", "data", "com.example.rateme", "files", $"Scores_{Today:MM-dd-yyyy}_{Today:MM-dd-yyyy}.xml");

            Assert.Contains("-- permission: android.permission.WRITE_EXTERNAL_STORAGE --", screens[2]);
            Assert.Contains($"snackbar: Results saved to {file} [OK]", screens[3]);
            Assert.Contains($"snackbar: File already exists: {file} [OK]", screens[4]);
            var export = new DataSet();
            export.ReadXml(file);
            var records = export.Tables["Records"];
            // The Records table has one column per shown slot plus a label column, whose last row
            // holds Total. The last slot column is named Record n/n, n being the slot count.
            Assert.Equal(imageCount + 4, records.Columns.Count);
            Assert.Equal($"Record {imageCount + 3}/{imageCount + 3}", records.Columns[imageCount + 3].ColumnName);
            Assert.Equal("Total," + totals, string.Join(",", records.Rows[records.Rows.Count - 1].ItemArray));
            Assert.Equal($"{Today.Month}/{Today.Year},{monthScore}", string.Join(",", export.Tables["Monthly Scores"].Rows[0].ItemArray));
            // The first column of the Reviews row is skipped; the rest gives the vote's rate over
            // its maximum and its response text.
            Assert.Equal("4/5,hello", string.Join(",", export.Tables["Reviews"].Rows[0].ItemArray.Skip(1)));
        }

        [Fact]
        public void ExportAfterADenialAsksAgainFromTheRationaleSnackbar()
        {
            using var phone = new Phone();
            phone.Prefs(Records(Vote(Today.AddHours(1), 0)));
            // After a denial the rationale snackbar appears and the next tap does not ask on its
            // own. The snackbar's action asks again, and after allow the last tap writes the file.
            var screens = Screens(phone.Run("tap OpenStatisticsButton", "tap ExportButton", "deny", "tap ExportButton", "snackbar", "allow", "tap ExportButton"));

            Assert.Contains("snackbar: Storage permission is needed to export results [OK]", screens[3]);
            Assert.DoesNotContain("-- permission", screens[4]);
            Assert.Contains("-- permission: android.permission.WRITE_EXTERNAL_STORAGE --", screens[5]);
            Assert.Contains("snackbar: Results saved to", screens[6]);
            Assert.True(File.Exists(Path.Combine(phone.Dir, "external", "Android", "data", "com.example.rateme", "files", $"Scores_{Today:MM-dd-yyyy}_{Today:MM-dd-yyyy}.xml")));
        }

        [Fact]
        public void DeleteAllRecordsAfterTheConfirmation()
        {
            using var phone = new Phone();
            phone.Prefs(Records(Vote(Today.AddSeconds(1), 1, "fine")));
            // Cancel keeps the record, as the one response still counted shows. Yes deletes, shows
            // a toast and returns to Options, and reopening shows empty counts.
            var screens = Screens(phone.Run("tap OpenStatisticsButton", "tap DeleteAllRecordsButton", "button negative", "tap DeleteAllRecordsButton", "button positive", "tap OpenStatisticsButton"));
            Assert.Contains("[positive: Yes, delete] [negative: Cancel]", screens[2]);
            Assert.Equal("1 response", Line(screens[3], "ShowResponsesDescriptionTextView").Split('"')[1]);
            Assert.Contains("toast: All records deleted", screens[4]);
            Assert.StartsWith("== Options ==", screens[5]);
            Assert.Equal("0,0,0,0,0", Counts(screens[6]));
            Assert.Equal("0 responses", Line(screens[6], "ShowResponsesDescriptionTextView").Split('"')[1]);
        }

        [Fact]
        public void APasswordIsStoredAsANumberAndRemoved()
        {
            using var phone = new Phone();
            // Typing 12a34 stores the number 1234 in Passwords as JSON.
            var screens = Screens(phone.Run("tap OpenStatisticsButton", "tap passwordButton", "type - 12a34", "button positive"));
            Assert.Equal("userinput EditText \"\" (hint: Password)", Line(screens[2], "userinput"));
            Assert.Equal("[{\"Password\":1234}]", phone.Pref("Passwords"));

            // On the later run the switch starts on. One tap removes the password and empties the
            // entry, and confirming an empty field on the next tap is refused, leaving the switch
            // off.
            var output = phone.Run("tap OpenStatisticsButton", "tap passwordButton", "tap passwordButton", "button positive");
            screens = Screens(output);
            Assert.Equal("passwordButton Switch \"Password\" [on]", Line(screens[1], "passwordButton"));
            Assert.Contains("toast: Password removed", screens[1]);
            Assert.Equal("", phone.Pref("Passwords"));
            Assert.Contains("toast: Password cannot be empty", screens[3]);
            Assert.Equal("passwordButton Switch \"Password\" [off]", Line(screens[4], "passwordButton"));
        }

        [Fact]
        public void TheResponsesShowNewestFirst()
        {
            using var phone = new Phone();
            Assert.Contains("toast: No responses yet", phone.Run("tap OpenStatisticsButton", "tap ShowResponsesButton"));

            var (older, newer) = (Today.AddDays(-3).AddHours(9), Today.AddHours(8));
            phone.Prefs(Records(Vote(older, 0, "slow"), Vote(newer, 3, "great"), Vote(newer, 2)));
            var dialog = Screens(phone.Run("tap OpenStatisticsButton", "tap ShowResponsesButton"))[2];
            // Only votes with a response are listed, newest first, each as date, time, rate out of
            // five and text. The rate-4 vote at the same time has no response and is absent.
            Assert.Contains($"  message: {newer.ToShortDateString()} {newer.ToShortTimeString()}  5/5  great\n    {older.ToShortDateString()} {older.ToShortTimeString()}  2/5  slow\n[positive: OK]", dialog);
        }

        [Fact]
        public void TheRatePromptComesAfterItsWaitAndDoublesItOnLater()
        {
            using var phone = new Phone();
            phone.Prefs(Int("ReviewHolderHasBeenLoadedTimes", 14));
            // Starting the counter at 14, the first Statistics open shows no prompt and the second
            // does. Later then leaves the counter at 16 and the wait at 30.
            var screens = Screens(phone.Run("tap OpenStatisticsButton", "back", "tap OpenStatisticsButton", "button negative"));
            Assert.DoesNotContain("-- dialog", screens[1]);
            Assert.Contains("-- dialog: Rate this app --\n  message: Enjoying the app? Please rate it.\n[positive: Sure] [negative: Later]\n", screens[3]);
            Assert.Equal(("16", "30"), (phone.Pref("ReviewHolderHasBeenLoadedTimes"), phone.Pref("ReviewShowAfterTimes")));

            // With the counter at 29, the next open shows no prompt and the one after shows it
            // with the extra Don't bother me button. Sure opens the store page, and a further open
            // shows no prompt.
            phone.Prefs(Int("ReviewHolderHasBeenLoadedTimes", 29));
            Assert.DoesNotContain("-- dialog", phone.Run("tap OpenStatisticsButton"));
            var output = phone.Run("tap OpenStatisticsButton", "button positive", "back", "tap OpenStatisticsButton");
            Assert.Contains("[positive: Sure] [negative: Later] [neutral: Don't bother me]", output);
            Assert.Contains("store review page: com.example.rateme", output);
            Assert.Single(Screens(output), s => s.Contains("-- dialog"));
        }

        [Fact]
        public void DontBotherMeEndsThePrompt()
        {
            using var phone = new Phone();
            phone.Prefs(Int("ReviewHolderHasBeenLoadedTimes", 29), Int("ReviewShowAfterTimes", 15));
            // Don't bother me sets ReviewClickedOrIgnored to true, and reopening Statistics shows
            // no further prompt even though the count is past the wait of 15.
            var output = phone.Run("tap OpenStatisticsButton", "button neutral", "back", "tap OpenStatisticsButton");
            Assert.Single(Screens(output), s => s.Contains("-- dialog: Rate this app"));
            Assert.Equal("true", phone.Pref("ReviewClickedOrIgnored"));
        }

        [Fact]
        public void ThePendingPurchasesCheckFindsNoneWithTheUnpaidStore()
        {
            using var phone = new Phone();
            phone.Prefs(new System.Xml.Linq.XElement("boolean", new System.Xml.Linq.XAttribute("name", "PendingPurchasesRequested"), new System.Xml.Linq.XAttribute("value", "true")));
            // With the pending-purchases flag set, opening Statistics shows no toast and clears
            // the flag.
            Assert.DoesNotContain("toast:", phone.Run("tap OpenStatisticsButton"));
            Assert.Equal("false", phone.Pref("PendingPurchasesRequested"));
        }

        [Fact]
        public void TheMenuOpensOptionsAndTheUpArrowAndBackClose()
        {
            using var phone = new Phone();
            var screens = Screens(phone.Run("tap OpenStatisticsButton", "menu optionsMenu", "back", "menu home", "tap OpenStatisticsButton", "back", "back", "show"));
            // Each screen is cut down to its title by dropping the leading "== " and everything
            // from the next " ==".
            Assert.Equal(new[] { "Options", "Statistics", "Options", "Statistics", "Options", "Statistics", "Options" }, screens.Select(s => s.Split(" ==")[0].Substring(3)));
        }
    }
}
