// Stand-in for Android.OS, .Net, .Util, .Media, .Graphics, .Runtime, .Content.PM, .Content.Res, the framework's
// Android.Resource ids and the support libraries' AppCompatActivity and NotificationCompat: the device's level,
// handlers, URIs, the log, sounds, bitmaps, the package manager and the notification builder.
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;

namespace Android
{
    public static class Resource
    {
        public static class Id
        {
            public const int Home = 16908332;
        }
    }
}

namespace Android.OS
{
    public class Bundle { }

    public interface IBinder { }

    public enum BuildVersionCodes { O = 26 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Writable and 28 by default here, so a test can choose the level; on a device it is
            /// fixed to the device's own level.
            /// </summary>
            public static BuildVersionCodes SdkInt = (BuildVersionCodes)28;
        }
    }

    public class Handler
    {
        public bool PostDelayed(Java.Lang.Runnable r, long delayMillis)
        {
            // Runs the runnable on a thread-pool thread that holds the UI lock, not on the
            // handler's looper thread as Android does.
            Task.Delay((int)delayMillis).ContinueWith(t => { lock (Launcher.Ui) r.Run(); });
            return true;
        }
    }
}

namespace Android.Net
{
    // Parsed as Android does: no normalising, the path decoded, none for an opaque URI such as mailto:x.
    public class Uri
    {
        string text;
        public string Scheme, Host, Path;

        public static Uri Parse(string uriString)
        {
            var uri = new Uri { text = uriString };
            string rest = uriString.Split('#')[0];
            int colon = rest.IndexOf(':'), slash = rest.IndexOfAny(new[] { '/', '?' });
            if (colon > 0 && (slash < 0 || colon < slash))
            {
                uri.Scheme = rest.Substring(0, colon);
                rest = rest.Substring(colon + 1);
                if (!rest.StartsWith('/')) return uri;
            }
            rest = rest.Split('?')[0];
            if (rest.StartsWith("//"))
            {
                int end = rest.IndexOf('/', 2) is int i && i >= 0 ? i : rest.Length;
                uri.Host = rest.Substring(2, end - 2).Split('@').Last().Split(':')[0];
                rest = rest.Substring(end);
            }
            uri.Path = System.Uri.UnescapeDataString(rest);
            return uri;
        }

        public override string ToString() => text;
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static void Debug(string tag, string msg) => Launcher.Show($"D/{tag}: {msg}");
    }
}

namespace Android.Media
{
    public enum RingtoneType { Notification = 2 }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/" + type.ToString().ToLower() + "_sound");
    }
}

namespace Android.Graphics
{
    public class Bitmap
    {
        public byte[] Data;
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeResource(Resources res, int id) => new Bitmap { Data = File.ReadAllBytes(Launcher.FilePath("Resources", "drawable", Launcher.Name("Drawable", id) + ".png")) };
    }
}

namespace Android.Runtime
{
    public class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.App.Activity { }
}

namespace Android.Support.V4.App
{
    public class NotificationCompat
    {
        public class Builder
        {
            readonly Android.App.Notification notification = new Android.App.Notification();
            public Builder(Context context) { }
            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetLargeIcon(Bitmap icon) { notification.LargeIcon = icon; return this; }
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetChannelId(string channelId) { notification.ChannelId = channelId; return this; }
            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
            public Builder SetSound(Android.Net.Uri sound) { notification.Sound = sound; return this; }
            public Builder SetContentIntent(Android.App.PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Android.App.Notification Build() => notification;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Portrait = 1 }

    public class PackageInfo
    {
        public int VersionCode;
    }

    public class PackageManager
    {
        /// <summary>
        /// Ignores the package name and the flags and reads versionCode from the manifest; Android
        /// throws for a package it does not know.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) => new PackageInfo { VersionCode = (int)Launcher.Manifest.Attribute(Launcher.A + "versionCode") };
    }
}

namespace Android.Content.Res
{
    public class Resources { }
}
