// Stand-in for Android.App: activities, the action bar, dialogs and notifications.
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App;

public class ActivityAttribute : Attribute
{
    public string Label, Theme;
    public bool MainLauncher;
    public ScreenOrientation ScreenOrientation;
}

public class ServiceAttribute : Attribute { }

public class IntentFilterAttribute(string[] actions) : Attribute
{
    public string[] Actions => actions;
}

public enum Result { Canceled = 0, Ok = -1 }

public class Application : Context
{
    public static Context Context { get; } = new Application();
}

public class Service : Context { }

public class Activity : Context
{
    internal List<View> Views = new List<View>();
    internal Activity Caller;
    internal int RequestCode;
    internal Result ResultCode;
    internal Intent ResultData;
    public Intent Intent { get; set; }
    public Window Window { get; } = new Window();
    public ActionBar ActionBar { get; private set; }
    public View CurrentFocus { get; internal set; }

    protected internal virtual void OnCreate(Bundle savedInstanceState) { }
    protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
    public virtual void OnBackPressed() => Finish();
    public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

    public void SetContentView(int layoutResID)
    {
        string name = Launcher.Name("Layout", layoutResID);
        Launcher.Show("layout: " + name);
        Views = XElement.Load(Launcher.FilePath("Resources", "layout", name + ".xml")).DescendantsAndSelf().Select(e => Launcher.Inflate(this, e)).ToList();
    }

    public T FindViewById<T>(int id) where T : View => Views.OfType<T>().FirstOrDefault(v => v.Id == id);
    /// <summary>
    /// Runs the action at once on the calling thread under the UI lock; Android runs it at once
    /// only when called on the main thread, and otherwise posts it there.
    /// </summary>
    public void RunOnUiThread(Action action) { lock (Launcher.Ui) action(); }
    /// <summary>
    /// The toolbar is ignored in this stub and each call makes a fresh ActionBar, dropping an
    /// earlier title and up flag; on Android the toolbar itself becomes the action bar.
    /// </summary>
    public void SetActionBar(Toolbar toolbar) => ActionBar = new ActionBar();
    public void SetResult(Result resultCode, Intent data) => (ResultCode, ResultData) = (resultCode, data);
    public void Finish() => Launcher.Finish(this);
    public void StartActivityForResult(Intent intent, int requestCode) => Launcher.Start(this, intent, requestCode);
}

public class ActionBar
{
    string title;
    internal bool Up;
    public string Title { get => title; set => Launcher.Show("title: " + (title = value)); }
    public void SetLogo(int resId) => Launcher.Show("logo: " + Launcher.Name("Drawable", resId));
    public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => Up = showHomeAsUp;
    public void SetHomeButtonEnabled(bool enabled) { }
}

public class AlertDialog
{
    string title, message;
    readonly Dictionary<string, EventHandler<DialogClickEventArgs>> buttons = new Dictionary<string, EventHandler<DialogClickEventArgs>>();

    public class Builder
    {
        public Builder(Context context) { }
        public AlertDialog Create() => new AlertDialog();
    }

    public void SetTitle(string title) => this.title = title;
    public void SetMessage(string message) => this.message = message;
    public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => buttons[text] = handler;
    /// <summary>
    /// Buttons are keyed by their text here, so a positive and a negative button with the same text
    /// collide; Android keeps them as separate buttons.
    /// </summary>
    public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => buttons[text] = handler;

    public void Show()
    {
        Launcher.Dialog = this;
        Launcher.Show($"dialog: {title} | {message} [{string.Join("] [", buttons.Keys)}]");
    }

    // A tap on one of its buttons.
    public void Press(string text)
    {
        Launcher.Dialog = null;
        buttons[text](this, new DialogClickEventArgs());
    }
}

public enum NotificationImportance { High = 4 }
public enum NotificationVisibility { Public = 1 }
public enum PendingIntentFlags { OneShot = 1073741824 }

public class NotificationChannel(string id, string name, NotificationImportance importance)
{
    public string Id => id;
    public string Name => name;
    public NotificationImportance Importance => importance;
    public bool Vibration;
    public NotificationVisibility LockscreenVisibility { get; set; }
    public void EnableVibration(bool vibration) => Vibration = vibration;
}

public class Notification
{
    public int SmallIcon;
    public Bitmap LargeIcon;
    public string Title, Text, ChannelId;
    public bool AutoCancel;
    public Android.Net.Uri Sound;
    public PendingIntent ContentIntent;
}

public class PendingIntent
{
    public Intent Intent;
    public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
}

public class NotificationManager
{
    internal static NotificationManager Device = new NotificationManager();
    public readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();
    public readonly Dictionary<int, Notification> Posted = new Dictionary<int, Notification>();

    public static NotificationManager FromContext(Context context) => Device;
    public void CreateNotificationChannel(NotificationChannel channel) => Channels[channel.Id] = channel;

    public void Notify(int id, Notification notification)
    {
        if (Build.VERSION.SdkInt >= BuildVersionCodes.O && !Channels.ContainsKey(notification.ChannelId)) return;
        Posted[id] = notification;
        Launcher.Show($"notification: {notification.Title} | {notification.Text} (channel {notification.ChannelId}, opens {notification.ContentIntent?.Intent.Component.Name})");
    }
}
