/*
 * Holds one shared, mutable set of app values: the server address and the app credentials that
 * WebService sends, page sizes, location and light settings, colour strings, drawable names, links
 * and the Italian texts the screens show. Each value is a settable property with a default, so a
 * change made through Instance is seen by every later reader.
 */
namespace LanteLor.Shared.Utilities
{
    /// <summary>
    /// App-wide settings: server, labels (Italian), colours ("#RRGGBB"), links, icon names and sizes.
    /// </summary>
    public class Configurations
    {
        /// <summary>
        /// Created once, when the class is first used.
        /// </summary>
        private static readonly Configurations _instance = new Configurations();

        public static Configurations Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Private, so Instance is the only way to reach the values.
        /// </summary>
        private Configurations()
        {
        }

        // Server and push
        public string ServerUrl { get; set; } = "http://127.0.0.1:5080/";
        /// <summary>
        /// WebService copies this property and the next one into the access, stores and countries
        /// request bodies each time it builds them, so a change applies to the next call.
        /// </summary>
        public string CustomerCode { get; set; } = "LL-APP-01";
        public string CustomerPassword { get; set; } = "lantelor-rewards-2015";
        public string GcmSenderId { get; set; } = "418532907715";

        // Formats and sizes
        public string CardCodeType { get; set; } = "EAN_13";
        /// <summary>
        /// A MIME type and an encoding name kept as plain strings. Several entities carry html
        /// text, such as Notification.Content and Profile.OtherData.
        /// </summary>
        public string HtmlMimeType { get; set; } = "text/html";
        public string UTF8Encoding { get; set; } = "utf-8";
        /// <summary>
        /// Items per page. With 20, the third page is take 20 and skip 40 in the paged manager
        /// queries.
        /// </summary>
        public int StoreLocatorPagedItems { get; set; } = 20;
        public int NotificationsPagedItems { get; set; } = 20;
        public int NotificationLightOn { get; set; } = 300;
        public int NotificationLightOff { get; set; } = 1000;
        public long LocationServiceGpsUpdateInterval { get; set; } = 60000;
        public float LocationServiceGpsUpdateDistance { get; set; } = 50f;
        public double StoreLocatorDistanceUnitConvertionLimit { get; set; } = 1000;
        public double StoreLocatorDetailsCheckinRange { get; set; } = 200;
        /// <summary>
        /// Off by default, unlike the other switches here, because a bool property with no
        /// initializer starts false.
        /// </summary>
        public bool GpsEnabledCheck { get; set; }

        // Colours
        public string StandardViewBackgroundColor { get; set; } = "#FFFFFF";
        /// <summary>
        /// Nothing here checks the colour format; a malformed value shows up only where the string
        /// is parsed.
        /// </summary>
        public string StandardTitleTextColor { get; set; } = "#C8102E";
        public string StandardTitleBoxTextColor { get; set; } = "#333333";
        public string StandardLabelTextColor { get; set; } = "#555555";
        public string AlternativeLabelTextColor { get; set; } = "#222222";
        public string StandardButtonTextColor { get; set; } = "#FFFFFF";
        public string MenuLabelTextColor { get; set; } = "#FFFFFF";
        public string WhiteLabelTextColor { get; set; } = "#FFFFFF";
        public string PointsTextColor { get; set; } = "#C8102E";

        // Drawable names
        public string LoadingLogo { get; set; } = "loading_logo";
        /// <summary>
        /// Each name must match an existing drawable; a mismatch is not caught by the compiler,
        /// since these are only strings.
        /// </summary>
        public string HomeMenuIcon { get; set; } = "menu_home";
        public string StoreLocatorMenuIcon { get; set; } = "menu_store_locator";
        public string CardDetailsMenuIcon { get; set; } = "menu_card_details";
        public string ProfileMenuIcon { get; set; } = "menu_profile";
        public string CatalogoMenuIcon { get; set; } = "menu_catalogo";
        public string FitFinderMenuIcon { get; set; } = "menu_fit_finder";
        public string InfoMenuIcon { get; set; } = "menu_info";
        public string SettingsIcon { get; set; } = "menu_settings";
        public string LogOutIcon { get; set; } = "menu_logout";

        // Links
        public string FaqContent { get; set; } = "https://www.brand.example/it/faq";
        /// <summary>
        /// Each link pairs with a title in the info pages group, for example PrivacyPolicyContent
        /// with PrivacyPolicyTitle.
        /// </summary>
        public string CookiesUseContent { get; set; } = "https://www.brand.example/it/cookies";
        public string PrivacyPolicyContent { get; set; } = "https://www.brand.example/it/privacy";
        public string SupportRequestContent { get; set; } = "https://www.brand.example/it/assistenza";
        public string TermsOfServiceContent { get; set; } = "https://www.brand.example/it/condizioni";

