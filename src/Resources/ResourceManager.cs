/*
 * Loads localized strings and image file names from a semicolon-separated table and serves them by
 * id and language. Load reads three kinds of rows. The first row holds a language name in each
 * column from the third onward. The second row holds the ISO letters for each language column.
 * Every later row holds an id, a comment, then one value per language. Ids starting with "Image:"
 * go to the image table, keyed without that prefix; all others go to the string table. Lookups
 * return null for an unknown language or id, and setCurrentLanguage picks the language that
 * GetString(id) uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;

namespace GeneralSources.Resources
{
    public class ResourceManager : IResourceManager
    {
        /// <summary>
        /// The file to read and the folder that image file names are relative to.
        /// </summary>
        private String Filepath;
        private String ImageDirectory;
        private String MyCurrentLanguage;
        /// <summary>
        /// Language name, then id, then text.
        /// </summary>
        private Dictionary<String, Dictionary<String, String>> DicLanguagesStrings = new Dictionary<string, Dictionary<String, String>>();
        /// <summary>
        /// Language name, then id, then image file name.
        /// </summary>
        private Dictionary<String, Dictionary<String, String>> DicLanguagesImages = new Dictionary<string, Dictionary<String, String>>();
        /// <summary>
        /// Language name mapped to its ISO letters from the second row.
        /// </summary>
        private Dictionary<String, String> DicIsoCultures = new Dictionary<String, String>();

        /// <summary>
        /// Starts with no tables and no current language until loadResourceFile is called.
        /// GetString(id) before a language is set passes null to ContainsKey, which throws
        /// ArgumentNullException.
        /// </summary>
        public ResourceManager()
        {
            Filepath = null;
            ImageDirectory = "";
        }
        public ResourceManager(String filepath, String imageDirectory)
        {
            Filepath = filepath;
            // One trailing backslash is trimmed, so "img\" becomes "img"; Path.Combine adds the
            // separator again later.
            ImageDirectory = imageDirectory.EndsWith("\\") ? imageDirectory.Remove(imageDirectory.Length - 1) : imageDirectory;
            Load();
        }

        /// <summary>
        /// The method to get a string resource from.
        /// </summary>
        /// <param name="id">The id of the string resource.</param>
        /// <param name="language">The language of the string resource.</param>
        /// <returns></returns>
        public String GetString(String id, String language)
        {
            if (!DicLanguagesStrings.ContainsKey(language)) return null;

            Dictionary<String, String> resourceDictionary = DicLanguagesStrings[language];
            if (!resourceDictionary.ContainsKey(id)) return null;

            return resourceDictionary[id];
        }

        /// <summary>
        /// Returns the image resource with the specified id, and from the specified language.
        /// </summary>
        /// <param name="id">The id of the Image.</param>
        /// <param name="language">The language of the Image.</param>
        /// <returns></returns>
        public Image getImage(String id, String language)
        {
            if (!DicLanguagesImages.ContainsKey(language)) return null;

            Dictionary<String, String> resourceDictionary = DicLanguagesImages[language];
            if (!resourceDictionary.ContainsKey(id)) return null;

            // Each call loads a new Image from the file, and the caller owns it. Image.FromFile
            // throws if the file is missing.
            return Image.FromFile(Path.Combine(ImageDirectory, resourceDictionary[id]));
        }
        /// <summary>
        /// The method to get a string resource from.
        /// </summary>
        /// <param name="id">The id of the string resource.</param>
        /// <returns></returns>
        public String GetString(String id)
        {
            return GetString(id, this.MyCurrentLanguage);
        }

        /// <summary>
        /// Matches against the ISO letters, not the language names.
        /// </summary>
        public Boolean LanguageAvailable(String TwoLetterISOLanguage)
        {
            if (DicIsoCultures.ContainsValue(TwoLetterISOLanguage)) return true;
            return false;
        }

        public String getCurrentLanguage()
        {
            return MyCurrentLanguage;
        }

        /// <summary>
        /// Tries the value as a language name first, then as ISO letters. With ISO letters, the
        /// first language key found with those letters becomes current. Both failure paths throw.
        /// </summary>
        public void setCurrentLanguage(string Language)
        {
            if (DicLanguagesStrings.ContainsKey(Language))
            {
                MyCurrentLanguage = Language;
                return;
            }
            if (DicIsoCultures.ContainsValue(Language))
            {
                foreach (string TempLanguage in DicIsoCultures.Keys)
                {
                    if (DicIsoCultures[TempLanguage] == Language)
                    {
                        MyCurrentLanguage = TempLanguage;
                        return;
                    }
                }
                throw new Exception("Language not found!");

            }
            else throw new Exception("Language not found");
        }

        /// <summary>
        /// A copy of the language names from the header row.
        /// </summary>
        public string[] getAllLanguages()
        {
            String[] languages = new String[DicLanguagesStrings.Keys.Count];
            int i = 0;
            foreach (String temp in DicLanguagesStrings.Keys) languages[i++] = temp;
            return languages;
        }

        /// <summary>
        /// Use the iso name of a language.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string getIsoLetters(string id)
        {
            if (!DicIsoCultures.ContainsKey(id)) return null;
            return DicIsoCultures[id];
        }
        /// <summary>
        /// Loads into the existing tables, so a language or id already present makes Dictionary.Add
        /// throw ArgumentException.
        /// </summary>
        public void loadResourceFile(String filepath, String imageDirectory)
        {
            Filepath = filepath;
            ImageDirectory = imageDirectory.EndsWith("\\") ? imageDirectory.Remove(imageDirectory.Length - 1) : imageDirectory;
            Load();
        }

        private void Load()
        {
            // Closed at the end, also when a row throws.
            using (StreamReader sr = new StreamReader(Filepath))
            {
                String line = sr.ReadLine();
                String[] allHeaderParts = getColumnValues(line);

                // Columns 0 and 1 hold the id and the comment, so languages start at index 2. A
                // repeated language name throws on Add.
                int i = 2;
                while (i < allHeaderParts.Length)
                {
                    //Heading ist auf # 3
                    DicLanguagesStrings.Add(allHeaderParts[i], new Dictionary<string, string>());
                    DicLanguagesImages.Add(allHeaderParts[i], new Dictionary<string, string>());
                    i++;
                }

                line = sr.ReadLine();
                String[] allIsoParts = getColumnValues(line);
                i = 2;
                // The loop runs over the header columns, so the ISO row must have at least as many
                // columns as the header row.
                while (i < allHeaderParts.Length)
                {
                    DicIsoCultures.Add(allHeaderParts[i], allIsoParts[i]);
                    i++;
                }

                line = sr.ReadLine();
                while (line != null)
                {
                    String[] allDataParts = getColumnValues(line);

                    i = 2;//Dritte Column. Erste = ID und zweite = Kommentare
                    // A row may have fewer columns than the header, and its missing languages then
                    // have no entry for that id. More columns than the header makes
                    // allHeaderParts[i] go out of range.
                    while (i < allDataParts.Length)
                    {
                        if (allDataParts[0].StartsWith("Image:"))
                        {
                            // Substring(6) removes the six characters of "Image:", so
                            // "Image:logo;note;logo_de.png" stores logo_de.png under id logo.
                            DicLanguagesImages[allHeaderParts[i]].Add(allDataParts[0].Substring(6), allDataParts[i]);
                        }
                        else
                            DicLanguagesStrings[allHeaderParts[i]].Add(allDataParts[0], allDataParts[i]);
                        i++;
                    }

                    line = sr.ReadLine();
                }
            }
        }

        /// <summary>
        /// Splits on semicolons not preceded by a backslash; the backslash stays in the value.
        /// Trace for a;b\;c;d: the first separator at 1 gives "a"; the one at 4 is escaped, so the
        /// next at 6 gives "b\;c"; the rest gives "d". A separator at index 0 ends the loop at
        /// once, and the whole line comes back as one field.
        /// </summary>
        private string[] getColumnValues(string line)
        {
            List<String> allParts = new List<String>();

            int lastIndex = 0;

            int tempIndex = line.IndexOf(";");

            while (tempIndex > 0)
            {
                // Skips escaped separators. If none is left, the break below adds the remainder
                // after the last real separator as the final field.
                while (tempIndex > 0 && line[tempIndex - 1] == '\\')
                {
                    tempIndex = line.IndexOf(";", tempIndex + 1);
                }

                if (tempIndex < 0) break;

                // lastIndex 0 means no field has been taken yet, so the first field starts at 0.
                // Each later field starts just after the previous separator.
                if (lastIndex == 0) allParts.Add(line.Substring(0, tempIndex - lastIndex));
                else allParts.Add(line.Substring(lastIndex + 1, tempIndex - lastIndex - 1));

                lastIndex = tempIndex;
                tempIndex = line.IndexOf(";", tempIndex + 1);
            }
            if (lastIndex == 0) allParts.Add(line.Substring(0));
            else allParts.Add(line.Substring(lastIndex + 1));

            return allParts.ToArray();

        }
    }
}
