// Stand-in for the phone around the app: launches the MainLauncher activity, keeps the activity stack, starts the
// registered services, finds resources in the build output, and prints (and keeps) what the phone shows.
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Firebase.Iid;
using Firebase.Messaging;
using Plugin.SecureStorage;

namespace Android.App;

public static class Launcher
{
    public static readonly object Ui = new object();
    public static readonly List<string> Shown = new List<string>();
    public static readonly List<Activity> Stack = new List<Activity>();
    public static AlertDialog Dialog;
    internal static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
    static Assembly app;

    public static Activity Top => Stack[^1];
    public static WebView Page => Top.Views.OfType<WebView>().First();

    public static void Show(string line)
    {
        lock (Shown) Shown.Add(line);
        Console.WriteLine(line);
    }

    // A fresh phone with the app just installed, then a tap on its icon.
    public static Activity Launch(Assembly assembly)
    {
        lock (Ui)
        {
            app = assembly;
            Stack.Clear();
            lock (Shown) Shown.Clear();
            Dialog = null;
            InputMethodManager.Shown = false;
            CrossSecureStorage.Current = new SecureStorageImplementation();
            NotificationManager.Device = new NotificationManager();
            FirebaseInstanceId.Instance = new FirebaseInstanceId();
            FirebaseMessaging.Instance = new FirebaseMessaging();
            return Start(null, new Intent(null, app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)), 0);
        }
    }

    // The toolbar's up button.
    public static void Up()
    {
        if (Top.ActionBar?.Up == true) Top.OnOptionsItemSelected(new MenuItem { ItemId = Android.Resource.Id.Home });
    }

    internal static Activity Start(Activity caller, Intent intent, int requestCode)
    {
        var activity = (Activity)Activator.CreateInstance(intent.Component);
        activity.Intent = intent;
        activity.Caller = caller;
        activity.RequestCode = requestCode;
        Stack.Add(activity);
        // OnCreate runs before Start returns, inside the starting call; Android creates the new
        // activity later, after that call has returned.
        activity.OnCreate(null);
        return activity;
    }

    internal static void Finish(Activity activity)
    {
        Stack.Remove(activity);
        // The result reaches the caller at once, during Finish; Android delivers it later, when
        // the caller comes back to the front.
        activity.Caller?.OnActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
    }

    internal static void Serve(string action, Action<Service> call)
    {
        foreach (Type type in app.GetTypes())
            if (type.IsDefined(typeof(ServiceAttribute)) && type.GetCustomAttribute<IntentFilterAttribute>()?.Actions.Contains(action) == true)
                call((Service)Activator.CreateInstance(type, true));
    }

    internal static View Inflate(Activity activity, XElement element)
    {
        string name = element.Name.LocalName.Split('.').Last();
        Type type = typeof(View).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && t.IsSubclassOf(typeof(View))) ?? typeof(View);
        var view = (View)Activator.CreateInstance(type);
        view.Context = activity;
        view.Id = IdOf(element);
        view.Inflate(element);
        return view;
    }

    internal static string FilePath(params string[] parts) => Path.Combine([AppContext.BaseDirectory, .. parts]);
    internal static XElement Manifest => XElement.Load(FilePath("Properties", "AndroidManifest.xml"));
    internal static int IdOf(XElement element) => element.Attribute(A + "id") is XAttribute id ? Id("Id", id.Value.Split('/')[1]) : 0;
    internal static int Id(string kind, string name) => (int)Resources(kind).GetField(name).GetValue(null);
    internal static string Name(string kind, int id) => Resources(kind).GetFields().First(f => (int)f.GetValue(null) == id).Name;
    static Type Resources(string kind) => app.GetTypes().First(t => t.Name == kind && t.DeclaringType?.Name == "Resource");
}
