/*
 * Shows a splash layout, then after a half-second timer swaps in a main layout whose WebView shows
 * bundled HTML pages picked by a bottom navigation bar. Pages call native code through an object
 * registered as "EtokenApp", which reads and writes CrossSecureStorage values, shows dialogs and
 * toasts, loads further pages and starts SubActivity for results. OnActivityResult turns a
 * returned "ReturnUrl" into a page load or reload, and both it and Redirect(string) load a URL
 * only when IsBundledPage accepts it. A Firebase messaging service turns incoming notifications
 * into system notifications on a channel created in OnCreate, and a second service logs token
 * refreshes.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Support.V7.App;
using Android.Webkit;
using Android.Content;
using Android.Views;
using Android.Net;
using System.Timers;
using Android.Views.InputMethods;
using Java.Lang;
using Java.Interop;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.Design.Internal;
using Plugin.SecureStorage;
using Android.Content.PM;
using Firebase.Messaging;
using Firebase.Iid;
using System.Threading.Tasks;
using Android.Util;
using Android.Media;
using Android.Support.V4.App;
using Android.Graphics;

namespace E_token
{
    /// <summary>
    /// Launcher activity, locked to portrait, that hosts the main WebView and the bottom navigation
    /// bar.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : AppCompatActivity
    {
        /// <summary>
        /// Holds 1 to 5 for the tab whose page is loaded; it starts at 0, so the first selection of
        /// any tab always loads that tab's page.
        /// </summary>
        int TabIndex;
        public string strReturnUrl;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The autofill property exists only from API 26, hence the version check; the setting
            // keeps the whole view tree out of autofill.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                Window.DecorView.ImportantForAutofill = ImportantForAutofill.NoExcludeDescendants;
            }
            SetContentView(Resource.Layout.activity_splash);

            // Fires once, 500 ms after start, on a thread-pool thread, so every view change inside
            // the handler goes through RunOnUiThread.
            var t = new Timer();
            t.Interval = 500; // 0.5 second wait time
            t.AutoReset = false;
            t.Elapsed += (sender, e) =>
            {
                string VersionNumber = global::Android.App.Application.Context.ApplicationContext.PackageManager.GetPackageInfo(global::Android.App.Application.Context.ApplicationContext.PackageName, 0).VersionCode.ToString();
                RunOnUiThread(() =>
                {
                    // Replaces the splash layout; the toolbar has to be installed as the action
                    // bar before ActionBar is used on the following lines.
                    SetContentView(Resource.Layout.main);
                    SetActionBar(FindViewById<Android.Widget.Toolbar>(Resource.Id.action_bar));
                    ActionBar.Title = string.Empty;
                    ActionBar.SetLogo(Resource.Drawable.logo);
                    WebView webView = FindViewById<WebView>(Resource.Id.webview);
                    webView.Settings.JavaScriptEnabled = true;
                    webView.SetWebViewClient(new EtokenWebClient(this));
                    // Exposes the interface to page script as window.EtokenApp; the pages reach
                    // native code through this name.
                    webView.AddJavascriptInterface(new WebViewJavaScriptInterface(this), "EtokenApp");
                    BottomNavigationView navigation = FindViewById<BottomNavigationView>(Resource.Id.navigation);
                    // Turns shifting off for the bar and its items, so every item keeps the same
                    // layout whichever one is selected.
                    SetShiftMode(navigation, false, false);
                    // The handler is attached before SelectedItemId is set, so setting the home
                    // item runs btmNav_ItemSelected and loads Home.html.
                    navigation.NavigationItemSelected += btmNav_ItemSelected;
                    navigation.SelectedItemId = Resource.Id.navigation_home;
                    webView.LongClickable = false;

                });
            };
            t.Start();

            // Runs on a background thread so the Firebase instance-id calls don't block the UI
            // thread; the log records only whether a token exists, never its value.
            Task.Run(() =>
            {
                FirebaseInstanceId instanceID = FirebaseInstanceId.Instance;
                instanceID.DeleteInstanceId();

                FirebaseMessaging.Instance.SubscribeToTopic("news");
                Log.Debug("TAG", instanceID.Token == null ? "No token" : "Token received");
            });
            // The channel has to exist before Notification.ShowNotification posts to
            // URGENT_CHANNEL on API 26 and later.
            CreateNotificationChannel();


        }


        /// <summary>
        /// Channels are keyed by id, so calling this on every launch doesn't create duplicate
        /// channels; below API 26 it does nothing.
        /// </summary>
        public void CreateNotificationChannel()
        {
            NotificationManager manager = NotificationManager.FromContext(this);
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var channel = new NotificationChannel(Notification.URGENT_CHANNEL, Notification.CHANNEL_NAME, NotificationImportance.High);
                channel.EnableVibration(true);
                
                channel.LockscreenVisibility = NotificationVisibility.Public;
                manager.CreateNotificationChannel(channel);
                
            }
        }
        /// <summary>
        /// Reaches the support library's private field mShiftingMode by reflection; any exception,
        /// such as the field being absent, is swallowed and the bar keeps its default look.
        /// </summary>
        public void SetShiftMode(BottomNavigationView bottomNavigationView, bool enableShiftMode, bool enableItemShiftMode)
        {
            try
            {
                BottomNavigationMenuView menuView = bottomNavigationView.GetChildAt(0) as BottomNavigationMenuView;
                if (menuView == null)
                {
                    return;
                }
                Java.Lang.Reflect.Field shiftingMode = menuView.Class.GetDeclaredField("mShiftingMode");
                shiftingMode.Accessible = true;
                shiftingMode.SetBoolean(menuView, enableShiftMode);
                shiftingMode.Accessible = false;
                // Releases the Java reflection handle once the field has been written.
                shiftingMode.Dispose();
                for (int i = 0; i < menuView.ChildCount; i++)
                {
                    BottomNavigationItemView item = menuView.GetChildAt(i) as BottomNavigationItemView;
                    if (item != null)
                    {
                        item.SetShiftingMode(enableItemShiftMode);
                        // Re-applying each item's own checked state makes the item redraw with the
                        // new shifting setting.
                        item.SetChecked(item.ItemData.IsChecked);
                    }
                }
                menuView.UpdateMenuView();
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Selecting the tab that is already shown changes nothing, so the page keeps wherever the
        /// user has gone inside it; a new tab clears history and loads its bundled page.
        /// </summary>
        void btmNav_ItemSelected(object Sender, BottomNavigationView.NavigationItemSelectedEventArgs e)
        {
            WebView webView = FindViewById<WebView>(Resource.Id.webview);
            switch (e.Item.ItemId)
            {
                case Resource.Id.navigation_home:
                    if (TabIndex != 1)
                    {
                        TabIndex = 1;
                        webView.ClearHistory();
                        webView.LoadUrl("file:///android_asset/www/Home.html");
                    }
                    break;
                case Resource.Id.navigation_healthcare:
                    if (TabIndex != 2)
                    {
                        TabIndex = 2;
                        webView.ClearHistory();
                        webView.LoadUrl("file:///android_asset/www/HealthCare.html");
                    }
                    break;
                case Resource.Id.navigation_token:
                    if (TabIndex != 3)
                    {
                        TabIndex = 3;
                        webView.ClearHistory();
                        webView.LoadUrl("file:///android_asset/www/book_token.html");
                    }
                    break;
                case Resource.Id.navigation_call:
                    if (TabIndex != 4)
                    {
                        TabIndex = 4;
                        webView.ClearHistory();
                        webView.LoadUrl("file:///android_asset/www/token_list.html");
                    }
                    break;
                case Resource.Id.navigation_account:
                    if (TabIndex != 5)
                    {
                        TabIndex = 5;
                        webView.ClearHistory();
                        webView.LoadUrl("file:///android_asset/www/MyAccount.html");
                    }
                    break;
            }
        }
        /// <summary>
        /// Set by the first back press that leaves no WebView history, and cleared again 2000 ms
        /// later.
        /// </summary>
        bool doubleBackToExitPressedOnce = false;
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {



            if (requestCode == 0)
            {
                CrossSecureStorage.Current.SetValue("CanGoback", "Y");
            }
            WebView webView = FindViewById<WebView>(Resource.Id.webview);
            
            if (data.GetStringExtra("ReturnUrl") != string.Empty && data.GetStringExtra("ReturnUrl") != "Reload")
            {
                if (IsBundledPage(data.GetStringExtra("ReturnUrl")))
                {
                    webView.LoadUrl(data.GetStringExtra("ReturnUrl"));
                }
            }
            else if (data.GetStringExtra("ReturnUrl") == "Reload")
            {
                webView.Reload();
            }
        }
        private static bool IsBundledPage(string url)
        {
            if (string.IsNullOrEmpty(url)) return false;
            Android.Net.Uri uri = Android.Net.Uri.Parse(url);
            string path = uri.Path;
            return "file".Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase)
                && string.IsNullOrEmpty(uri.Host)
                && path != null
                && path.StartsWith("/android_asset/www/", StringComparison.Ordinal)
                && !path.Contains("..");
        }
        /// <summary>
        /// Steps the WebView back one page, then, when no earlier page remains, asks for a second
        /// press within 2 s before leaving.
        /// </summary>
        public override void OnBackPressed()
        {
            
            WebView webView = FindViewById<WebView>(Resource.Id.webview);
            webView.CanGoBack();
            webView.GoBack();
            if (!webView.CanGoBack())
            {
                if (doubleBackToExitPressedOnce)
                {
                    base.OnBackPressed();
                    // Ends the whole process after the activity has finished, not just this
                    // activity.
                    JavaSystem.Exit(0);
                    return;
                }
                this.doubleBackToExitPressedOnce = true;
                Toast.MakeText(this, "Press back button again to exit.", ToastLength.Short).Show();
                // The handler is created on the UI thread, so the flag is reset on that thread
                // once 2000 ms have passed.
                new Handler().PostDelayed(new Runnable(() =>
                {
                    doubleBackToExitPressedOnce = false;
                }), 2000);
            }
        }
    }
    /// <summary>
    /// Bridge called from page script; context is the activity that registered it. Script calls
    /// arrive on a WebView background thread, which is why the view work below is posted with
    /// RunOnUiThread. Finish and Redirect() cast context to SubActivity, so they work only when
    /// that activity is the host.
    /// </summary>
    public class WebViewJavaScriptInterface : Java.Lang.Object
    {
        Context context;
        public WebViewJavaScriptInterface(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// Same rule as MainActivity.IsBundledPage, applied here to URLs sent by script.
        /// </summary>
        private static bool IsBundledPage(string url)
        {
            if (string.IsNullOrEmpty(url)) return false;
            Android.Net.Uri uri = Android.Net.Uri.Parse(url);
            string path = uri.Path;
            return "file".Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase)
                && string.IsNullOrEmpty(uri.Host)
                && path != null
                && path.StartsWith("/android_asset/www/", StringComparison.Ordinal)
                && !path.Contains("..");
        }

        /// <summary>
        /// Hands the request to SubActivity's own back handling; the true returned to script is
        /// fixed.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public bool Finish()
        {
            ((SubActivity)context).OnBackPressed();
            return true;
        }

        /// <summary>
        /// Turns a missing "Cart" value into an empty string, so script always gets a string.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public string GetCart()
        {
            string strCart = CrossSecureStorage.Current.GetValue("Cart", null);
            if (strCart == null) { strCart = string.Empty; }
            return strCart;
        }
        /// <summary>
        /// Stores the string exactly as given; nothing checks that it is valid JSON.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public bool SetCart(string JsonString)
        {

            CrossSecureStorage.Current.SetValue("Cart", JsonString);
            return true;
        }

        /// <summary>
        /// Hides the soft keyboard only when some view in the activity has focus.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public bool HideKeyBoard()
        {
            ((Activity)context).RunOnUiThread(() =>
            {
                InputMethodManager imm = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                View view = ((Activity)context).CurrentFocus;
                if (view != null)
                    imm.HideSoftInputFromWindow(view.WindowToken, 0);
            });
            return true;
        }
        /// <summary>
        /// Ends SubActivity with its strReturnUrl as the "ReturnUrl" extra, which the starting
        /// activity's OnActivityResult turns into a load or a reload.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public bool Redirect()
        {
            Intent dataIntent = new Intent();
            dataIntent.PutExtra("ReturnUrl", ((SubActivity)context).strReturnUrl);
            ((SubActivity)context).SetResult(Result.Ok, dataIntent);
            ((SubActivity)context).Finish();
            return true;
        }
        /// <summary>
        /// Returns false and loads nothing for a URL outside the bundled pages; otherwise picks the
        /// sub WebView inside SubActivity and the main WebView anywhere else.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public bool Redirect(string Url)
        {
            if (!IsBundledPage(Url))
            {
                return false;
            }
            Activity objAct = (Activity)context;
            objAct.RunOnUiThread(() =>
            {
                WebView webView = objAct.FindViewById<WebView>(objAct is SubActivity ? Resource.Id.wv_subWebView : Resource.Id.webview);
                webView.LoadUrl(Url);

            });
            return true;
        }
        /// <summary>
        /// Starts SubActivity with request code 10 and "ShowHistory" = "N"; its result comes back
        /// to the starting activity's OnActivityResult.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public bool ShowActivity(string Url, string ReturnUrl, string Title)
        {
            Intent i = new Intent(context, typeof(SubActivity));
            i.PutExtra("Url", Url);
            i.PutExtra("ReturnUrl", ReturnUrl);
            i.PutExtra("ShowHistory", "N");
            i.PutExtra("Title", Title);
            ((Activity)context).StartActivityForResult(i, 10);
            return true;
        }

        /// <summary>
        /// The OK handler is empty, so pressing the button only closes the dialog.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public bool ShowAlert(string Title, string Message)
        {
            Android.App.AlertDialog alert = new Android.App.AlertDialog.Builder(context).Create();
            alert.SetTitle(Title);
            alert.SetMessage(Message);
            alert.SetButton("OK", (c, ev) =>
            {

            });

            alert.Show();

            return true;
        }
        /// <summary>
        /// Returns false at once, before the user answers; the answer counts only through
        /// ScriptToRun, which runs on "Yes" in the main WebView when ActivityId is "M" and in the
        /// sub WebView otherwise.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public bool ShowAlert(string Title, string Message, string ScriptToRun, string ActivityId)
        {
            Android.App.AlertDialog alert = new Android.App.AlertDialog.Builder(context).Create();
            alert.SetTitle(Title);
            alert.SetMessage(Message);
            alert.SetButton("Yes", (c, ev) =>
            {
                Activity objAct = (Activity)context;
                objAct.RunOnUiThread(() =>
                {
                    if (ActivityId == "M")
                    {
                        WebView webView = objAct.FindViewById<WebView>(Resource.Id.webview);
                        webView.EvaluateJavascript(ScriptToRun, null);
                    }
                    else
                    {
                        WebView webView = objAct.FindViewById<WebView>(Resource.Id.wv_subWebView);
                        webView.EvaluateJavascript(ScriptToRun, null);
                    }
                        
                });
            });
            alert.SetButton2("No", (c, ev) =>
            {

            });

            alert.Show();

            return false;

        }
        /// <summary>
        /// Shows Message as a long toast on the host context.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public bool ShowToast(string Message)
        {
            Toast.MakeText(context, Message, ToastLength.Long).Show();
            return true;
        }
        /// <summary>
        /// Rebuilds the action bar, leaves full screen and loads CallList.html with Status=A into
        /// the main WebView, so it acts on a host that has the main layout.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public bool SetHomeScreen(string Message)
        {
            Android.App.Activity objAct = (Android.App.Activity)context;
            objAct.RunOnUiThread(() =>
            {
                objAct.SetActionBar(objAct.FindViewById<Android.Widget.Toolbar>(Resource.Id.action_bar));
                objAct.ActionBar.Title = string.Empty;
                objAct.Window.ClearFlags(WindowManagerFlags.Fullscreen);
                objAct.ActionBar.SetLogo(Resource.Drawable.logo);

                BottomNavigationView navigation = objAct.FindViewById<BottomNavigationView>(Resource.Id.navigation);
                
                WebView webView = objAct.FindViewById<WebView>(Resource.Id.webview);

                webView.Settings.JavaScriptEnabled = true;
                webView.SetWebChromeClient(new WebChromeClient());
                webView.LoadUrl("file:///android_asset/www/CallList.html?Status=A");

            });
            return true;
        }

        /// <summary>
        /// Maps 1 to 5 to the same tabs as the TabIndex values in btmNav_ItemSelected; setting
        /// SelectedItemId runs that handler, which reloads only when the tab changes, and any other
        /// number does nothing.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public bool SetBottomNavIndex(int Index)
        {
            Android.App.Activity objAct = (Android.App.Activity)context;
            objAct.RunOnUiThread(() =>
            {

                BottomNavigationView navigation = objAct.FindViewById<BottomNavigationView>(Resource.Id.navigation);
                switch (Index)
                {
                    case 1:
                        navigation.SelectedItemId = Resource.Id.navigation_home;
                        break;
                    case 2:
                        navigation.SelectedItemId = Resource.Id.navigation_healthcare;
                        break;
                    case 3:
                        navigation.SelectedItemId = Resource.Id.navigation_token;
                        break;
                    case 4:
                        navigation.SelectedItemId = Resource.Id.navigation_call;
                        break;
                    case 5:
                        navigation.SelectedItemId = Resource.Id.navigation_account;
                        break;
                }
            });
            return true;
        }
        /// <summary>
        /// Joins the stored values with "-": after SetAuth("A", "u1", "p") it returns "Y-A-u1-p",
        /// and after LogOut it returns "N---", since the key then exists with empty values. Before
        /// any login the key is absent and it returns "N".
        /// </summary>
        [Export]
        [JavascriptInterface]
        public string GetAuth()
        {
            if (CrossSecureStorage.Current.GetValue("isLoggedIn", null) != null)
            {
                return CrossSecureStorage.Current.GetValue("isLoggedIn", null) + "-" + CrossSecureStorage.Current.GetValue("Name", null) + "-" + CrossSecureStorage.Current.GetValue("Uid", null) + "-" + CrossSecureStorage.Current.GetValue("Pwd", null);

            }
            return "N";
        }

        /// <summary>
        /// Writes "isLoggedIn" last, after the three values GetAuth reads with it.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public bool SetAuth(string Name,string Uid, string Pwd)
        {
            CrossSecureStorage.Current.SetValue("Name", Name);
            CrossSecureStorage.Current.SetValue("Uid", Uid);
            CrossSecureStorage.Current.SetValue("Pwd", Pwd);
            CrossSecureStorage.Current.SetValue("isLoggedIn", "Y");
            return true;
        }

        /// <summary>
        /// Returns null when no name has been stored, and an empty string after LogOut.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public string GetName()
        {
            return CrossSecureStorage.Current.GetValue("Name", null);
        }

        /// <summary>
        /// Overwrites the values instead of removing them, so GetAuth afterwards takes its joined
        /// branch with "N" first.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public bool LogOut()
        {
            CrossSecureStorage.Current.SetValue("Name", string.Empty);
            CrossSecureStorage.Current.SetValue("Uid", string.Empty);
            CrossSecureStorage.Current.SetValue("Pwd", string.Empty);
            CrossSecureStorage.Current.SetValue("isLoggedIn", "N");
            return true;
        }

        
    }

    /// <summary>
    /// WebView client for the main WebView; mActivity is the activity its error dialog attaches to.
    /// </summary>
    public class EtokenWebClient : WebViewClient
    {
        public bool ClearHistory = false;
        public Activity mActivity;
        public EtokenWebClient(Activity mActivity)
        {
            this.mActivity = mActivity;
        }
        /// <summary>
        /// Returning true tells the WebView the request was handled, so navigations started by the
        /// page don't load; pages in this WebView change through LoadUrl calls.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {

            return true;
        }
        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            
            base.OnPageStarted(view, url, favicon);
        }
        public override void OnPageFinished(WebView view, string url)
        {
        }
        /// <summary>
        /// Replaces the failed page with about:blank and shows a dialog whose OK button only closes
        /// it.
        /// </summary>
        [System.Obsolete]
        public override void OnReceivedError(WebView view, [GeneratedEnum] ClientError errorCode, string description, string failingUrl)
        {
            view.LoadUrl("about:blank");
            Android.App.AlertDialog alert = new Android.App.AlertDialog.Builder(mActivity).Create();
            alert.SetTitle("Error");
            alert.SetMessage("An internal error occured. !");
            alert.SetButton("OK", (c, ev) =>
            {

            });
            alert.Show();
        }
    }

    /// <summary>
    /// Firebase messaging service; only messages that carry a notification part produce a system
    /// notification.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    class Notification : FirebaseMessagingService
    {
        // Channel id shared by MainActivity.CreateNotificationChannel and the builder in
        // ShowNotification; CHANNEL_NAME is the name shown to the user.
        public const string URGENT_CHANNEL = "High";
        public const string CHANNEL_NAME = "Urgent";
        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);
            if (message.GetNotification() != null)
                ShowNotification(message.GetNotification().Title, message.GetNotification().Body);
        }

    

    // Tapping the notification opens MainActivity with ClearTop through a one-shot PendingIntent.
    // Notify always uses id 0, so each new notification replaces the one before it.
    public void ShowNotification(string Title, string Content)
        {
            NotificationManager notificationManager = NotificationManager.FromContext(this);
            Intent intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, intent, Android.App.PendingIntentFlags.OneShot);

            var defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
            //Display Notification  
            var notification = new NotificationCompat.Builder(this)
                .SetSmallIcon(Resource.Drawable.icon)
                .SetLargeIcon(BitmapFactory.DecodeResource(Resources, Resource.Drawable.icon))
                .SetContentTitle(Title)
                .SetContentText(Content)
                .SetChannelId(URGENT_CHANNEL)
                .SetAutoCancel(true)
                .SetSound(defaultSoundUri)
                .SetContentIntent(pendingIntent);

            //Display notification  
            notificationManager.Notify(0, notification.Build());
        }
    }
    /// <summary>
    /// Logs only whether a refreshed token exists, never the token itself.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    class MyFirebaseIdService : FirebaseInstanceIdService
    {
        public override void OnTokenRefresh()
        {
            base.OnTokenRefresh();

            Log.Debug("Refreshed Token: ", FirebaseInstanceId.Instance.Token == null ? "No token" : "Token received");
        }
    }
}