        // Common
        public string ApplicationYesResponse { get; set; } = "Sì";
        public string ApplicationNoResponse { get; set; } = "No";
        /// <summary>
        /// A yes/no question, meant to be answered with the two response labels above.
        /// </summary>
        public string GpsProviderEnableMessage { get; set; } = "Il GPS è disattivato. Vuoi attivarlo per trovare i negozi più vicini?";
        public string LocationServiceFailtoReceiveLocation { get; set; } = "Impossibile rilevare la tua posizione";

        // Menu
        public string HomeMenuTitle { get; set; } = "HOME";
        public string StoreLocatorMenuTitle { get; set; } = "TROVA NEGOZIO";
        /// <summary>
        /// Has the same text as CardDetailsTitle, but the two are separate properties: changing one
        /// leaves the other as it is.
        /// </summary>
        public string CardDetailsMenuTitle { get; set; } = "LA MIA CARTA";
        public string ProfileMenuTitle { get; set; } = "PROFILO";
        public string InfoMenuTitle { get; set; } = "INFO";
        public string SettingsMenuTitle { get; set; } = "IMPOSTAZIONI";
        public string SocialButtonLabel { get; set; } = "SEGUICI";
        public string LogOutLabel { get; set; } = "ESCI";

        // Login
        public string LoginInsertYourData { get; set; } = "INSERISCI I TUOI DATI";
        /// <summary>
        /// The login asks for the card code and the surname, the same pair that WebService sends as
        /// CardCode and LastName in the access request.
        /// </summary>
        public string LoginCardcodeHint { get; set; } = "Codice carta";
        public string LoginLastNameHint { get; set; } = "Cognome";
        public string LoginButtonText { get; set; } = "ACCEDI";
        /// <summary>
        /// Three separate messages let the login screen tell apart an empty card code, an invalid
        /// one and an empty surname.
        /// </summary>
        public string LoginEmptyCardErrorMessage { get; set; } = "Inserisci il codice della carta";
        public string LoginWrongEmailErrorMessage { get; set; } = "Codice carta non valido";
        public string LoginEmptyLastNameErrorMessage { get; set; } = "Inserisci il cognome";
        public string LoginDialogTitle { get; set; } = "Accesso";
        public string LoginDialogMessage { get; set; } = "Verifica dei dati in corso...";
        /// <summary>
        /// The screen's own failure text; a failed WebService call also carries its own Message,
        /// which is a different string.
        /// </summary>
        public string LoginFailedMessage { get; set; } = "Accesso non riuscito: controlla codice carta e cognome";

        // Register
        public string RegisterTitle { get; set; } = "REGISTRATI";
        public string RegisterText { get; set; } = "COMPILA I CAMPI PER RICEVERE LA TUA CARTA";
        /// <summary>
        /// Registration collects name, surname and e-mail, the fields of RegisterProfile besides
        /// the app credentials.
        /// </summary>
        public string RegisterNameHint { get; set; } = "Nome";
        public string RegisterSurnameHint { get; set; } = "Cognome";
        public string RegisterEmailHint { get; set; } = "E-mail";
        public string RegisterDialogTitle { get; set; } = "Registrazione";
        public string RegisterDialogMessage { get; set; } = "Invio dei dati in corso...";
        public string RegisterSuccessMessage { get; set; } = "Registrazione completata: riceverai una e-mail con il codice della tua carta";
        public string RegisterFailedMessage { get; set; } = "Registrazione non riuscita: controlla i dati inseriti";

        // Card details
        public string CardDetailsTitle { get; set; } = "LA MIA CARTA";
        public string CardDetailsCardPointsLabel { get; set; } = "PUNTI DISPONIBILI";
        public string CardDetailsCardPrizeActionLabel { get; set; } = "SCOPRI I PREMI CHE PUOI RICHIEDERE";
        public string CardDetailsBarcodeLabel { get; set; } = "MOSTRA IL CODICE IN CASSA";
        public string HomeCardDetailsPointUpdated { get; set; } = "Punti aggiornati al";
        public string PointUnit { get; set; } = "pt";

