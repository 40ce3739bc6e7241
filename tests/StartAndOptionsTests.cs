/*
 * Runs the app end to end to check the Options screen and how its spinner choices carry over to
 * other screens and to later runs. It also starts the app inside the test process to call the
 * template store and its byte helpers directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RateMe;
using RateMe.Helpers;
using SkiaSharp;
using Xunit;

namespace Tests
{
    public class StartAndOptionsTests
    {
        [Fact]
        public void TheLaunchShowsOptionsAfterTheApplicationStarts()
        {
            using var phone = new Phone();
            // With no commands the output holds only the launch screen, which opens on Options
            // with both spinners at their first entries.
            var screen = phone.Run();
            Assert.StartsWith("== Options ==", screen);
            Assert.Equal("ImageCountSpinner Spinner #0 \"3\"", Phone.Line(screen, "ImageCountSpinner"));
            Assert.Equal("ImageSetSpinner Spinner #0 \"Emojis 1\"", Phone.Line(screen, "ImageSetSpinner"));
            Assert.Equal("[]", phone.Pref("UpdatedPurchases"));
        }

        [Fact]
        public void AChoiceOnOptionsShowsOnTheNextScreensAndStays()
        {
            using var phone = new Phone();
            // screens[0] is the launch screen and the two selections print [1] and [2]. Set index
            // 3 shows images ic_emojis_11 to 15 on Statistics, and Text options shows the first
            // and last of them.
            var screens = Phone.Screens(phone.Run("select ImageCountSpinner 2", "select ImageSetSpinner 3", "tap OpenStatisticsButton", "back", "tap OpenTextOptionsButton"));
            Assert.StartsWith("== Statistics ==", screens[3]);
            for (var i = 1; i <= 5; i++)
                Assert.Equal($"Score{i}ImageView AppCompatImageView image=ic_emojis_{10 + i}", Phone.Line(screens[3], $"Score{i}ImageView"));
            Assert.StartsWith("== Options ==", screens[4]);
            Assert.StartsWith("== Text options ==", screens[5]);
            Assert.Equal("rateMeImageView_Sad AppCompatImageView image=ic_emojis_11", Phone.Line(screens[5], "rateMeImageView_Sad"));
            Assert.Equal("rateMeImageView_Smiling AppCompatImageView image=ic_emojis_15", Phone.Line(screens[5], "rateMeImageView_Smiling"));

            // A second run on the same device directory opens with both choices restored.
            var again = phone.Run();
            Assert.Equal("ImageCountSpinner Spinner #2 \"5\"", Phone.Line(again, "ImageCountSpinner"));
            Assert.Equal("ImageSetSpinner Spinner #3 \"Emojis 4\"", Phone.Line(again, "ImageSetSpinner"));
        }
    }

    /// <summary>The app started in this process by the host, for the store and its helpers.</summary>
    public class InProcessApp
    {
        public MainApplication App { get; }

        public InProcessApp()
        {
            // DEVICE_DIR is set process-wide to a fresh temp directory first. The empty input
            // gives the host no commands and the discarding output keeps its screens out of the
            // test output; the originals are restored before Application.Context is read.
            Environment.SetEnvironmentVariable("DEVICE_DIR", Directory.CreateTempSubdirectory("device").FullName);
            var (stdin, stdout) = (Console.In, Console.Out);
            Console.SetIn(new StringReader(""));
            Console.SetOut(new StringWriter());
            StandIn.TextHost.Run(typeof(MainApplication).Assembly);
            Console.SetIn(stdin);
            Console.SetOut(stdout);
            App = (MainApplication)Android.App.Application.Context;
        }
    }

    /// <summary>
    /// xUnit creates one InProcessApp for the whole class, so both tests share the app it started.
    /// </summary>
    public class TemplateStoreTests : IClassFixture<InProcessApp>
    {
        readonly MainApplication app;

        public TemplateStoreTests(InProcessApp started) { app = started.App; }

        [Fact]
        public void TheSetsAreSeededOnceAndAnUnknownIdGivesTheFirstEmojisSet()
        {
            app.CreateTemplateDB();
            var all = app.GetAllTemplates();
            // Expects 84 template sets with five images each. Id 100000 matches none, so it falls
            // back to the category-0 set with the lowest id.
            Assert.Equal(84, all.Count);
            Assert.All(all, t => Assert.Equal(5, t.TemplateImages.Count));
            var fallback = app.GetTemplateById(100000);
            Assert.Equal(all.Where(t => t.Category == 0).Min(t => t.Id), fallback.Id);
            Assert.Equal(new[] { "ic_emojis_0", "ic_emojis_21", "ic_emojis_20", "ic_emojis_4", "ic_emojis_23" }, fallback.TemplateImages.Select(i => i.Image));
            Assert.Equal(new[] { "ic_emojis_1", "ic_emojis_2", "ic_emojis_3", "ic_emojis_4", "ic_emojis_5" }, app.GetTemplateById(2).TemplateImages.Select(i => i.Image));
        }

        [Fact]
        public void DrawableToByteArrayGivesTheImagesRawPixelsAndTheJoinsKeepOrder()
        {
            using var image = SKBitmap.Decode(Path.Combine(AppContext.BaseDirectory, "Resources", "drawable", "ic_stars_0.png")).Copy(SKColorType.Rgba8888);
            var pixels = TemplateDB.DrawableToByteArray(Resource.Drawable.ic_stars_0);
            // The bytes match SkiaSharp's RGBA8888 copy of the same PNG, four per pixel. The two
            // concat helpers keep the order of their inputs.
            Assert.Equal(image.Width * image.Height * 4, pixels.Length);
            Assert.Equal(image.Bytes, pixels);
            Assert.Equal(new byte[] { 1, 2, 3 }, TemplateDB.ConcatByteArrays(new byte[] { 1, 2 }, new byte[] { 3 }));
            Assert.Equal(new byte[] { 3, 1, 2 }, TemplateDB.ConcatByteList(new List<byte[]> { new byte[] { 3 }, new byte[] { 1, 2 } }));
        }
    }
}
