using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Newtonsoft.Json;
using RateMe.Helpers;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A stand-in device of its own: the app runs in the text host as a user starts it, a new
    /// process reading the commands from standard input.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        public readonly string Dir = Directory.CreateTempSubdirectory("device").FullName;

        public string PrefsFile => Path.Combine(Dir, "shared_prefs", "com.example.rateme.xamarinessentials.xml");

        public string Run(params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "RateMe.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.Environment["DEVICE_DIR"] = Dir;
            using var process = Process.Start(start);
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.DoesNotContain("crash:", output);
            return output;
        }

        /// <summary>Puts entries in the preferences file, as the README says a user can.</summary>
        public void Prefs(params XElement[] entries)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PrefsFile));
            var map = File.Exists(PrefsFile) ? XDocument.Load(PrefsFile).Root : new XElement("map");
            foreach (var e in entries)
            {
                map.Elements().Where(x => (string)x.Attribute("name") == (string)e.Attribute("name")).Remove();
                map.Add(e);
            }
            map.Save(PrefsFile);
        }

        public static XElement Int(string name, int value) => new XElement("int", new XAttribute("name", name), new XAttribute("value", value));

        public static XElement Text(string name, string value) => new XElement("string", new XAttribute("name", name), value);

        public static XElement Records(params Records[] records) => Text("Records", JsonConvert.SerializeObject(records));

        public static Records Vote(DateTime date, int record, string response = null) => new Records { Date = date, Record = record, Rate = record + 2, MaxRate = 5, Response = response };

        public string Pref(string name) => XDocument.Load(PrefsFile).Root.Elements().Where(e => (string)e.Attribute("name") == name).Select(e => (string)e.Attribute("value") ?? e.Value).SingleOrDefault();

        /// <summary>The screens printed, each with what printed before the next one.</summary>
        public static List<string> Screens(string output) => Regex.Split(output, @"(?m)^(?=== )").Where(s => s != "").ToList();

        /// <summary>The line of the view with that id, or null where it is not shown.</summary>
        public static string Line(string screen, string id) => Regex.Match(screen, $@"(?m)^ +{id} .*$") is var m && m.Success ? m.Value.Trim() : null;

        public void Dispose() => Directory.Delete(Dir, true);
    }
}
