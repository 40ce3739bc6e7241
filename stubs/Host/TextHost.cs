// The text host: it does the phone's part. It starts the app's [Application] class and its
// MainLauncher activity, then reads one command a line from standard input and prints the screen
// after each (see the README for the commands and the screen).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Plugin.FilePicker;

namespace StandIn
{
    /// <summary>
    /// Run installs the device, makes Loop the thread's synchronization context, creates the
    /// [Application] class and queues the MainLauncher activity. It then handles one command per
    /// line, skipping blank and # lines, until input ends or no activity is left. After the start
    /// and after each command, Settle drains posted work and then either drops finishing activities
    /// with their dialogs, resuming a new top, or creates one queued activity, repeating until
    /// neither is left. Requests the app makes (file picker, permissions, snackbar) wait in static
    /// fields until a command answers them. Any exception prints a crash line and returns 1.
    /// </summary>
    public static class TextHost
    {
        static readonly List<Activity> stack = new List<Activity>();
        static readonly Queue<Type> starting = new Queue<Type>();
        static readonly Loop loop = new Loop();
        static (string Types, TaskCompletionSource<FileData> Answer)? filePicker;
        static string[] permissionRequest;
        static (Android.Content.Context Context, Action Action)? snackbar;

        internal static List<Dialog> Dialogs { get; } = new List<Dialog>();

