using Android.App;
using Android.Media;
using Android.OS;
using Android.Support.Design.Internal;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using E_token;
using Firebase.Messaging;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs of shared/DESIGN.md, each driven through MainActivity as the stand-in launches it.
public class JobTests
{
    /// <summary>
    /// Base of the bundled pages: the WebView's asset prefix followed by www/.
    /// </summary>
    const string Www = "file:///android_asset/www/";
    const string AskToExit = "toast: Press back button again to exit.";
    MainActivity main;
    /// <summary>
    /// Counts calls that reach JavaSystem.Exit, which Start's Halt hook records instead of ending
    /// the test host.
    /// </summary>
    int exits;

    WebView Web => main.FindViewById<WebView>(Resource.Id.webview);
    BottomNavigationView Nav => main.FindViewById<BottomNavigationView>(Resource.Id.navigation);
    NotificationManager Notifications => NotificationManager.FromContext(main);

    void Start(int sdk = 28)
    {
        Build.VERSION.SdkInt = (BuildVersionCodes)sdk;
        Java.Lang.JavaSystem.Halt = status => exits++;
        main = (MainActivity)Launcher.Launch(typeof(MainActivity).Assembly);
        // Polls under the UI lock for up to five seconds until the main layout's web view exists
        // and has a page; Web is null until then because FindViewById finds no such view.
        Assert.True(SpinWait.SpinUntil(() => { lock (Launcher.Ui) return Web?.Url != null; }, 5000));
    }

    static void Ui(Action action) { lock (Launcher.Ui) action(); }
    static void Back() => Ui(() => Launcher.Top.OnBackPressed());
    /// <summary>
    /// Every argument is passed as a string, and Call converts each one to its parameter's type; a
    /// method name with no overload of that argument count throws.
    /// </summary>
    static object Js(string method, params string[] args) { lock (Launcher.Ui) return Launcher.Page.Call("EtokenApp", method, args); }
    /// <summary>
    /// Waits up to three seconds for lines that a delayed callback may add after the action
    /// returns.
    /// </summary>
    static bool Saw(string line) => SpinWait.SpinUntil(() => Count(line) > 0, 3000);
    static int Count(string line) { lock (Launcher.Shown) return Launcher.Shown.Count(l => l == line); }

    [Fact]
    public void LaunchShowsSplashThenMainScreenOnHome()
    {
        Start();
        // Debug log lines are filtered out because the token refresh logs them too; "title: " is
        // an empty title.
        Assert.Equal(new[] { "layout: activity_splash", "layout: main", "title: ", "logo: logo", "page: " + Www + "Home.html" }, Launcher.Shown.Where(l => !l.StartsWith("D/")));
        Assert.True(Web.Settings.JavaScriptEnabled);
        Assert.IsType<EtokenWebClient>(Web.WebViewClient);
        // "N" is what a fresh install reports before anyone signs in.
        Assert.Equal("N", Js("GetAuth"));
        var menu = (BottomNavigationMenuView)Nav.GetChildAt(0);
        Assert.False(menu.mShiftingMode);
        // Shifting mode must be off on the menu view and on each of its items.
        Assert.All(Enumerable.Range(0, menu.ChildCount), i => Assert.False(((BottomNavigationItemView)menu.GetChildAt(i)).ShiftingMode));
        Assert.Equal(Resource.Id.navigation_home, Nav.SelectedItemId);
        Assert.Equal("Urgent", Notifications.Channels["High"].Name);
    }

    [Fact]
    public void TabsLoadTheirPagesAfterClearingHistory()
    {
        Start();
        int[] tabs = { Resource.Id.navigation_healthcare, Resource.Id.navigation_token, Resource.Id.navigation_call, Resource.Id.navigation_account, Resource.Id.navigation_home };
        string[] pages = { "HealthCare", "book_token", "token_list", "MyAccount", "Home" };
        for (int i = 0; i < 5; i++)
        {
            Ui(() => Nav.SelectedItemId = tabs[i]);
            Assert.Equal(Www + pages[i] + ".html", Web.Url);
        }
        for (int i = 0; i < 5; i++)
        {
            // Bridge indexes are 1-based in bar order: i=0 gives (1%5)+1=2, HealthCare, and i=4
            // gives (5%5)+1=1, Home, so each call should land on pages[i].
            Js("SetBottomNavIndex", (i + 1) % 5 + 1 + "");
            Assert.Equal(Www + pages[i] + ".html", Web.Url);
        }
        Ui(() => Nav.SelectedItemId = Resource.Id.navigation_home);
        // Three Home loads: at launch, the first loop's last tab and the second loop's last call.
        // Selecting Home again while it is already checked adds no load, as the back step below
        // also shows.
        Assert.Equal(3, Count("page: " + Www + "Home.html"));
        Ui(() => Web.GoBack());
        Assert.Equal(Www + "MyAccount.html", Web.Url);
        // Only MyAccount and Home remain, because each tab clears the history before it loads its
        // page.
        Assert.False(Web.CanGoBack());
    }

