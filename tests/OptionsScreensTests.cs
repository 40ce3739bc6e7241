/*
 * Runs the app's option screens through Phone, a text host. Each test stores preferences, plays a
 * script of commands (tap, type, button, file, select, back, menu), splits the printed output with
 * Screens and checks single widget lines with Line and stored values with Pref. The picture
 * helpers write files into the phone's directory, so that image preferences and picker answers can
 * name a readable, missing, undecodable or oversized image. Each test builds and disposes its own
 * Phone, so no test shares state with another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using SkiaSharp;
using Xunit;
using static Tests.Phone;

namespace Tests
{
    public class OptionsScreensTests
    {
        /// <summary>
        /// Writes a 3 x 3 teal PNG that decodes normally and returns its full path, so a preference
        /// or a `file` command can name a real image.
        /// </summary>
        static string Picture(Phone phone, string name)
        {
            var path = Path.Combine(phone.Dir, name);
            using var bitmap = new SKBitmap(3, 3);
            bitmap.Erase(SKColors.Teal);
            using var file = File.Create(path);
            bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
            return path;
        }

        /// <summary>A file that is no image: decoding it gives null.</summary>
        static string Broken(Phone phone)
        {
            var path = Path.Combine(phone.Dir, "broken.png");
            File.WriteAllText(path, "not an image");
            return path;
        }

        /// <summary>A PNG that says it has 20000 x 20000 pixels, more than a phone's heap holds.</summary>
        static string HugePicture(Phone phone)
        {
            // Builds one PNG chunk: the 4-byte big-endian data length, then the type and data,
            // then the CRC-32 of type and data. The CRC uses the reflected polynomial 0xEDB88320,
            // starts at all ones and is inverted at the end, as PNG requires.
            static byte[] Chunk(string type, byte[] data)
            {
                var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
                var crc = 0xFFFFFFFFu;
                foreach (var b in body)
                {
                    crc ^= b;
                    for (var k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
                return BigEndian((uint)data.Length).Concat(body).Concat(BigEndian(~crc)).ToArray();
            }
            static byte[] BigEndian(uint v) => BitConverter.GetBytes(v).Reverse().ToArray();
            var pixels = new MemoryStream();
            // The IDAT data is only 1000 zero bytes, zlib-compressed. A full 20000 x 20000 RGBA
            // image would need 20000 rows of 1 + 80000 bytes, so the file stays tiny while the
            // size it declares comes to about 1.6 GB.
            using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true)) z.Write(new byte[1000]);
            var path = Path.Combine(phone.Dir, "huge.png");
            // The PNG signature comes first. It is followed by an IHDR of width and height 20000,
            // bit depth 8, colour type 6 (RGBA), and compression, filter and interlace all 0.
            File.WriteAllBytes(path, new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }
                .Concat(Chunk("IHDR", BigEndian(20000).Concat(BigEndian(20000)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray()))
                .Concat(Chunk("IDAT", pixels.ToArray())).Concat(Chunk("IEND", new byte[0])).ToArray());
            return path;
        }

        [Fact]
        public void LabelsAreStoredAtEachKeystrokeCutAt50AndShownAgain()
        {
            using var phone = new Phone();
            phone.Prefs(Int("ImageCount", 2));
            // Ten digits six times give 60 characters. The stored AngryText and the field shown
            // after leaving and reopening must both be the first 50, while the short SmilingText
            // is kept whole.
            var long60 = string.Concat(Enumerable.Repeat("0123456789", 6));
            var screens = Screens(phone.Run("tap OpenTextOptionsButton", $"type AngryTextEditText {long60}", "type SmilingTextEditText Yay", "menu home", "tap OpenTextOptionsButton"));
            Assert.Equal(long60.Substring(0, 50), phone.Pref("AngryText"));
            Assert.Equal("Yay", phone.Pref("SmilingText"));
            // screens[4] must be the main options screen reached by `menu home`, so screens[5] is
            // the text options screen opened afresh, showing what was stored.
            Assert.StartsWith("== Options ==", screens[4]);
            Assert.Equal($"AngryTextEditText EditText \"{long60.Substring(0, 50)}\"", Line(screens[5], "AngryTextEditText"));
            Assert.Equal("SmilingTextEditText EditText \"Yay\"", Line(screens[5], "SmilingTextEditText"));
        }

        [Fact]
        public void TheMessagesChangeInADialogWithinTheirLengthsAndCancelKeepsThem()
        {
            using var phone = new Phone();
            // The string is 320 characters long. The thanks message is cut to 100 and the
            // one-more-step message to 300. Typing Never and pressing negative must leave both the
            // thanks text and its repeat_all preference at those first 100 characters.
            var long320 = string.Concat(Enumerable.Repeat("abcdefghij", 32));
            var screens = Screens(phone.Run("tap OpenTextOptionsButton", "tap ChangeMessageButton", $"type - {long320}", "button positive",
                "tap ChangeOneMoreStepMessageButton", $"type - {long320}", "button positive", "tap ChangeMessageButton", "type - Never", "button negative"));
            // The dialog's field starts empty, whatever the message held before.
            Assert.Contains("-- dialog: Enter the new text --\n  - EditText \"\" (hint: Enter text)\n[positive: Save] [negative: Cancel]", screens[2]);
            Assert.Contains("toast: Message saved", screens[3]);
            Assert.Equal($"textView_Thanks TextView \"{long320.Substring(0, 100)}\"", Line(screens[4], "textView_Thanks"));
            Assert.Equal($"textView_OneMoreStep TextView \"{long320.Substring(0, 300)}\"", Line(screens[7], "textView_OneMoreStep"));
            Assert.Equal(Line(screens[7], "textView_Thanks"), Line(screens[10], "textView_Thanks"));
            Assert.Equal(long320.Substring(0, 100), phone.Pref("repeat_all"));
        }

        [Fact]
        public void ResetClearsTheTextsAfterTheConfirmationAndCloses()
        {
            using var phone = new Phone();
            phone.Prefs(Text("SadText", "Meh"), Text("repeat_all", "Merci"), Text("Please_Vote", "Tell us more"));
            // SaveOptionsButton asks for confirmation here. Negative keeps the texts, so SadText
            // still shows Meh. Positive clears them, toasts and returns to the options screen.
            var screens = Screens(phone.Run("tap OpenTextOptionsButton", "tap SaveOptionsButton", "button negative", "tap SaveOptionsButton", "button positive"));
            Assert.Contains("  message: Reset all texts?\n[positive: Yes] [negative: Cancel]", screens[2]);
            Assert.Equal("SadTextEditText EditText \"Meh\"", Line(screens[3], "SadTextEditText"));
            Assert.Contains("toast: Reset complete", screens[4]);
            Assert.StartsWith("== Options ==", screens[5]);
            // Reset empties SadText and Please_Vote but puts repeat_all back to Thanks for Rating
            // instead of emptying it.
            Assert.Equal(("", "Thanks for Rating", ""), (phone.Pref("SadText"), phone.Pref("repeat_all"), phone.Pref("Please_Vote")));
        }

        /// <summary>
        /// With ImageCount 0, neither Button_1 nor Button_5 is shown; 1 adds only Button_5, and 2
        /// shows both. Button_4 is expected at every count, and the matching switches on the
        /// resource options screen follow the same pattern.
        /// </summary>
        [Theory]
        [InlineData(0, false, false)]
        [InlineData(1, false, true)]
        [InlineData(2, true, true)]
        public void TheImageCountSetsTheButtonSlotsShown(int imageCount, bool first, bool fifth)
        {
            using var phone = new Phone();
            phone.Prefs(Int("ImageCount", imageCount));
            var screens = Screens(phone.Run("tap OpenTextOptionsButton", "back", "tap OpenResourceOptionsButton"));
            Assert.Equal((first, fifth), (Line(screens[1], "Button_1") != null, Line(screens[1], "Button_5") != null));
            Assert.Equal((first, fifth), (Line(screens[3], "button1Switch") != null, Line(screens[3], "button5Switch") != null));
            Assert.NotNull(Line(screens[1], "Button_4"));
        }

        [Fact]
        public void AStoredImageShowsOnEveryScreenAndOneWhoseFileIsGoneIsCleared()
        {
            using var phone = new Phone();
            // Button2 names a readable picture, Button3 a file that does not exist, and Button4
            // and Statistics the undecodable file. Only Button2's image may show; the other three
            // preferences must be emptied and their slots fall back to the built-in icons.
            phone.Prefs(Int("ImageCount", 2), Text("Button2ImageURI", Picture(phone, "mine.png")), Text("Button3ImageURI", Path.Combine(phone.Dir, "gone.png")),
                Text("Button4ImageURI", Broken(phone)), Text("StatisticsImageURI", Broken(phone)));
            var screens = Screens(phone.Run("tap OpenTextOptionsButton", "back", "tap OpenStatisticsButton", "back", "tap OpenResourceOptionsButton"));
            Assert.Equal("rateMeImageView_Unhappy AppCompatImageView image=file:mine.png", Line(screens[1], "rateMeImageView_Unhappy"));
            Assert.Equal("rateMeImageView_Happy AppCompatImageView image=ic_emojis_20", Line(screens[1], "rateMeImageView_Happy"));
            Assert.Equal("rateMeImageView_Satisfied AppCompatImageView image=ic_emojis_4", Line(screens[1], "rateMeImageView_Satisfied"));
            Assert.Equal(("", "", ""), (phone.Pref("Button3ImageURI"), phone.Pref("Button4ImageURI"), phone.Pref("StatisticsImageURI")));
            Assert.Equal("statisticsSwitch Switch \"Statistics image\" [off]", Line(screens[5], "statisticsSwitch"));
            Assert.Equal("Score2ImageView AppCompatImageView image=file:mine.png", Line(screens[3], "Score2ImageView"));
            Assert.Equal("Score3ImageView AppCompatImageView image=ic_emojis_20", Line(screens[3], "Score3ImageView"));
            Assert.Equal("button2Switch Switch \"Button 2\" [on]", Line(screens[5], "button2Switch"));
            Assert.Equal("button2URLTextView TextView \"mine.png\"", Line(screens[5], "button2URLTextView"));
            // A broken path is stored again and only the statistics screen is opened, which checks
            // that this screen by itself empties the preference.
            phone.Prefs(Text("Button4ImageURI", Broken(phone)));
            Assert.Equal("Score4ImageView AppCompatImageView image=ic_emojis_4", Line(phone.Run("tap OpenStatisticsButton"), "Score4ImageView"));
            Assert.Equal("", phone.Pref("Button4ImageURI"));
        }

        [Fact]
        public void ASwitchPicksAnImageThroughThePickerAndTurnedOffClearsIt()
        {
            using var phone = new Phone();
            var picture = Picture(phone, "logo.png");
            var screens = Screens(phone.Run("tap OpenResourceOptionsButton", "tap backgroundSwitch", $"file {picture}", "tap button3Switch", "file cancel",
                "back", "tap OpenResourceOptionsButton", "tap backgroundSwitch"));
            Assert.Contains("-- file picker: image/* --", screens[2]);
            Assert.Equal("backgroundImageView AppCompatImageView image=file:logo.png", Line(screens[3], "backgroundImageView"));
            Assert.Equal("backgroundURLTextView TextView \"logo.png\"", Line(screens[3], "backgroundURLTextView"));
            Assert.Equal("button3Switch Switch \"Button 3\" [on]", Line(screens[5], "button3Switch"));
            Assert.Equal("button3Switch Switch \"Button 3\" [off]", Line(screens[7], "button3Switch"));
            Assert.Equal("backgroundImageView AppCompatImageView image=file:logo.png", Line(screens[7], "backgroundImageView"));
            Assert.Equal("backgroundImageView AppCompatImageView image=stopwatch512x512Shadow", Line(screens[8], "backgroundImageView"));
            Assert.Equal("backgroundURLTextView TextView \"unknown\"", Line(screens[8], "backgroundURLTextView"));
            Assert.Equal("backgroundButton Button \"Choose\" (disabled)", Line(screens[8], "backgroundButton"));
            Assert.Equal("", phone.Pref("BackgroundImageURI"));
        }

        [Fact]
        public void AnImageThatCannotBeShownGivesTheErrorToastAndIsNotStored()
        {
            using var phone = new Phone();
            // The oversized PNG and the text file must both give the load-error toast, and neither
            // path may be kept.
            var screens = Screens(phone.Run("tap OpenResourceOptionsButton", "tap statisticsSwitch", $"file {HugePicture(phone)}", "tap button2Switch", $"file {Broken(phone)}"));
            Assert.Contains("toast: Could not load the file", screens[2]);
            Assert.Contains("toast: Could not load the file", screens[4]);
            // button2 keeps its built-in icon, and both preferences stay empty.
            Assert.Equal("button2ImageView AppCompatImageView image=ic_emojis_21", Line(screens[5], "button2ImageView"));
            Assert.Equal(("", ""), (phone.Pref("StatisticsImageURI"), phone.Pref("Button2ImageURI")));
        }

        [Fact]
        public void BlurDarkenAndRepeatAreStoredAndShownAgain()
        {
            using var phone = new Phone();
            var screens = Screens(phone.Run("tap OpenResourceOptionsButton", "select blurImageSpinner 3", "select darkenImageSpinner 7", "tap repeatXYBackgroundCheckBox", "menu home", "tap OpenResourceOptionsButton"));
            Assert.StartsWith("== Options ==", screens[5]);
            Assert.Equal("blurImageSpinner Spinner #3 \"30%\"", Line(screens[6], "blurImageSpinner"));
            Assert.Equal("darkenImageSpinner Spinner #7 \"70%\"", Line(screens[6], "darkenImageSpinner"));
            Assert.Equal("repeatXYBackgroundCheckBox CheckBox \"Repeat background\" [on]", Line(screens[6], "repeatXYBackgroundCheckBox"));
            // Spinner position 3 shows 30% and position 7 shows 70%, yet the stored values differ
            // in kind: BlurImagePosition holds 30 while DarkenImagePosition holds 7. The checkbox
            // is stored as true.
            Assert.Equal(("30", "7", "true"), (phone.Pref("BlurImagePosition"), phone.Pref("DarkenImagePosition"), phone.Pref("RepeatXYBackground")));
        }
    }
}
