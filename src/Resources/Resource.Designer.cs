namespace E_token
{
    public partial class Resource
    {
        public partial class Layout
        {
            public const int activity_splash = 2130903040;
            public const int main = 2130903041;
            public const int sub_activity = 2130903042;
        }
        public partial class Id
        {
            public const int action_bar = 2131230720;
            public const int webview = 2131230721;
            public const int navigation = 2131230722;
            public const int navigation_home = 2131230723;
            public const int navigation_healthcare = 2131230724;
            public const int navigation_token = 2131230725;
            public const int navigation_call = 2131230726;
            public const int navigation_account = 2131230727;
            public const int wv_subWebView = 2131230728;
            public const int tb_subToolbar = 2131230729;
        }
        public partial class Drawable
        {
            public const int logo = 2130837504;
            public const int icon = 2130837505;
        }
    }
}
