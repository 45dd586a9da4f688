// Stand-in for Android.Views, Android.Views.InputMethods, Android.Widget and the design library's bottom navigation:
// views made from the layout files, the window, the soft keyboard and toasts.
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.Design.Internal;
using Android.Views;

namespace Android.Views
{
    public enum ImportantForAutofill { NoExcludeDescendants = 8 }
    public enum ViewStates { Visible = 0, Gone = 8 }

    [Flags]
    public enum WindowManagerFlags { Fullscreen = 1024 }

    public interface IMenuItem
    {
        int ItemId { get; }
        bool IsChecked { get; }
    }

    public class MenuItem : IMenuItem
    {
        public int ItemId { get; init; }
        public bool IsChecked { get; set; }
    }

    public class View : Java.Lang.Object
    {
        public int Id;
        public Context Context;
        public ViewStates Visibility;
        public bool LongClickable = true;
        public ImportantForAutofill ImportantForAutofill;
        public IBinder WindowToken => (Context as Activity)?.Window;
        internal virtual void Inflate(XElement element) { }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();
        public int ChildCount => Children.Count;
        public View GetChildAt(int index) => Children[index];
    }

    public class Window : IBinder
    {
        public View DecorView = new View();
        public WindowManagerFlags Flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
    }
}

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
        public static bool Shown;

        public bool HideSoftInputFromWindow(IBinder windowToken, int flags)
        {
            if (!Shown || windowToken != Launcher.Top.Window) return false;
            Shown = false;
            Launcher.Show("keyboard hidden");
            return true;
        }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    public class Toolbar : View { }

    public class Toast
    {
        string text;
        /// <summary>
        /// The duration is ignored here; Android shows the toast for a short or a long time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        public void Show() => Launcher.Show("toast: " + text);
    }
}

namespace Android.Support.Design.Widget
{
    public class BottomNavigationView : ViewGroup
    {
        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public IMenuItem Item { get; init; }
        }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;
        IEnumerable<MenuItem> Items => ((ViewGroup)Children[0]).Children.Select(v => (MenuItem)((BottomNavigationItemView)v).ItemData);

        // Set as a tap on the item does.
        public int SelectedItemId
        {
            get => Items.First(i => i.IsChecked).ItemId;
            set
            {
                // An id with no item throws here, unlike Android, where setting an unknown id does
                // nothing.
                MenuItem item = Items.First(i => i.ItemId == value);
                foreach (MenuItem other in Items) other.IsChecked = other == item;
                NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs { Item = item });
            }
        }

        internal override void Inflate(XElement element)
        {
            var menu = new BottomNavigationMenuView();
            string file = element.Attributes().First(a => a.Name.LocalName == "menu").Value.Substring(1) + ".xml";
            foreach (XElement item in XElement.Load(Launcher.FilePath("Resources", file)).Elements("item"))
                menu.Children.Add(new BottomNavigationItemView { ItemData = new MenuItem { ItemId = Launcher.IdOf(item) } });
            Children.Add(menu);
        }
    }
}

namespace Android.Support.Design.Internal
{
    public class BottomNavigationMenuView : ViewGroup
    {
        public bool mShiftingMode = true;

        public void UpdateMenuView()
        {
            foreach (BottomNavigationItemView item in Children) item.SetChecked(item.ItemData.IsChecked);
        }
    }

    public class BottomNavigationItemView : View
    {
        public IMenuItem ItemData;
        public bool ShiftingMode = true, Checked;
        public void SetShiftingMode(bool enabled) => ShiftingMode = enabled;
        public void SetChecked(bool @checked) => Checked = @checked;
    }
}
