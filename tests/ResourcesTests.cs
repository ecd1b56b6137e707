/*
 * Checks ResourceManager against semicolon-separated files written to a temporary folder. The
 * first line gives the language headings, the second their ISO codes, and each further line an id,
 * a comment and one text per language. Strings are found by heading or by code, and images named
 * in an "Image:" row are loaded from the given folder.
 */
using System;
using System.Drawing;
using System.IO;
using GeneralSources.Resources;
using Xunit;

namespace GeneralSources.Tests
{
    public class ResourcesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder, which
        /// Dispose deletes.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ResourcesTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        string Write(params string[] lines)
        {
            string file = Path.Combine(folder, "strings.csv");
            File.WriteAllLines(file, lines);
            return file;
        }

        [Fact]
        public void ImageIsLoadedFromTheImageFolder()
        {
            using (Bitmap logo = new Bitmap(3, 2))
                logo.Save(Path.Combine(folder, "logo_de.png"));
            // The "Image:" row names one file per language; getImage takes the id without that
            // prefix and loads the file from the folder passed as the second argument.
            ResourceManager resources = new ResourceManager(Write("id;comment;Deutsch", "id;comment;de", "Image:Logo;;logo_de.png"), folder);

            using (Image image = resources.getImage("Logo", "Deutsch"))
                Assert.Equal(new Size(3, 2), image.Size);
        }

        [Fact]
        public void StringsAreFoundByLanguageHeadingOrIsoCode()
        {
            ResourceManager resources = new ResourceManager();
            resources.loadResourceFile(Write(
                "id;comment;Deutsch;English",
                "id;comment;de;en",
                "Hello;greeting;Hallo;Hello",
                @"Pair;escaped;a\;b;c\;d"), folder);

            // A language can be given per call, without setting a current language.
            Assert.Equal("Hello", resources.GetString("Hello", "English"));
            resources.setCurrentLanguage("Deutsch");
            Assert.Equal("Hallo", resources.GetString("Hello"));
            // setCurrentLanguage also takes an ISO code, but getCurrentLanguage returns the
            // heading.
            resources.setCurrentLanguage("en");
            Assert.Equal("English", resources.getCurrentLanguage());
            // Escaped semicolons stay inside a single field, and the backslash is kept in the
            // returned text.
            Assert.Equal(@"c\;d", resources.GetString("Pair"));
            // An unknown id gives null, not an exception.
            Assert.Null(resources.GetString("Missing"));

            Assert.Equal(new[] { "Deutsch", "English" }, resources.getAllLanguages());
            Assert.True(resources.LanguageAvailable("de"));
            Assert.False(resources.LanguageAvailable("fr"));
            Assert.Equal("en", resources.getIsoLetters("English"));
            // An unknown language is refused with a plain Exception.
            Assert.Throws<Exception>(() => resources.setCurrentLanguage("fr"));
        }
    }
}
