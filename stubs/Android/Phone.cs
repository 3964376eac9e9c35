// Stand-in for the Android device: a phone that runs the app's activities on one UI thread and takes a player's commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Media;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace StandIn
{
    public sealed class Phone : IDisposable
    {
        [ThreadStatic] internal static Phone Current;
        static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        static readonly string ResDir = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly IAttributeSet Attrs = new AttributeSet();

        internal readonly Assembly App;
        internal readonly int Width, Height, Dpi;
        internal readonly AudioManager Audio = new AudioManager();
        internal readonly List<string> SoundList = new List<string>(), ToastList = new List<string>();
        internal readonly List<Intent> IntentList = new List<Intent>();
        readonly List<Activity> stack = new List<Activity>();
        readonly Dictionary<string, Dictionary<string, int>> ids = new Dictionary<string, Dictionary<string, int>>();
        readonly Ui ui;
        Dictionary<string, string> strings;
        int soundsSeen, toastsSeen, intentsSeen;
        bool disposed;

        public Phone(Assembly app, bool tablet = false)
        {
            App = app;
            (Width, Height, Dpi) = tablet ? (2560, 1600, 320) : (1080, 1920, 420);
            ui = new Ui(this);
            // The app's own files folder exists on a device; here it is the personal folder under HOME.
            Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
        }

        public Activity Top => stack.LastOrDefault();
        public Dialog TopDialog => Top?.Dialogs.LastOrDefault();
        public IReadOnlyList<string> Sounds => SoundList;
        public IReadOnlyList<Intent> SentIntents => IntentList;
        public IReadOnlyList<string> Toasts => ToastList;
        public int MusicVolume => Audio.GetStreamVolume(Android.Media.Stream.Music);

        public void Start(string activityClass = null)
        {
            var name = activityClass?[(activityClass.LastIndexOfAny(new[] { '.', '/' }) + 1)..];
            var type = App.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) &&
                t.GetCustomAttribute<ActivityAttribute>() is ActivityAttribute a && (name == null ? a.MainLauncher : t.Name == name))
                ?? throw new ArgumentException(name == null ? "no activity has MainLauncher = true" : "no activity " + name);
            Do(() => Launch(new Intent(null, type)));
        }

        public void Tap(string idOrText) => Do(() =>
        {
            var v = Get(idOrText, true);
            // The touch goes to the found view itself rather than down from the window's root, so
            // no parent can intercept it as on Android.
            Touch(v, (MotionEventActions.Down, v.Width / 2f), (MotionEventActions.Up, v.Width / 2f));
        });

        public void Text(string id, string words) => Do(() =>
        {
            var e = Get(id) as EditText ?? throw new ArgumentException(id + " is not a text field");
            if (!e.Enabled) throw new ArgumentException(id + " is disabled");
            if (TopDialog == null) Top.Focus = e;
            e.Type(words);
        });

        public void Key(string id, string key) => Do(() =>
        {
            var v = Get(id);
            var k = Enum.Parse<Keycode>(key, true);
            if (!v.DispatchKey(new KeyEvent(KeyEventActions.Down, k))) Press(k);
            v.DispatchKey(new KeyEvent(KeyEventActions.Up, k));
        });

        public void Swipe(string id, string direction)
        {
            if (direction != "left" && direction != "right") throw new ArgumentException("swipe left or right");
            Do(() =>
            {
                var v = Get(id);
                float from = v.Width * 3 / 4f, to = v.Width / 4f;
                if (direction == "right") (from, to) = (to, from);
                Touch(v, (MotionEventActions.Down, from), (MotionEventActions.Move, to), (MotionEventActions.Up, to));
            });
        }

        public void Back() => Do(() => Press(Keycode.Back));

        public void Wait()
        {
            if (!disposed) ui.Idle(true);
            Rethrow();
        }

        public string Describe() => OnUi(() =>
        {
            var s = new StringBuilder();
            if (Top == null) s.Append("no activity\n");
            else
            {
                s.Append($"activity: {Top.GetType().Name} \"{Esc(Top.Title)}\"\n");
                List(s, Top.Root);
                foreach (var d in Top.Dialogs)
                {
                    s.Append("dialog:\n");
                    List(s, d.Root);
                }
            }
            for (; toastsSeen < ToastList.Count; toastsSeen++) s.Append("toast: ").Append(Esc(ToastList[toastsSeen])).Append('\n');
            for (; intentsSeen < IntentList.Count; intentsSeen++) s.Append("intent: ").Append(Show(IntentList[intentsSeen])).Append('\n');
            for (; soundsSeen < SoundList.Count; soundsSeen++) s.Append("sound: ").Append(SoundList[soundsSeen]).Append('\n');
            return s.Append("volume: ").Append(MusicVolume).ToString();
        });

        public string Run(string commandLine)
        {
            var line = (commandLine ?? "").Trim();
            var cut = line.IndexOf(' ');
            string cmd = cut < 0 ? line : line[..cut], rest = cut < 0 ? "" : line[(cut + 1)..].Trim();
            cut = rest.IndexOf(' ');
            string arg = cut < 0 ? rest : rest[..cut], more = cut < 0 ? "" : rest[(cut + 1)..];
            switch (cmd.ToLowerInvariant())
            {
                case "tap": Tap(rest); break;
                case "text": Text(arg, more); break;
                case "key": Key(arg, more.Trim()); break;
                case "swipe": Swipe(arg, more.Trim()); break;
                case "back": Back(); break;
                case "wait": Wait(); break;
                case "look": case "": break;
                default: throw new ArgumentException("unknown command " + cmd + " (tap, text, key, swipe, back, wait, look)");
            }
            return Describe();
        }

        public void Dispose()
        {
            if (disposed) return;
            try
            {
                Do(() =>
                {
                    for (var top = true; stack.Count > 0; top = false)
                    {
                        var a = stack[^1];
                        stack.Remove(a);
                        a.Dialogs.Clear();
                        if (top) a.OnPause();
                        a.OnDestroy();
                    }
                });
                Wait();
            }
            finally
            {
                disposed = true;
                ui.Stop();
            }
        }

        public T View<T>(string id) where T : View =>
            OnUi(() => new[] { TopDialog?.Root, Top?.Root }.SelectMany(r => r?.Tree() ?? Enumerable.Empty<View>()).OfType<T>().FirstOrDefault(v => v.IdName == id));

        internal void Post(Action action) => ui.Add(action);

        internal void Launch(Intent intent)
        {
            var a = (Activity)Activator.CreateInstance(intent.Component);
            a.Intent = intent;
            a.Title = intent.Component.GetCustomAttribute<ActivityAttribute>()?.Label ?? intent.Component.Name;
            // Only OnPause, OnCreate, OnResume and OnWindowFocusChanged run; unlike Android, there
            // is no OnStart or OnStop, and the activity underneath never hears that it lost focus.
            Top?.OnPause();
            stack.Add(a);
            try
            {
                // savedInstanceState is always null here; Android passes the saved Bundle when it
                // recreates an activity.
                a.OnCreate(null);
                a.OnResume();
                a.OnWindowFocusChanged(true);
            }
            catch
            {
                stack.Remove(a);
                throw;
            }
        }

        internal void Close(Activity a)
        {
            var i = stack.IndexOf(a);
            if (i < 0) return;
            stack.RemoveAt(i);
            a.Dialogs.Clear();
            // Only closing the top activity pauses it and resumes the one below; closing a lower
            // one calls just OnDestroy.
            if (i == stack.Count)
            {
                a.OnPause();
                Top?.OnResume();
                Top?.OnWindowFocusChanged(true);
            }
            a.OnDestroy();
        }

        internal string Name(string kind, int id) =>
            Ids(kind).FirstOrDefault(p => p.Value == id).Key ?? throw new Resources.NotFoundException($"Resource ID #0x{id:x} is no {kind}");

        internal string String(string name)
        {
            strings ??= Directory.GetFiles(Path.Combine(ResDir, "values"), "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements("string"))
                .ToDictionary(e => (string)e.Attribute("name"), e => Unescape(e.Value));
            return strings.TryGetValue(name, out var s) ? s : throw new Resources.NotFoundException("String resource @string/" + name);
        }

        internal View Inflate(Context c, int layoutId)
        {
            var name = Name("Layout", layoutId);
            var file = Directory.GetFiles(Path.Combine(ResDir, "layout")).FirstOrDefault(f => Path.GetFileName(f).Equals(name + ".xml", StringComparison.OrdinalIgnoreCase))
                ?? throw new Resources.NotFoundException("File res/layout/" + name + ".xml");
            var root = Make(c, XDocument.Load(file, LoadOptions.SetLineInfo).Root, name);
            // The root is laid out at full screen size at once, with no measure pass; Android's
            // inflater lays nothing out and leaves that to the view system.
            root.Layout(0, 0, Width, Height);
            return root;
        }

        View Make(Context c, XElement e, string file)
        {
            var n = e.Name.LocalName;
            string At(string a) => (string)e.Attribute(A + a);
            var asm = typeof(View).Assembly;
            var type = asm.GetType("Android.Widget." + n) ?? asm.GetType("Android.Views." + n) ?? App.GetType(n);
            if (type == null || type.IsAbstract || !typeof(View).IsAssignableFrom(type))
                throw new InvalidOperationException($"res/layout/{file}.xml line #{((IXmlLineInfo)e).LineNumber}: Error inflating class {n}");
            // Every view gets the same empty attribute set, unlike Android's inflater, which
            // passes the element's XML attributes; only id, text, drawableTop, src, checked, tag,
            // enabled and visibility are applied, after construction.
            var v = (View)Activator.CreateInstance(type, c, Attrs);
            if (At("id") is string id)
            {
                v.IdName = id[(id.IndexOf('/') + 1)..];
                v.Id = Ids("Id").TryGetValue(v.IdName, out var i) ? i : throw new Resources.NotFoundException($"res/layout/{file}.xml: no Resource.Id.{v.IdName}");
            }
            if (v is TextView t)
            {
                if (At("text") is string x) t.Text = x.StartsWith("@string/") ? String(x[8..]) : Unescape(x);
                t.TopDrawable = At("drawableTop");
            }
            if (v is ImageView image) image.Image = At("src");
            if (v is RadioButton r) r.Checked = At("checked") == "true";
            v.Tag = At("tag");
            v.Enabled = At("enabled") != "false";
            v.Visibility = At("visibility") switch { "invisible" => ViewStates.Invisible, "gone" => ViewStates.Gone, _ => ViewStates.Visible };
            foreach (var child in e.Elements())
                (v as ViewGroup ?? throw new InvalidOperationException($"res/layout/{file}.xml: {n} cannot hold child views")).AddView(Make(c, child, file));
            return v;
        }

        Dictionary<string, int> Ids(string kind)
        {
            if (!ids.TryGetValue(kind, out var m))
            {
                ids[kind] = m = new Dictionary<string, int>();
                var t = App.GetTypes().First(x => x.Name == "Resource" && !x.IsNested).GetNestedType(kind);
                foreach (var f in t?.GetFields(BindingFlags.Public | BindingFlags.Static) ?? Array.Empty<FieldInfo>())
                    if (f.FieldType == typeof(int)) m.TryAdd(f.Name, (int)f.GetValue(null));
            }
            return m;
        }

        static string Unescape(string s)
        {
            var b = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < s.Length; i++)
            {
                var ch = s[i];
                if (ch == '\\' && i + 1 < s.Length) b.Append(s[++i] switch { 'n' => '\n', 't' => '\t', var o => o });
                else if (ch == '"') quoted = !quoted;
                else if (!quoted && char.IsWhiteSpace(ch)) { if (b.Length == 0 || b[^1] != '\u0001') b.Append('\u0001'); }
                else b.Append(ch);
            }
            return b.ToString().Trim('\u0001').Replace('\u0001', ' ');
        }

        View Get(string id, bool byText = false)
        {
            var all = (TopDialog?.Root ?? Top?.Root ?? throw new ArgumentException("nothing on screen")).Tree().ToList();
            var named = all.Where(v => v.IdName == id).ToList();
            return named.FirstOrDefault(v => v.Shown) ?? (named.Count > 0 ? throw new ArgumentException(id + " is not shown") : (View)null)
                ?? (byText ? all.FirstOrDefault(v => v is Button b && b.Text == id && b.Shown) : null)
                ?? throw new ArgumentException("no view " + id + " on screen");
        }

        static void Touch(View v, params (MotionEventActions Action, float X)[] steps)
        {
            var time = Environment.TickCount64;
            foreach (var (action, x) in steps) v.DispatchTouchEvent(MotionEvent.Obtain(time, time += 50, action, x, v.Height / 2f, 0));
        }

        void Press(Keycode k)
        {
            if (k == Keycode.Back && TopDialog != null) TopDialog.Cancel();
            else Top?.OnKeyDown(k, new KeyEvent(KeyEventActions.Down, k));
        }

        static void List(StringBuilder s, View v)
        {
            if (v == null || !v.Shown) return;
            if (v.IdName != null)
            {
                s.Append("  ").Append(v.IdName).Append(' ').Append(v.GetType().Name);
                if (v is TextView t) s.Append(" \"").Append(Esc(t.Text)).Append('"');
                if (!v.Enabled) s.Append(" disabled");
                if (v is ImageView { Image: string image }) s.Append(" image=").Append(image);
                if (v is TextView { TopDrawable: string top }) s.Append(" top=").Append(top);
                if (v is RadioButton { Checked: true }) s.Append(" checked");
                if (v.ScrollX != 0 || v.ScrollY != 0) s.Append($" scroll={v.ScrollX},{v.ScrollY}");
                s.Append('\n');
            }
            if (v is ViewGroup g)
                for (var i = 0; i < g.ChildCount; i++) List(s, g.GetChildAt(i));
        }

        static string Show(Intent i)
        {
            var s = i.Action;
            if (i.Data != null) s += " data=" + i.Data;
            if (i.Type != null) s += " type=" + i.Type;
            if (i.GetStringExtra(Intent.ExtraTitle) is string title) s += $" title=\"{Esc(title)}\"";
            if (i.GetStringExtra(Intent.ExtraText) is string text) s += " text=" + Esc(text);
            if (i.GetParcelableExtra(Intent.ExtraIntent) is Intent target) s += " -> " + Show(target);
            return s;
        }

        static string Esc(string s) => s?.Replace("\r", "").Replace("\n", "\\n");

        void Do(Action action)
        {
            if (disposed) throw new ObjectDisposedException(nameof(Phone));
            ui.Add(action);
            var idle = ui.Idle(false);
            Rethrow();
            if (!idle) throw new TimeoutException("the UI thread was still busy after 15 s");
        }

        void Rethrow()
        {
            var e = Interlocked.Exchange(ref ui.Crash, null);
            if (e != null) ExceptionDispatchInfo.Capture(e).Throw();
        }

        T OnUi<T>(Func<T> f)
        {
            if (disposed || Current == this) return f();
            var result = new TaskCompletionSource<T>();
            ui.Add(() =>
            {
                try { result.SetResult(f()); }
                catch (Exception e) { result.SetException(e); }
            });
            return result.Task.GetAwaiter().GetResult();
        }

        sealed class AttributeSet : Java.Lang.Object, IAttributeSet { }

        sealed class Ui : SynchronizationContext
        {
            readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
            int pending, operations;
            internal Exception Crash;

            internal Ui(Phone phone)
            {
                new Thread(() =>
                {
                    Phone.Current = phone;
                    SetSynchronizationContext(this);
                    foreach (var action in queue.GetConsumingEnumerable())
                    {
                        // An exception from a posted action does not end the app as an uncaught
                        // one would on Android's main thread; the first one is kept in Crash and
                        // rethrown by the next command or Wait.
                        try { action(); }
                        catch (Exception e) { Interlocked.CompareExchange(ref Crash, e, null); }
                        finally { Interlocked.Decrement(ref pending); }
                    }
                }) { IsBackground = true, Name = "main" }.Start();
            }

            internal void Add(Action action)
            {
                Interlocked.Increment(ref pending);
                try { queue.Add(action); }
                catch (InvalidOperationException) { }
            }

            internal void Stop() => queue.CompleteAdding();

            public override void Post(SendOrPostCallback d, object state) => Add(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
            public override void OperationStarted() => Interlocked.Increment(ref operations);
            public override void OperationCompleted() => Interlocked.Decrement(ref operations);

            internal bool Idle(bool andOperations)
            {
                var clock = System.Diagnostics.Stopwatch.StartNew();
                while (Volatile.Read(ref pending) > 0 || andOperations && Volatile.Read(ref operations) > 0)
                {
                    if (clock.Elapsed.TotalSeconds > 15) return false;
                    Thread.Sleep(1);
                }
                return true;
            }
        }
    }
}
