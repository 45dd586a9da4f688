// Stand-in for Firebase.Iid and Firebase.Messaging: the instance ID's token, topics, and messages sent to a topic
// reaching the app's registered services.
using Android.App;

namespace Firebase.Iid
{
    public class FirebaseInstanceId
    {
        string token;
        public static FirebaseInstanceId Instance { get; internal set; } = new FirebaseInstanceId();

        public string Token
        {
            get
            {
                if (token != null) return token;
                token = Guid.NewGuid().ToString("N");
                Launcher.Serve("com.google.firebase.INSTANCE_ID_EVENT", s => ((FirebaseInstanceIdService)s).OnTokenRefresh());
                return token;
            }
        }

        public void DeleteInstanceId() => token = null;
    }

    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh() { }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessaging
    {
        readonly HashSet<string> topics = new HashSet<string>();
        public static FirebaseMessaging Instance { get; internal set; } = new FirebaseMessaging();

        public void SubscribeToTopic(string topic) { lock (topics) topics.Add(topic); }

        // A message that the server sends to a topic; with no title it carries data alone.
        public void Send(string topic, string title, string body)
        {
            lock (topics) if (!topics.Contains(topic)) return;
            Launcher.Serve("com.google.firebase.MESSAGING_EVENT", s => ((FirebaseMessagingService)s).OnMessageReceived(new RemoteMessage(title, body)));
        }
    }

    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }
    }

    public class RemoteMessage(string title, string body)
    {
        public class Notification
        {
            public string Title, Body;
        }

        public Notification GetNotification() => title == null ? null : new Notification { Title = title, Body = body };
    }
}