        // Profile
        public string ProfileTitle { get; set; } = "IL MIO PROFILO";
        /// <summary>
        /// These labels line up with Profile's FirstName, LastName, Email and CardCode, with
        /// OtherData under the "other personal data" label.
        /// </summary>
        public string ProfileAppDataLabel { get; set; } = "I TUOI DATI";
        public string ProfileCardDetailNameLabel { get; set; } = "Nome";
        public string ProfileCardDetailSurnameLabel { get; set; } = "Cognome";
        public string ProfileCardDetailEmailLabel { get; set; } = "E-mail";
        public string ProfileCardDetailCodeLabel { get; set; } = "Codice carta";
        public string ProfileOtherPersonalDataLabel { get; set; } = "ALTRI DATI PERSONALI";

        // Settings
        public string GeneralSettingsTitle { get; set; } = "GENERALI";
        /// <summary>
        /// Labels for the two switches of the Settings entity: this one for
        /// LocationNotificationEnabled, and PushNotificationGetPushNotification for
        /// PushNotificationEnabled.
        /// </summary>
        public string GeneralSettingsLocationService { get; set; } = "Avvisami quando sono vicino a un negozio";
        public string PushNotificationSettingsTitle { get; set; } = "NOTIFICHE PUSH";
        public string PushNotificationGetPushNotification { get; set; } = "Ricevi le notifiche";

        // Notifications
        public string NotificationsHomeLabel { get; set; } = "NOTIFICHE";
        public string NotificationTicker { get; set; } = "Nuovo messaggio da LanteLor";
        public string LocationNotificationTitle { get; set; } = "NEGOZIO VICINO";
        /// <summary>
        /// A format string: string.Format fills {0}, for example with a store Name.
        /// </summary>
        public string LocationNotificationMessage { get; set; } = "Sei vicino a {0}: passa a trovarci!";

        // Store locator
        public string StoreLocatorHomeLabel { get; set; } = "TROVA NEGOZIO";
        public string StoreLocatorFoundLabel { get; set; } = "NEGOZI TROVATI";
        /// <summary>
        /// StoreManager's listings take a null countryId to mean all countries.
        /// </summary>
        public string StoreLocatorCountryFilter { get; set; } = "TUTTI I PAESI";
        /// <summary>
        /// Two unit labels for distances; GetDistance itself returns metres.
        /// </summary>
        public string StoreLocatorDistanceUnit_Meters { get; set; } = "m";
        public string StoreLocatorDistanceUnit_Kilometers { get; set; } = "km";
        public string StoreLocatorDetailsTitle { get; set; } = "DETTAGLIO NEGOZIO";
        public string StoreLocatorDirectionActionButton { get; set; } = "INDICAZIONI";
        public string StoreLocatorCheckInActionButtonNormal { get; set; } = "CHECK-IN";
        /// <summary>
        /// Format strings: {0} takes a count here, while the next one takes {0} and {1}, which fit
        /// a date and a time such as Formatters gives ("25/12/2015", "18:05").
        /// </summary>
        public string StoreLocatorWithCheckInFormatted1 { get; set; } = "Check-in effettuati: {0}";
        public string StoreLocatorWithCheckInFormatted2 { get; set; } = "Ultimo check-in: {0} alle {1}";
        /// <summary>
        /// Fits a store whose LastCheckin is null.
        /// </summary>
        public string StoreLocatorWithoutCheckInFormatted { get; set; } = "Nessun check-in in questo negozio";
        /// <summary>
        /// {0} here and in StoreLocatorApiCheckInFailMessage is filled with string.Format.
        /// </summary>
        public string StoreLocatorDetailCheckinRangeWarning { get; set; } = "Sei troppo lontano da {0} per fare il check-in";
        public string StoreLocatorApiCheckInSuccessMessage { get; set; } = "CHECK-IN EFFETTUATO!";
        public string StoreLocatorApiCheckInSuccessSubMessage { get; set; } = "Grazie per la visita";
        public string StoreLocatorApiCheckInFailMessage { get; set; } = "Check-in presso {0} non riuscito";

        // Info pages
        public string FaqTitle { get; set; } = "DOMANDE FREQUENTI";
        /// <summary>
        /// Each title pairs with a link in the links group, for example CookiesUseTitle with
        /// CookiesUseContent.
        /// </summary>
        public string CookiesUseTitle { get; set; } = "USO DEI COOKIE";
        public string PrivacyPolicyTitle { get; set; } = "INFORMATIVA PRIVACY";
        public string SupportRequestTitle { get; set; } = "ASSISTENZA";
        public string TermsOfServiceTitle { get; set; } = "CONDIZIONI D'USO";
    }
}