    [Fact]
    public void BackGoesBackThenAsksThenExits()
    {
        Start();
        Ui(() => Nav.SelectedItemId = Resource.Id.navigation_token);
        Back();
        Assert.Equal(Www + "Home.html", Web.Url);
        // A single back from the token tab both returns to Home and brings up the exit prompt; the
        // next back, given at once, exits.
        Assert.True(Saw(AskToExit));
        Assert.Equal(0, exits);
        Back();
        Assert.Equal(1, exits);
    }

    [Fact]
    public void SecondBackAfterTwoSecondsAsksAgain()
    {
        Start();
        Back();
        // Waits past the two-second window named in the test, so the second back asks again
        // instead of exiting.
        Thread.Sleep(2300);
        Back();
        Assert.Equal(0, exits);
        Assert.Equal(2, Count(AskToExit));
    }

    [Theory]
    [InlineData("back")]
    [InlineData("up")]
    [InlineData("Finish")]
    [InlineData("Redirect")]
    public void SubScreenReturnsItsReturnUrl(string how)
    {
        Start();
        // The arguments are the page to open, the URL to return to main on close, and the toolbar
        // title.
        Js("ShowActivity", Www + "HealthCare.html", Www + "MyAccount.html", "Care");
        var sub = Assert.IsType<SubActivity>(Launcher.Top);
        Assert.Equal("Care", sub.ActionBar.Title);
        Assert.Equal(Www + "HealthCare.html", Launcher.Page.Url);
        // For Finish and Redirect the bridge is called with no arguments, so Call picks their
        // zero-parameter overloads.
        if (how == "back") Back(); else if (how == "up") Ui(Launcher.Up); else Js(how);
        Assert.Same(main, Launcher.Top);
        Assert.Equal(Www + "MyAccount.html", Web.Url);
    }

    [Fact]
    public void SubScreenWithoutTitleHidesToolbarAndLoadsOrReloadsWhatIsReturned()
    {
        Start();
        // A return of "Reload" asks for a reload rather than a new load, and an empty title hides
        // the toolbar.
        Js("ShowActivity", Www + "HealthCare.html", "Reload", "");
        Assert.Equal(ViewStates.Gone, Launcher.Top.FindViewById<Toolbar>(Resource.Id.tb_subToolbar).Visibility);
        Assert.Null(Launcher.Top.ActionBar);
        Js("ShowActivity", Www + "token_list.html", Www + "book_token.html", "Inner");
        Back();
        Assert.Equal(Www + "book_token.html", Launcher.Page.Url);
        Js("ShowActivity", Www + "token_list.html", "Reload", "Inner");
        Back();
        // The first inner screen returned book_token, which then loaded; closing the second one
        // reloaded that page, giving two loads.
        Assert.Equal(2, Count("page: " + Www + "book_token.html"));
        Back();
        // Closing the outer screen returns "Reload" to main: one Home load at launch plus one
        // reload.
        Assert.Equal(2, Count("page: " + Www + "Home.html"));
    }

    /// <summary>
    /// Only plain bundled www URLs count, with a query allowed; another scheme, a host, a path
    /// outside www, ".." or an empty string must leave the page as it was.
    /// </summary>
    [Theory]
    [InlineData(Www + "MyAccount.html?id=1", true)]
    [InlineData("https://host/android_asset/www/MyAccount.html", false)]
    [InlineData("file://host/android_asset/www/MyAccount.html", false)]
    [InlineData("file:///android_asset/MyAccount.html", false)]
    [InlineData(Www + "../www/MyAccount.html", false)]
    [InlineData("", false)]
    public void RedirectAndReturnUrlLoadOnlyBundledPages(string url, bool bundled)
    {
        Start();
        Js("ShowActivity", Www + "HealthCare.html", url, "T");
        Back();
        Assert.Equal(bundled ? url : Www + "Home.html", Web.Url);
        // After a bundled return, the history is Home then the URL, so this steps back to Home;
        // otherwise there is nothing to go back to.
        Ui(() => Web.GoBack());
        Assert.Equal(bundled, Js("Redirect", url));
        Assert.Equal(bundled ? url : Www + "Home.html", Web.Url);
        // An empty return URL leaves main unchanged when this sub screen closes.
        Js("ShowActivity", Www + "HealthCare.html", "", "T");
        Assert.Equal(bundled, Js("Redirect", url));
        Assert.Equal(bundled ? url : Www + "HealthCare.html", Launcher.Page.Url);
    }

    [Fact]
    public void CartGivesBackWhatWasSet()
    {
        Start();
        Assert.Equal("", Js("GetCart"));
        Js("SetCart", "[{\"id\":3}]");
        Assert.Equal("[{\"id\":3}]", Js("GetCart"));
    }