        /// <summary>Runs the app until the input ends or its last activity finishes.</summary>
        public static int Run(Assembly app)
        {
            Device.Install(app);
            SynchronizationContext.SetSynchronizationContext(loop);
            try
            {
                var application = (Application)Activator.CreateInstance(app.GetTypes().First(t => t.GetCustomAttribute<ApplicationAttribute>() != null), IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                Application.Context = application;
                application.OnCreate();
                Start(app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
                Settle();
                Print();
                string line;
                while (stack.Count > 0 && (line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line == "" || line.StartsWith("#")) continue;
                    var error = Do(line);
                    Settle();
                    if (error != null) Console.WriteLine("error: " + error);
                    else if (stack.Count > 0) Print();
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"crash: {ex}");
                return 1;
            }
        }

        internal static void Event(string line) => Console.WriteLine(line);

        /// <summary>A snackbar replaces the one showing; it stays until its action is pressed.</summary>
        internal static void ShowSnackbar(Android.Content.Context context, string line, Action action)
        {
            Event(line);
            snackbar = (context, action);
        }

        internal static void Start(Type activity) => starting.Enqueue(activity);

        internal static void RequestPermissions(string[] permissions) => permissionRequest = permissions;

        internal static Task<FileData> PickFile(string[] types)
        {
            filePicker = (string.Join(", ", types ?? new[] { "*/*" }), new TaskCompletionSource<FileData>());
            return filePicker.Value.Answer.Task;
        }

        static Activity Top => stack.LastOrDefault();

        static IEnumerable<Dialog> TopDialogs => Dialogs.Where(d => d.Context == Top);

        /// <summary>Runs posted work, then finishes and starts activities as the app asked.</summary>
        static void Settle()
        {
            while (true)
            {
                loop.Drain();
                if (stack.Any(a => a.IsFinishing))
                {
                    var top = Top;
                    foreach (var gone in stack.Where(a => a.IsFinishing).ToList())
                    {
                        stack.Remove(gone);
                        Dialogs.RemoveAll(d => d.Context == gone);
                    }
                    if (Top != null && Top != top) Top.Resume();
                }
                else if (starting.Count > 0)
                {
                    var activity = (Activity)Activator.CreateInstance(starting.Dequeue());
                    stack.Add(activity);
                    activity.Create();
                    activity.OnCreateOptionsMenu(activity.OptionsMenu);
                    activity.Resume();
                }
                else return;
            }
        }

        /// <summary>Carries out one command; gives why it could not, or null.</summary>
        static string Do(string line)
        {
            var parts = line.Split(' ', 3);
            string Arg(int i) => parts.Length > i ? parts[i] : null;
            var dialog = TopDialogs.LastOrDefault();
            switch (parts[0])
            {
                case "show":
                    return null;
                case "back":
                    if (dialog == null) Top.OnBackPressed();
                    else if (!(dialog is AlertDialog alert) || alert.Parts.Cancelable) dialog.Dismiss();
                    return null;
                case "tap":
                {
                    var view = Find(Arg(1), out var why);
                    if (view == null) return why;
                    if (!view.Enabled) return $"{Arg(1)} is disabled";
                    view.PerformClick();
                    return null;
                }
                case "type":
                {
                    var text = line.Length > 5 + Arg(1)?.Length ? line.Substring(6 + Arg(1).Length) : "";
                    var edit = Arg(1) == "-"
                        ? (dialog as AlertDialog)?.Parts.View is View v ? Shown(v, true).OfType<EditText>().SingleOrDefault() : null
                        : Find(Arg(1), out _) as EditText;
                    if (edit == null) return $"no text field {Arg(1)}";
                    if (edit.InputType?.StartsWith("number") == true) text = new string(text.Where(char.IsDigit).ToArray());
                    edit.Text = text;
                    edit.RequestFocus();
                    return null;
                }
                case "select":
                {
                    if (!(Find(Arg(1), out var why) is Spinner spinner)) return why ?? $"{Arg(1)} is no spinner";
                    if (!int.TryParse(Arg(2), out var position) || position < 0 || position >= spinner.Adapter.Count) return $"no position {Arg(2)}";
                    spinner.SetSelection(position);
                    return null;
                }
                case "menu":
                {
                    var item = Arg(1) == "home"
                        ? (Top.HomeAsUp ? new Android.Views.MenuItem { ItemId = Android.Resource.Id.Home } : null)
                        : Top.OptionsMenu.Items.FirstOrDefault(i => Device.Resources.NameOf(i.ItemId) == Arg(1));
                    if (item == null) return $"no menu item {Arg(1)}";
                    Top.OnOptionsItemSelected(item);
                    return null;
                }
                case "button":
                {
                    if (!(dialog is AlertDialog alert) || !alert.Parts.Buttons.TryGetValue(Arg(1) ?? "", out var button)) return $"no dialog button {Arg(1)}";
                    dialog.Dismiss();
                    button.Handler?.Invoke(dialog, new Android.Content.DialogClickEventArgs());
                    return null;
                }
                case "date":
                {
                    if (!(dialog is DatePickerDialog picker)) return "no date picker";
                    if (!DateTime.TryParseExact(Arg(1), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)) return $"no date {Arg(1)}";
                    dialog.Dismiss();
                    picker.Listener.OnDateSet(null, date.Year, date.Month - 1, date.Day);
                    return null;
                }
                case "time":
                {
                    if (!(dialog is TimePickerDialog picker)) return "no time picker";
                    if (!DateTime.TryParseExact(Arg(1), "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var time)) return $"no time {Arg(1)}";
                    dialog.Dismiss();
                    picker.Listener.OnTimeSet(null, time.Hour, time.Minute);
                    return null;
                }
                case "file":
                {
                    if (filePicker == null) return "no file picker";
                    var path = line.Substring(4).Trim();
                    if (path != "cancel" && !File.Exists(path)) return $"no file {path}";
                    var answer = filePicker.Value.Answer;
                    filePicker = null;
                    answer.SetResult(path == "cancel" ? null : new FileData(Path.GetFullPath(path)));
                    return null;
                }
                case "snackbar":
                {
                    if (snackbar?.Context != Top || snackbar.Value.Action == null) return "no snackbar action";
                    var action = snackbar.Value.Action;
                    snackbar = null;
                    action();
                    return null;
                }
                case "allow":
                case "deny":
                    if (permissionRequest == null) return "no permission request";
                    Device.Answer(permissionRequest, parts[0] == "allow");
                    permissionRequest = null;
                    return null;
                default:
                    return $"unknown command {parts[0]}";
            }
        }

        /// <summary>The shown view with that id, in the showing dialog or else on the screen.</summary>
        static View Find(string id, out string why)
        {
            var views = TopDialogs.OfType<AlertDialog>().Select(d => d.Parts.View).Append(Top.ContentView).Where(v => v != null);
            var found = views.SelectMany(v => Shown(v, false)).FirstOrDefault(v => v.Id != 0 && Device.Resources.NameOf(v.Id) == id);
            why = found == null ? $"no view {id} on the screen" : null;
            return found;
        }

        /// <summary>The views that are not Gone or Invisible, or with invisible ones, depth first.</summary>
        static IEnumerable<View> Shown(View view, bool withInvisible)
        {
            if (view.Visibility == ViewStates.Gone || (!withInvisible && view.Visibility == ViewStates.Invisible)) yield break;
            yield return view;
            foreach (var v in view.Children.SelectMany(c => Shown(c, withInvisible))) yield return v;
        }

        internal static IEnumerable<string> ViewLines(View view, int depth, bool invisible = false)
        {
            if (view.Visibility == ViewStates.Gone) yield break;
            invisible |= view.Visibility == ViewStates.Invisible;
            if (view.Id != 0 || view is TextView)
            {
                var state = view.State;
                yield return new string(' ', 2 * depth) + (Device.Resources.NameOf(view.Id) ?? "-") + " " + view.GetType().Name + (state == "" ? "" : " " + state)
                    + (view.Enabled ? "" : " (disabled)") + (invisible ? " (invisible)" : "");
            }
            foreach (var line in view.Children.SelectMany(c => ViewLines(c, depth + 1, invisible))) yield return line;
        }

        static void Print()
        {
            var label = Top.GetType().GetCustomAttribute<ActivityAttribute>()?.Label;
            Console.WriteLine($"== {(label == null ? Top.GetType().Name : Device.Resources.Text(label))} ==");
            var items = Top.OptionsMenu.Items.Select(i => $"{Device.Resources.NameOf(i.ItemId)} \"{i.Title}\"");
            if (Top.HomeAsUp) items = items.Prepend("home");
            if (items.Any()) Console.WriteLine("menu: " + string.Join(", ", items));
            if (Top.ContentView != null) foreach (var line in ViewLines(Top.ContentView, 1)) Console.WriteLine(line);
            foreach (var dialog in TopDialogs)
            {
                Console.WriteLine(dialog.Head);
                foreach (var line in dialog.Lines) Console.WriteLine(line);
            }
            if (filePicker != null) Console.WriteLine($"-- file picker: {filePicker.Value.Types} --");
            if (permissionRequest != null) Console.WriteLine($"-- permission: {string.Join(", ", permissionRequest)} --");
        }

        /// <summary>The main thread's loop: work the app posts runs before the screen is printed.</summary>
        sealed class Loop : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback, object)> posted = new Queue<(SendOrPostCallback, object)>();

            /// <summary>
            /// Unlike the base SynchronizationContext, which hands posted work to the thread pool,
            /// work is only queued here, under a lock since any thread may post. It runs on the
            /// host's thread when Settle drains it.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                lock (posted) posted.Enqueue((d, state));
            }

            public override void Send(SendOrPostCallback d, object state) => d(state);

            internal void Drain()
            {
                while (true)
                {
                    (SendOrPostCallback d, object state) work;
                    lock (posted)
                    {
                        if (posted.Count == 0) return;
                        work = posted.Dequeue();
                    }
                    work.d(work.state);
                }
            }
        }
    }
}
