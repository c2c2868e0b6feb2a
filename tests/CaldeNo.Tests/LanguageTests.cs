/*
 * Stores French as the display language, then checks that initialising the language strings
 * rewrites the setting to English and serves English text.
 */
using System.IO;
using CaldeNo.Helpers;
using CaldeNo.Lang;
using Xunit;

namespace CaldeNo.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void A_device_language_the_app_lacks_is_stored_as_english()
        {
            // A fresh folder, so no earlier settings file is read.
            Plugins.PhoneSeam.Folder = Directory.CreateTempSubdirectory().FullName;
            Settings.DisplayLanguage = "fr";

            MultiLanguage.Initialize();

            Assert.Equal("en", Settings.DisplayLanguage);
            Assert.Equal("Search", MultiLanguage.Search);
            Assert.Equal("Sunday", MultiLanguage.Sunday);
        }
    }
}
