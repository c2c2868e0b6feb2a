/*
 * Holds every user-facing string as a static property and fills them for one language, Portuguese
 * or English. Initialize reads Settings.DisplayLanguage, stores "en" when the value is anything
 * else, and passes the code to AppLanguage, which fills the day names through AppDayOfWeek, the
 * update, connectivity and permission messages through AppSettings, and then the remaining texts.
 * A few properties are computed at each read from Settings.FirstApp or ClassConnectivity.Type
 * instead of being stored. The stored properties are null until AppLanguage has run once. The
 * instance member DataLanguages lists the two supported languages with their display names.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using CaldeNo.Class;
using CaldeNo.Helpers;

namespace CaldeNo.Lang
{
    public class MultiLanguage
    {

        /// <summary>
        /// Private setters mean only the language switches in this class assign these texts;
        /// callers read them after Initialize.
        /// </summary>
        public static string TitleApp { get; private set; }

        /// <summary>
        /// The first-install welcome text, distinct from Settings.FirstApp, the flag that decides
        /// when it is shown.
        /// </summary>
        public static string FirstApp { get; private set; }
        public static string RequiredUpdateBootstrap { get; private set; }
        public static string CheckUpdateBootstrap { get; private set; }

        /// <summary>
        /// Evaluated on every read: while Settings.FirstApp is true it returns the welcome text,
        /// and after the first successful bootstrap it returns the text saying the app must be
        /// online to update; BootstrapData shows it in its retry alert.
        /// </summary>
        public static string MessageRequired => Settings.FirstApp ? FirstApp : RequiredUpdateBootstrap;
        /// <summary>
        /// Same switch for the loading overlay: PrepareApp on first install, CheckUpdateBootstrap
        /// afterwards.
        /// </summary>
        public static string MessageLoading => Settings.FirstApp ? PrepareApp : CheckUpdateBootstrap;

        /// <summary>
        /// Section and menu titles.
        /// </summary>
        public static string Locality { get; private set; }
        public static string Activity { get; private set; }
        public static string Operator { get; private set; }
        public static string Product { get; private set; }
        public static string Highlight { get; private set; }
        public static string Terms { get; private set; }
        public static string IntroIcon { get; private set; }
        public static string Search { get; private set; }
        public static string Favorites { get; private set; }
        public static string Apps { get; private set; }

        /// <summary>
        /// Texts for empty lists, one per section.
        /// </summary>
        public static string NoFoundLocality { get; private set; }
        public static string NoFoundActivity { get; private set; }
        public static string NoFoundOperator { get; private set; }
        public static string NoFoundHighlight { get; private set; }
        public static string NoFoundFavorites { get; private set; }

        /// <summary>
        /// Labels for descriptive fields, schedules, prices, group sizes, accessibility and
        /// favorites.
        /// </summary>
        public static string Description { get; private set; }
        public static string Information { get; private set; }
        public static string Gallery { get; private set; }
        public static string Photo { get; private set; }
        public static string NoFoundGallery { get; private set; }
        public static string Contacts { get; private set; }
        public static string Location { get; private set; }
        public static string Schedule { get; private set; }
        public static string Morning { get; private set; }
        public static string Afternoon { get; private set; }
        public static string Price { get; private set; }
        public static string Difficulty { get; private set; }
        public static string Quantity { get; private set; }
        public static string Minimum { get; private set; }
        public static string Maximum { get; private set; }
        public static string People { get; private set; }
        public static string Wheelchair { get; private set; }
        public static string InfoWheelchair { get; private set; }
        public static string InsertSaveFavorite { get; private set; }
        public static string RemoveSaveFavorite { get; private set; }
        public static string DeleteFavorites { get; private set; }
        public static string ConfirmDeleteFavorites { get; private set; }
        public static string ConfirmDeleteItemFavorite { get; private set; }
        /// <summary>
        /// Rating labels in order from one star to five, lowest to highest.
        /// </summary>
        public static string StarOne { get; private set; }
        public static string StarTwo { get; private set; }
        public static string StarThree { get; private set; }
        public static string StarFour { get; private set; }
        public static string StarFive { get; private set; }

        /// <summary>
        /// Map layer names plus distance and duration labels.
        /// </summary>
        public static string Layers { get; private set; }
        public static string Normal { get; private set; }
        public static string Hybrid { get; private set; }
        public static string Satellite { get; private set; }
        public static string Distance { get; private set; }
        public static string Duration { get; private set; }

        /// <summary>
        /// Generic dialog and button texts; Yes, No and Retry label the bootstrap dialogs.
        /// </summary>
        public static string Loading { get; private set; }
        public static string PleaseWait { get; private set; }
        /// <summary>
        /// Returned by MessageLoading while Settings.FirstApp is true.
        /// </summary>
        public static string PrepareApp { get; private set; }
        public static string Exit { get; private set; }
        public static string Send { get; private set; }
        public static string RequiredOption { get; private set; }
        public static string Update { get; private set; }
        public static string Yes { get; private set; }
        public static string No { get; private set; }
        public static string Cancel { get; private set; }
        public static string Retry { get; private set; }
        public static string Share { get; private set; }
        public static string GoogleMaps { get; private set; }

        /// <summary>
        /// Settings texts; LanguageName and TwoLetter describe the active language, while English
        /// and Portuguese are each language's name in itself.
        /// </summary>
        public static string Definitions { get; private set; }
        public static string LanguageText { get; private set; }
        public static string General { get; private set; }
        public static string LanguageName { get; private set; }
        public static string TwoLetter { get; private set; }
        public static string English { get; private set; }
        public static string Portuguese { get; private set; }

        /// <summary>
        /// Must run before any text is read; calling it again reapplies the stored language, so
        /// after Settings.DisplayLanguage changes a second call switches every stored text.
        /// </summary>
        public static void Initialize()
        {
            var language = Settings.DisplayLanguage;
            // The @ prefix only marks a verbatim identifier; it is the same local variable.
            switch (@language)
            {
                case "pt":
                    break;
                case "en":
                    break;
                // Any other code is replaced by "en" and persisted, e.g. a French device gives the
                // default "fr", so "en" is stored and later launches read it directly. A
                // Portuguese or English device stores nothing here and keeps following the device
                // culture.
                default:
                    Settings.DisplayLanguage = "en";
                    break;
            }

            // Reads the setting back rather than the local, so the replacement above takes effect.
            AppLanguage(Settings.DisplayLanguage);
        }

        /// <summary>
        /// The switch has no default branch, so an unsupported code leaves every text at its
        /// previous value, null on first use; Initialize passes only "pt" or "en".
        /// </summary>
        private static void AppLanguage(string twoletter)
        {
            // Day names and the AppSettings messages are set first, through their own switches on
            // the same two codes.
            AppDayOfWeek(twoletter);
            AppSettings(twoletter);

            switch (twoletter)
            {
                case "pt":
                    // Both cases assign the same set of properties, so switching language
                    // overwrites every text; a property added to one case needs a value in the
                    // other as well.
                    TitleApp = "Náutica & Natureza";
                    FirstApp = "Bem-vindo!\n\nÉ a primeira vez que está a utilizar esta aplicação. Por esse motivo, é necessário uma ligação à internet para a visualização de conteúdos.\nPosteriormente, só precisará de estar ligado à internet para a realização de atualizações.\n\nAtenciosamente,\nAlto Minho (Náutica & Natureza)";
                    RequiredUpdateBootstrap = "A aplicação necessita de estar online para atualizar.\nPor favor, verifique sua conexão e tente novamente.";
                    CheckUpdateBootstrap = "A verificar atualização...";
                    
                    Locality = "Concelhos";
                    Activity = "Atividades";
                    Operator = "Operadores";
                    Product = "Produtos";
                    Highlight = "Destaques";
                    Terms = "Termos e condições";
                    IntroIcon = "Altere a ordem da procura";
                    Search = "Pesquisa";
                    Favorites = "Favoritos";
                    Apps = "Mais aplicações...";

                    NoFoundLocality = "Nenhum concelhos";
                    NoFoundActivity = "Nenhum atividades";
                    NoFoundOperator = "Nenhum operadores";
                    NoFoundHighlight = "Nenhum destaques";
                    NoFoundFavorites = "Nenhum favoritos";

                    Description = "Descrição";
                    Information = "Informação";
                    Gallery = "Galeria";
                    Photo = "Foto";
                    NoFoundGallery = "Atualmente não há fotos disponíveis para esta atividade.\nAs mesmas serão adicionadas brevemente.\n\nAtenciosamente,\nAlto Minho (Náutica)";
                    Contacts = "Contactos";
                    Location = "Ponto de Encontro";
                    Schedule = "Horário";
                    Morning = "Manhã";
                    Afternoon = "Tarde";
                    Price = "Preço";
                    Difficulty = "Dificuldade";
                    Quantity = "Quantidade";
                    Minimum = "Mínimo";
                    Maximum = "Máximo";
                    People = "Pessoas";
                    Wheelchair = "Mobilidade Reduzida";
                    InfoWheelchair = "Disponível para indivíduos com mobilidade reduzida";
                    InsertSaveFavorite = "Favorito guardado com sucesso";
                    RemoveSaveFavorite = "Favorito removido";
                    DeleteFavorites = "Eliminar todos os favoritos";
                    ConfirmDeleteFavorites = "Tem a certeza que deseja eliminar todos os favoritos?";
                    ConfirmDeleteItemFavorite = "Tem a certeza que deseja eliminar este favorito?";
                    StarOne = "Detestei";
                    StarTwo = "Não gostei";
                    StarThree = "É razoável";
                    StarFour = "Gostei";
                    StarFive = "Adorei";

                    Layers = "Camadas do mapa";
                    Normal = "Normal";
                    Hybrid = "Híbrido";
                    Satellite = "Satélite";
                    Distance = "Distância";
                    Duration = "Duração";

                    Loading = "Carregando...";
                    PleaseWait = "Por favor, aguarde...";
                    PrepareApp = "A preparar a sua aplicação...";
                    Exit = "Pressione novamente para sair...";
                    Send = "Enviar";
                    RequiredOption = "Por favor, escolha uma opção...";
                    Update = "Atualizar";
                    Yes = "Sim";
                    No = "Não";
                    Cancel = "Cancelar";
                    Retry = "Tentar novamente";
                    GoogleMaps = "Ir para mapa";
                    Share = "Partilhar com...";

                    Definitions = "Configurações";
                    General = "Geral";
                    LanguageText = "Idioma";
                    LanguageName = "Português";
                    // Records the code that was applied, matching the value Initialize validated.
                    TwoLetter = "pt";
                    break;
                // Mirrors the "pt" case property for property.
                case "en":
                    TitleApp = "Nautical & Nature";
                    FirstApp = "Welcome!\n\nIt is the first time you are using this application. For this reason, an internet connection for viewing content is required.\nAfterwards, you only need to connect to the internet to perform updates.\n\nRegards,\nAlto Minho (Nautical & Nature)";
                    RequiredUpdateBootstrap = "The application needs to be online to update.\nPlease check your connection and try again.";
                    CheckUpdateBootstrap = "Checking update...";

                    Locality = "Localities";
                    Activity = "Activities";
                    Operator = "Operators";
                    Product = "Products";
                    Highlight = "Highlights";
                    Terms = "Terms and conditions";
                    IntroIcon = "Change the search order";
                    Search = "Search";
                    Favorites = "Favorites";
                    Apps = "More apps...";

                    NoFoundLocality = "No locations found";
                    NoFoundActivity = "No activity found";
                    NoFoundOperator = "No operators found";
                    NoFoundHighlight = "No highlights found";
                    NoFoundFavorites = "No favorites found";

                    Description = "Description";
                    Information = "Information";
                    Gallery = "Gallery";
                    Photo = "Photo";
                    NoFoundGallery = "Currently there are no available photos for this activity.\nThey will be added shortly.\n\nSincerely,\nAlto Minho (Nautical)";
                    Contacts = "Contacts";
                    Location = "Meeting Point";
                    Schedule = "Schedule";
                    Morning = "Morning";
                    Afternoon = "Afternoon";
                    Price = "Price";
                    Difficulty = "Difficulty";
                    Quantity = "Quantity";
                    Minimum = "Minimum";
                    Maximum = "Maximum";
                    People = "People";
                    Wheelchair = "Reduced Mobility";
                    InfoWheelchair = "Available for individuals with reduced mobility";
                    InsertSaveFavorite = "Favorite successfully saved";
                    RemoveSaveFavorite = "Favorite removed";
                    DeleteFavorites = "Remove all favorites";
                    ConfirmDeleteFavorites = "Are you sure you want to delete all the favorites?";
                    ConfirmDeleteItemFavorite = "Are you sure you want to delete this favorite?";
                    StarOne = "Hated it";
                    StarTwo = "Disliked it";
                    StarThree = "It's OK";
                    StarFour = "Liked it";
                    StarFive = "Loved it";

                    Layers = "Map layers";
                    Normal = "Normal";
                    Hybrid = "Hybrid";
                    Satellite = "Satellite";
                    Distance = "Distance";
                    Duration = "Duration";

                    Loading = "Loading...";
                    PleaseWait = "Please wait...";
                    PrepareApp = "Preparing your application...";
                    Exit = "Press again to exit...";
                    Send = "Send";
                    RequiredOption = "Please choose an option...";
                    Update = "Update";
                    Yes = "Yes";
                    No = "No";
                    Cancel = "Cancel";
                    Retry = "Retry";
                    GoogleMaps = "Go to map";
                    Share = "Share with...";

                    Definitions = "Settings";
                    General = "General";
                    LanguageText = "Language";
                    LanguageName = "English";
                    TwoLetter = "en";
                    break;
            }

            // Assigned outside the switch and never translated, so each language appears under its
            // own name in either UI language.
            English = "English";
            Portuguese = "Português";
        }

        /// <summary>
        /// Day names, filled by AppDayOfWeek.
        /// </summary>
        public static string Sunday { get; private set; }
        public static string Monday { get; private set; }
        public static string Tuesday { get; private set; }
        public static string Wednesday { get; private set; }
        public static string Thursday { get; private set; }
        public static string Friday { get; private set; }
        public static string Saturday { get; private set; }
        /// <summary>
        /// Public, so it can be called alone; for codes other than "pt" and "en" the default branch
        /// leaves the names unchanged.
        /// </summary>
        public static void AppDayOfWeek(string twoletter)
        {
            switch (twoletter)
            {
                case "pt":
                    Sunday = "Domingo";
                    Monday = "Segunda";
                    Tuesday = "Terça";
                    Wednesday = "Quarta";
                    Thursday = "Quinta";
                    Friday = "Sexta";
                    Saturday = "Sábado";
                    break;
                case "en":
                    Sunday = "Sunday";
                    Monday = "Monday";
                    Tuesday = "Tuesday";
                    Wednesday = "Wednesday";
                    Thursday = "Thursday";
                    Friday = "Friday";
                    Saturday = "Saturday";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Update, connectivity, location and permission messages, filled by AppSettings.
        /// </summary>
        public static string NewUpdateApplication { get; private set; }
        public static string NewUpdateApiWiFi { get; private set; }
        public static string NewUpdateApiCellular { get; private set; }
        /// <summary>
        /// Chosen at each read: the Wi-Fi wording when ClassConnectivity.Type equals EnumType.Wifi,
        /// otherwise the wording that asks about mobile data, so any other connection type also
        /// gets it; BootstrapData shows this in its update confirmation.
        /// </summary>
        public static string NewUpdateApi =>
            ClassConnectivity.Type == EnumType.Wifi ? NewUpdateApiWiFi : NewUpdateApiCellular;

        /// <summary>
        /// These setters are public, unlike most here; a value assigned from outside lasts only
        /// until the next AppSettings call overwrites it.
        /// </summary>
        public static string WeakSignalWiFi { get; set; }
        public static string WeakSignalCellular { get; set; }
        /// <summary>
        /// Same Wi-Fi versus everything-else selection as NewUpdateApi.
        /// </summary>
        public static string WeakSignal =>
            ClassConnectivity.Type == EnumType.Wifi ? WeakSignalWiFi : WeakSignalCellular;

        /// <summary>
        /// Shown when no location could be obtained.
        /// </summary>
        public static string UnableGps { get; private set; }

        /// <summary>
        /// UnableNetMap and UnableNet hold the same text in both languages but are kept as separate
        /// properties, so either can change alone.
        /// </summary>
        public static string UnableNetMap { get; private set; }
        public static string UnableNet { get; set; }

        /// <summary>
        /// Location permission prompt and refusal texts.
        /// </summary>
        public static string PermissionLocation { get; private set; }
        public static string PermissionRefused { get; private set; }

        /// <summary>
        /// Fills the update, connectivity and permission texts; as in AppDayOfWeek, a code other
        /// than "pt" or "en" leaves them unchanged.
        /// </summary>
        private static void AppSettings(string twoletter)
        {
            switch (twoletter)
            {
                case "pt":
                    NewUpdateApplication = "Uma nova versão da aplicação está disponível. Por favor atualize o seu dispositivo.";
                    NewUpdateApiWiFi = "Novas atualizações estão disponíveis.\nDeseja atualizar?";
                    NewUpdateApiCellular = "Novas atualizações estão disponíveis.\nDeseja atualizar via dados móveis?";
                    WeakSignalWiFi = "O sinal de ligação internet via wifi é baixo.\nPor favor tente mais tarde!";
                    WeakSignalCellular = "O sinal de ligação internet via dados móveis é baixo.\nPor favor tente mais tarde!";
                    UnableGps = "Não foi possível obter a localização.";
                    UnableNet = "Sem ligação à internet. Verifique a sua ligação.";
                    UnableNetMap = "Sem ligação à internet. Verifique a sua ligação.";
                    PermissionLocation = "É recomendado permitir o acesso da aplicação à localização do dispositivo.";
                    PermissionRefused = "Autorização recusada para a aplicação.";
                    break;
                case "en":
                    NewUpdateApplication = "A new version of the application is available. Please update your device.";
                    NewUpdateApiWiFi = "New updates are available.\nDo you want to upgrade?";
                    NewUpdateApiCellular = "New updates are available.\nDo you want to upgrade via mobile data?";
                    WeakSignalWiFi = "The internet connection signal via wifi is low. Please try again later!";
                    WeakSignalCellular = "The internet connection signal via mobile data is low. Please try again later!";
                    UnableGps = "Unable to get location.";
                    UnableNet = "No internet connection. Check your connection.";
                    UnableNetMap = "No internet connection. Check your connection.";
                    PermissionLocation = "It's recommended to allow the app to access the device's location.";
                    PermissionRefused = "Authorization declined for an application.";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Pairs a language code with its display name for one selectable language.
        /// </summary>
        public class LanguagesModel
        {
            public string TwoLetter { get; set; }
            public string Language { get; set; }
        }

        /// <summary>
        /// An instance member, unlike the static texts, so each MultiLanguage object has its own
        /// list, empty until LoadDataLanguages runs.
        /// </summary>
        public ObservableCollection<LanguagesModel> DataLanguages { get; set; } = new ObservableCollection<LanguagesModel>();
        /// <summary>
        /// Appends English then Portuguese, taking the names from the static English and Portuguese
        /// properties, so AppLanguage must have run first or the names are null; each call adds
        /// both again, so two calls give four entries.
        /// </summary>
        public void LoadDataLanguages()
        {
            DataLanguages.Add(new LanguagesModel
            {
                TwoLetter = "en",
                Language = English
            });

            // The code "pt" matches the case handled in AppLanguage and Initialize.
            DataLanguages.Add(new LanguagesModel
            {
                TwoLetter = "pt",
                Language = Portuguese
            });
        }
    }
}
