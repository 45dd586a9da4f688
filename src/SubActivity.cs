/*
 * Hosts a portrait WebView screen that loads the "Url" intent extra, shows a toolbar titled by
 * "Title" unless it is empty, and exposes a JavaScript interface to the page. When a launched
 * activity returns, the WebView loads the returned ReturnUrl or reloads on "Reload". Back and the
 * toolbar home button both finish with the stored ReturnUrl as an Ok result.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace E_token
{
    [Activity(Label = "SubActivity", Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SubActivity : Activity
    {
        /// <summary>
        /// Set from the launching intent in OnCreate and handed back to the caller by
        /// OnBackPressed.
        /// </summary>
        public string strReturnUrl;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.sub_activity);

            WebView wvWebview = FindViewById<WebView>(Resource.Id.wv_subWebView);

            wvWebview.SetWebViewClient(new EtokenWebClient(this));

            wvWebview.Settings.JavaScriptEnabled = true;

            // make sure autofill is disabled, to prevent random native crash
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                this.Window.DecorView.ImportantForAutofill = ImportantForAutofill.NoExcludeDescendants;
            }

            var resUrl = Intent.GetStringExtra("Url");
            strReturnUrl = Intent.GetStringExtra("ReturnUrl");
            var Title = Intent.GetStringExtra("Title");

            wvWebview.LoadUrl(resUrl); // 접속할 URL 설정

            // Only an exact empty string hides the toolbar; a missing extra comes back null and
            // takes the else branch.
            if (Title == string.Empty)
                FindViewById<Toolbar>(Resource.Id.tb_subToolbar).Visibility = ViewStates.Gone;
            else
            {
                SetActionBar(FindViewById<Toolbar>(Resource.Id.tb_subToolbar));
                ActionBar.Title = Title;

                ActionBar.SetDisplayHomeAsUpEnabled(true);      // 네비게이션 바 적용
                ActionBar.SetHomeButtonEnabled(true);           // 네비게이션 버튼 활성화
            }

            // Page scripts reach WebViewJavaScriptInterface under the name EtokenApp.
            wvWebview.AddJavascriptInterface(new WebViewJavaScriptInterface(this), "EtokenApp");
        }

        protected override void OnActivityResult(int requestCode,
                                        Android.App.Result resultCode, Intent data)
        {
            // Request code 0 stores "CanGoback" as "Y" in secure storage whatever the result code,
            // even when no data comes back.
            if (requestCode == 0)
            {
                Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("CanGoback", "Y");
            }

            WebView wvWebview = FindViewById<WebView>(Resource.Id.wv_subWebView);

            // Without result data the WebView stays on its current page.
            if (data == null)
                return;

            // A non-empty value other than "Reload" is loaded as a URL, "Reload" refreshes the
            // current page, and an empty string leaves it unchanged.
            if (data.GetStringExtra("ReturnUrl") != string.Empty && data.GetStringExtra("ReturnUrl") != "Reload")
                wvWebview.LoadUrl(data.GetStringExtra("ReturnUrl"));
            else if (data.GetStringExtra("ReturnUrl") == "Reload")
                wvWebview.Reload();
        }

        // Back 버튼을 눌렀을 경우, 이전 Back으로 Result를 Return 한다.

        public override void OnBackPressed()
        {
            Intent result = new Intent();

            result.PutExtra("ReturnUrl", strReturnUrl);

            SetResult(Result.Ok, result);

            Finish();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The up button reuses the back handling, so both paths return the same result to the
            // caller.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
