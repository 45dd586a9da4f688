// Stand-in for Android.Webkit: a WebView that keeps its history, tells its client what it loads, and plays a page's
// calls of the JavaScript bridge and taps on its links (no JS engine: scripts given to it are recorded).
using System.Reflection;
using Android.App;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Webkit;

public enum ClientError { FileNotFound = -14 }

public class JavascriptInterfaceAttribute : Attribute { }

public interface IValueCallback { }

public interface IWebResourceRequest
{
    Android.Net.Uri Url { get; }
}

record WebResourceRequest(Android.Net.Uri Url) : IWebResourceRequest;

public class WebSettings
{
    public bool JavaScriptEnabled;
}

public class WebViewClient : Java.Lang.Object
{
    public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;
    public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
    public virtual void OnPageFinished(WebView view, string url) { }
    [Obsolete]
    public virtual void OnReceivedError(WebView view, [GeneratedEnum] ClientError errorCode, string description, string failingUrl) { }
}

public class WebChromeClient : Java.Lang.Object { }

public class WebView : View
{
    const string Assets = "file:///android_asset/";
    readonly Dictionary<string, Java.Lang.Object> bridges = new Dictionary<string, Java.Lang.Object>();
    List<string> history = new List<string>();
    int index = -1;
    public readonly List<string> Scripts = new List<string>();
    public WebSettings Settings { get; } = new WebSettings();
    public WebViewClient WebViewClient { get; private set; } = new WebViewClient();
    public WebChromeClient WebChromeClient { get; private set; }
    public string Url => index < 0 ? null : history[index];

    public void SetWebViewClient(WebViewClient client) => WebViewClient = client;
    public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;
    public void AddJavascriptInterface(Java.Lang.Object obj, string name) => bridges[name] = obj;
    public bool CanGoBack() => index > 0;
    public void Reload() => Open();

    public void LoadUrl(string url)
    {
        history = history.Take(index + 1).Append(url).ToList();
        index++;
        Open();
    }

    public void GoBack()
    {
        if (index <= 0) return;
        index--;
        Open();
    }

    public void ClearHistory()
    {
        history = history.Skip(index).Take(1).ToList();
        index = history.Count - 1;
    }

    public void EvaluateJavascript(string script, IValueCallback resultCallback)
    {
        // The script is only recorded and printed and the callback is never called; Android runs
        // it in the page and passes its result to the callback.
        Scripts.Add(script);
        Launcher.Show("script: " + script);
    }

    /// <summary>
    /// The start, error and finish callbacks run at once inside LoadUrl, GoBack and Reload in this
    /// stub; Android runs them later, after the call has returned.
    /// </summary>
    void Open()
    {
        string url = Url;
        Launcher.Show("page: " + url);
        WebViewClient.OnPageStarted(this, url, null);
        if (url.StartsWith(Assets) && !File.Exists(Launcher.FilePath("Assets", url.Substring(Assets.Length).Split('?', '#')[0])))
            WebViewClient.OnReceivedError(this, ClientError.FileNotFound, "net::ERR_FILE_NOT_FOUND", url);
        WebViewClient.OnPageFinished(this, url);
    }

    // The page on screen calls bridge.method(args): the [JavascriptInterface] method with that many arguments.
    public object Call(string bridge, string method, params string[] args)
    {
        ((Activity)Context).CurrentFocus = this;
        InputMethodManager.Shown = true;
        Java.Lang.Object target = bridges[bridge];
        MethodInfo call = target.GetType().GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length && m.IsDefined(typeof(JavascriptInterfaceAttribute)));
        object[] values = call.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray();
        return call.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
    }

    // A tap on a link in the page.
    public void Tap(string url)
    {
        if (!WebViewClient.ShouldOverrideUrlLoading(this, new WebResourceRequest(Android.Net.Uri.Parse(url)))) LoadUrl(url);
    }
}