    [Fact]
    public void SignInThenLogOut()
    {
        Start();
        Assert.Equal("N", Js("GetAuth"));
        Js("SetAuth", "Ann", "u1", "p1");
        // A signed-in user reads as Y and the three values joined by dashes; after LogOut the
        // fields are empty, giving "N---" rather than the fresh "N".
        Assert.Equal("Y-Ann-u1-p1", Js("GetAuth"));
        Assert.Equal("Ann", Js("GetName"));
        Js("LogOut");
        Assert.Equal("N---", Js("GetAuth"));
    }

    [Fact]
    public void ToastAndAlertShow()
    {
        Start();
        Js("ShowToast", "Saved");
        Assert.True(Saw("toast: Saved"));
        Js("ShowAlert", "Note", "Done");
        Assert.True(Saw("dialog: Note | Done [OK]"));
        Ui(() => Launcher.Dialog.Press("OK"));
        Assert.Null(Launcher.Dialog);
    }

    [Fact]
    public void AlertYesRunsScriptOnItsScreenAndNoRunsNothing()
    {
        Start();
        // The third argument is the script run on Yes; the fourth, M or S, picks whether it runs
        // on the main screen or the sub screen.
        Js("ShowAlert", "Delete", "Sure?", "del(1)", "M");
        Assert.True(Saw("dialog: Delete | Sure? [Yes] [No]"));
        Ui(() => Launcher.Dialog.Press("No"));
        Assert.Empty(Web.Scripts);
        Js("ShowAlert", "Delete", "Sure?", "del(1)", "M");
        Ui(() => Launcher.Dialog.Press("Yes"));
        Assert.Equal(new[] { "del(1)" }, Web.Scripts);
        Js("ShowActivity", Www + "HealthCare.html", "", "Sub");
        Js("ShowAlert", "Delete", "Sure?", "del(2)", "S");
        Ui(() => Launcher.Dialog.Press("Yes"));
        Assert.Equal(new[] { "del(2)" }, Launcher.Page.Scripts);
    }

    [Fact]
    public void HideKeyBoardOnEitherScreen()
    {
        Start();
        // Each bridge call marks the keyboard as shown first, so each HideKeyBoard call has a
        // keyboard to hide.
        Assert.Equal(true, Js("HideKeyBoard"));
        Js("ShowActivity", Www + "HealthCare.html", "", "Sub");
        Assert.Equal(true, Js("HideKeyBoard"));
        Assert.False(InputMethodManager.Shown);
        Assert.Equal(2, Count("keyboard hidden"));
    }

    [Fact]
    public void SetHomeScreenShowsCallList()
    {
        Start();
        // Fullscreen is set beforehand so the test can see SetHomeScreen clear it.
        main.Window.Flags = WindowManagerFlags.Fullscreen;
        Js("SetHomeScreen", "x");
        Assert.Equal(0, (int)main.Window.Flags);
        // Two of each: one from the launch and one from SetHomeScreen.
        Assert.Equal(2, Count("title: "));
        Assert.Equal(2, Count("logo: logo"));
        Assert.NotNull(Web.WebChromeClient);
        Assert.Equal(Www + "CallList.html?Status=A", Web.Url);
    }

    [Fact]
    public void MissingPageShowsErrorAndLinksAreNotFollowed()
    {
        Start();
        Js("Redirect", Www + "Missing.html");
        // A missing bundled page leads to about:blank with an error dialog, and after that a
        // tapped link is not followed.
        Assert.Equal("about:blank", Web.Url);
        Assert.True(Saw("dialog: Error | An internal error occured. ! [OK]"));
        Ui(() => Web.Tap(Www + "MyAccount.html"));
        Assert.Equal("about:blank", Web.Url);
    }

    [Theory]
    [InlineData(25)]
    [InlineData(26)]
    public void PushOnNewsShowsNotification(int sdk)
    {
        Start(sdk);
        Assert.True(Saw("D/Refreshed Token: : Token received"));
        Assert.True(Saw("D/TAG: Token received"));
        // The High channel exists only from API 26, where a notification without its channel is
        // dropped.
        Assert.Equal(sdk >= 26, Notifications.Channels.ContainsKey("High"));
        Ui(() => FirebaseMessaging.Instance.Send("other", "A", "B"));
        // A message to a topic the app has not subscribed to shows nothing, and neither does a
        // data-only message with no title.
        Ui(() => FirebaseMessaging.Instance.Send("news", null, null));
        Assert.Empty(Notifications.Posted);
        Ui(() => FirebaseMessaging.Instance.Send("news", "Hello", "World"));
        var shown = Notifications.Posted[0];
        Assert.Equal(("Hello", "World", "High", true), (shown.Title, shown.Text, shown.ChannelId, shown.AutoCancel));
        Assert.Equal(RingtoneManager.GetDefaultUri(RingtoneType.Notification).ToString(), shown.Sound.ToString());
        Assert.Equal(typeof(MainActivity), shown.ContentIntent.Intent.Component);
    }
}
