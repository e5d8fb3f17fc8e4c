[assembly: Android.Runtime.ResourceDesignerAttribute("LanteLor.Droid.Resource", IsApplication = true)]

// Kept by hand in step with the files under Resources/ (no aapt runs here):
// one constant per anim file, colour, drawable, @+id/ and layout file, numbered aapt-style.
namespace LanteLor.Droid
{
    public partial class Resource
    {
        public partial class Animation
        {
            public const int slide_in_right = 0x7f040000;
            public const int slide_out_left = 0x7f040001;
        }
        public partial class Color
        {
            public const int notificationReadBackground = 0x7f060000;
            public const int notificationUnreadBackground = 0x7f060001;
        }
        public partial class Drawable
        {
            public const int ic_launcher = 0x7f020000;
            public const int icon = 0x7f020001;
            public const int loading_logo = 0x7f020002;
            public const int menu_card_details = 0x7f020003;
            public const int menu_catalogo = 0x7f020004;
            public const int menu_fit_finder = 0x7f020005;
            public const int menu_home = 0x7f020006;
            public const int menu_info = 0x7f020007;
            public const int menu_logout = 0x7f020008;
            public const int menu_profile = 0x7f020009;
            public const int menu_settings = 0x7f02000a;
            public const int menu_social = 0x7f02000b;
            public const int menu_store_locator = 0x7f02000c;
        }
        public partial class Id
        {
            public const int CountryFilterSpinner = 0x7f080000;
            public const int MainLayout = 0x7f080001;
            public const int RegisterButton = 0x7f080002;
            public const int RegisterEmail = 0x7f080003;
            public const int RegisterFirstName = 0x7f080004;
            public const int RegisterLabel = 0x7f080005;
            public const int RegisterLastName = 0x7f080006;
            public const int SocialFacebookButton = 0x7f080007;
            public const int SocialFacebookLabelCaption = 0x7f080008;
            public const int SocialInstagramButton = 0x7f080009;
            public const int SocialInstagramLabelCaption = 0x7f08000a;
            public const int SocialLabel = 0x7f08000b;
            public const int SocialLinkedinLabelCaption = 0x7f08000c;
            public const int SocialPinterestButton = 0x7f08000d;
            public const int SocialPinterestLabelCaption = 0x7f08000e;
            public const int SocialTwitterButton = 0x7f08000f;
            public const int SocialTwitterLabelCaption = 0x7f080010;
            public const int SocialYoutubeButton = 0x7f080011;
            public const int SocialYoutubeLabelCaption = 0x7f080012;
            public const int StoreLocatorLayoutPanel = 0x7f080013;
            public const int StoreLocatorShowMapIcon = 0x7f080014;
            public const int StoreLocatorStoreList = 0x7f080015;
            public const int StoreLocatorStoreListTitle = 0x7f080016;
            public const int StoreLocatorTitleBox = 0x7f080017;
            public const int barcodeImg = 0x7f080018;
            public const int boxCookiesUse = 0x7f080019;
            public const int boxFaq = 0x7f08001a;
            public const int buttonCookiesinCard = 0x7f08001b;
            public const int cardAvailablePoints = 0x7f08001c;
            public const int cardBarcodeLabel = 0x7f08001d;
            public const int cardCode = 0x7f08001e;
            public const int cardDetailsTitle = 0x7f08001f;
            public const int cardLaskUpdate = 0x7f080020;
            public const int cardPointsLabel = 0x7f080021;
            public const int cardPrizesActionLabel = 0x7f080022;
            public const int cardPrizesLabel = 0x7f080023;
            public const int cookiesUseTitle = 0x7f080024;
            public const int facTitleBox = 0x7f080025;
            public const int faqTitle = 0x7f080026;
            public const int footer_privacy_policy = 0x7f080027;
            public const int header_back_button = 0x7f080028;
            public const int home_layout = 0x7f080029;
            public const int home_notifications_button = 0x7f08002a;
            public const int home_notifications_count = 0x7f08002b;
            public const int home_store_locator_button = 0x7f08002c;
            public const int home_title = 0x7f08002d;
            public const int info_cookies_use_button = 0x7f08002e;
            public const int info_faq_button = 0x7f08002f;
            public const int info_layout = 0x7f080030;
            public const int info_privacy_policy_button = 0x7f080031;
            public const int info_support_request_button = 0x7f080032;
            public const int info_terms_of_service_button = 0x7f080033;
            public const int info_title = 0x7f080034;
            public const int itemNotificationDate = 0x7f080035;
            public const int itemNotificationShortDescription = 0x7f080036;
            public const int itemNotificationTitle = 0x7f080037;
            public const int ivMenuFragmentLogout = 0x7f080038;
            public const int ivMenuItemIcon = 0x7f080039;
            public const int llMenuFragmentLogoutContainer = 0x7f08003a;
            public const int loading_layout = 0x7f08003b;
            public const int loading_logo = 0x7f08003c;
            public const int loginButton = 0x7f08003d;
            public const int loginCardcode = 0x7f08003e;
            public const int loginInsertLabel = 0x7f08003f;
            public const int loginLastName = 0x7f080040;
            public const int map = 0x7f080041;
            public const int notifications_layout = 0x7f080042;
            public const int notifications_list = 0x7f080043;
            public const int privacy_policy_layout = 0x7f080044;
            public const int privacy_policy_title = 0x7f080045;
            public const int privacy_policy_view_url = 0x7f080046;
            public const int profilCardDetailsBoxInfo = 0x7f080047;
            public const int profile_app_data_label = 0x7f080048;
            public const int profile_cardcode_detail = 0x7f080049;
            public const int profile_cardcode_detail_label = 0x7f08004a;
            public const int profile_email_detail = 0x7f08004b;
            public const int profile_email_detail_label = 0x7f08004c;
            public const int profile_first_name_detail = 0x7f08004d;
            public const int profile_first_name_detail_label = 0x7f08004e;
            public const int profile_last_name_detail = 0x7f08004f;
            public const int profile_last_name_detail_label = 0x7f080050;
            public const int profile_layout = 0x7f080051;
            public const int profile_other_data = 0x7f080052;
            public const int profile_other_data_label = 0x7f080053;
            public const int profile_title = 0x7f080054;
            public const int registerButton = 0x7f080055;
            public const int scan_button = 0x7f080056;
            public const int settings_general_account_title = 0x7f080057;
            public const int settings_general_location_checkbox = 0x7f080058;
            public const int settings_general_location_label = 0x7f080059;
            public const int settings_layout = 0x7f08005a;
            public const int settings_push_notification_get_push_notification_checkbox = 0x7f08005b;
            public const int settings_push_notification_get_push_notification_label = 0x7f08005c;
            public const int settings_push_notification_title = 0x7f08005d;
            public const int sliding_menu_button = 0x7f08005e;
            public const int sliding_menu_frame = 0x7f08005f;
            public const int storeLocatorDetailsActionCheckInboxLayout = 0x7f080060;
            public const int storeLocatorDetailsActionCheckInboxSuccessMessage = 0x7f080061;
            public const int storeLocatorDetailsActionCheckInboxSuccessMessage1 = 0x7f080062;
            public const int storeLocatorDetailsActionCheckInboxSuccessMessage2 = 0x7f080063;
            public const int storeLocatorDetailsActionCheckInboxText = 0x7f080064;
            public const int storeLocatorDetailsActionOpenDirectionButton = 0x7f080065;
            public const int storeLocatorDetailsCheckInStats = 0x7f080066;
            public const int storeLocatorDetailsCheckLastCheckinCheckInStats = 0x7f080067;
            public const int storeLocatorDetailsIconCall = 0x7f080068;
            public const int storeLocatorDetailsIndirizzo = 0x7f080069;
            public const int storeLocatorDetailsNome = 0x7f08006a;
            public const int storeLocatorDetailsTelefono = 0x7f08006b;
            public const int storeLocatorDetailsTitleBox = 0x7f08006c;
            public const int storeLocatorDetailsView = 0x7f08006d;
            public const int supportRequestContent = 0x7f08006e;
            public const int supportRequestTitleBox = 0x7f08006f;
            public const int supportRequestView = 0x7f080070;
            public const int taskContentNotification = 0x7f080071;
            public const int taskNotificationBarcodeImage = 0x7f080072;
            public const int taskNotificationBarcodeLabel = 0x7f080073;
            public const int taskNotificationDate = 0x7f080074;
            public const int taskNotificationView = 0x7f080075;
            public const int taskTitle = 0x7f080076;
            public const int termsOfServiceContent = 0x7f080077;
            public const int termsOfServiceTitleBox = 0x7f080078;
            public const int termsOfServiceView = 0x7f080079;
            public const int title_notifications_label = 0x7f08007a;
            public const int tvMenuFragmentCardNumber = 0x7f08007b;
            public const int tvMenuFragmentLogout = 0x7f08007c;
            public const int tvMenuFragmentProfileName = 0x7f08007d;
            public const int tvMenuItemTitle = 0x7f08007e;
            public const int tvStoreAddress = 0x7f08007f;
            public const int tvStoreDistance = 0x7f080080;
            public const int tvStoreName = 0x7f080081;
            public const int unreadNotificationLabel = 0x7f080082;
            public const int wvCookiesUseContent = 0x7f080083;
            public const int wvFaqContent = 0x7f080084;
        }
        public partial class Layout
        {
            public const int CardDetailsLayout = 0x7f030000;
            public const int CookiesUseLayout = 0x7f030001;
            public const int FaqLayout = 0x7f030002;
            public const int ItemNotification = 0x7f030003;
            public const int MapLayout = 0x7f030004;
            public const int MenuFragment = 0x7f030005;
            public const int MenuListItem = 0x7f030006;
            public const int RegisterLayout = 0x7f030007;
            public const int Social = 0x7f030008;
            public const int StoreLocatorDetailsActivity = 0x7f030009;
            public const int StoreLocatorLayout = 0x7f03000a;
            public const int StoreLocatorListItem = 0x7f03000b;
            public const int SupportRequestActivity = 0x7f03000c;
            public const int TaskNotificationActivity = 0x7f03000d;
            public const int TermsOfServiceActivity = 0x7f03000e;
            public const int activity_home = 0x7f03000f;
            public const int activity_info = 0x7f030010;
            public const int activity_loading = 0x7f030011;
            public const int activity_login = 0x7f030012;
            public const int activity_notifications = 0x7f030013;
            public const int activity_privacy_policy = 0x7f030014;
            public const int activity_profile = 0x7f030015;
            public const int activity_settings = 0x7f030016;
            public const int container_settings_push_notification = 0x7f030017;
            public const int container_settings_row_checkbox = 0x7f030018;
            public const int sliding_menu = 0x7f030019;
        }
    }
}
