// Stand-in for Android.Content: contexts and intents.
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Views.InputMethods;

namespace Android.Content;

public class Context : Java.Lang.Object
{
    public const string InputMethodService = "input_method";
    public Context ApplicationContext => Application.Context;
    public PackageManager PackageManager => new PackageManager();
    public string PackageName => (string)Launcher.Manifest.Attribute("package");
    public Resources Resources => new Resources();
    /// <summary>
    /// Any name but the input method gives null in this stub, unlike Android, which returns the
    /// matching system service.
    /// </summary>
    public object GetSystemService(string name) => name == InputMethodService ? new InputMethodManager() : null;
}

public class Intent : Java.Lang.Object
{
    readonly Dictionary<string, string> extras = new Dictionary<string, string>();
    public Type Component;
    public ActivityFlags Flags;
    public Intent() { }
    public Intent(Context context, Type type) => Component = type;
    public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
    public string GetStringExtra(string name) => extras.GetValueOrDefault(name);
    public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
}

[Flags]
public enum ActivityFlags { ClearTop = 67108864 }

public class DialogClickEventArgs : EventArgs { }
