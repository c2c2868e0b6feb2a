/*
 * Supplies the side menu's fixed entries, each pairing a localized title and an icon file with the
 * page type to open. A new list is built on each call, so titles are read from the language
 * resources at that moment and each caller gets its own copy.
 */
using System;
using System.Collections.Generic;

namespace CaldeNo.Master
{
    public class MasterMenu
    {
        public class MasterModel
        {
            public string Title { get; set; }
            public string IconSource { get; set; }
            /// <summary>
            /// Must be a Page type with a parameterless constructor, because MasterPage builds it
            /// with Activator.CreateInstance and casts it to Page.
            /// </summary>
            public Type TargetType { get; set; }
        }

        public static IEnumerable<MasterModel> MasterItems()
        {
            var Items = new List<MasterModel>
            {
                new MasterModel { Title = Lang.MultiLanguage.Search, IconSource = "search.png", TargetType = typeof(CPage.SearchPage) },
                new MasterModel { Title = Lang.MultiLanguage.Favorites, IconSource = "favorites.png", TargetType = typeof(CPage.FavoritesPage) },
                new MasterModel { Title = Lang.MultiLanguage.Apps, IconSource = "apps.png", TargetType = typeof(CPage.AppsPage) },
                new MasterModel { Title = Lang.MultiLanguage.Definitions, IconSource = "settings.png", TargetType = typeof(CPage.Definitions.SettingsPage) }
            };

            return Items;
        }
    }
}
