// The example plays the device: it launches E_token, waits for the main screen, then runs each line of standard
// input as a tap, a key, a page's call or a push message, under the UI lock. The stand-in prints what the phone shows.
using Android.App;
using Android.Support.Design.Widget;
using Android.Webkit;
using E_token;
using Firebase.Messaging;

Activity main = Launcher.Launch(typeof(MainActivity).Assembly);
SpinWait.SpinUntil(() => { lock (Launcher.Ui) return main.FindViewById<WebView>(Resource.Id.webview)?.Url != null; }, 5000);
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', 2);
    string rest = words.Length > 1 ? words[1] : "";
    lock (Launcher.Ui)
    {
        try
        {
            switch (words[0])
            {
                case "tab": main.FindViewById<BottomNavigationView>(Resource.Id.navigation).SelectedItemId = (int)typeof(Resource.Id).GetField(rest).GetValue(null); break;
                case "back": Launcher.Top.OnBackPressed(); break;
                case "up": Launcher.Up(); break;
                case "js": string[] call = rest.Split(' ', 2); Console.WriteLine("=> " + Launcher.Page.Call("EtokenApp", call[0], call.Length > 1 ? call[1].Split('|') : [])); break;
                case "link": Launcher.Page.Tap(rest); break;
                case "press": Launcher.Dialog.Press(rest); break;
                case "push": string[] message = rest.Split('|'); FirebaseMessaging.Instance.Send(message[0], message.ElementAtOrDefault(1), message.ElementAtOrDefault(2)); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
    }
}
