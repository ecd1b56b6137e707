using System;
using System.Windows.Forms;
using System.Drawing;

namespace GeneralSources.Resources
{
    /// <summary>
    /// An interface for localized values.
    /// </summary>
    public interface IResourceManager
    {
        /// <summary>
        /// Returns a string from a resource file.
        /// </summary>
        /// <param name="id">ID of the string in the resource file.</param>
        /// <returns>Localized string.</returns>
        String GetString(String id);
        
        /// <summary>
        /// Sets current language.
        /// </summary>
        /// <param name="Language"></param>
        void setCurrentLanguage(String Language);
        
        /// <summary>
        /// Returns currently selected language.
        /// </summary>
        /// <returns></returns>
        String getCurrentLanguage();

        /// <summary>
        /// Returns a text for a language from a resource file.
        /// </summary>
        /// <param name="id">ID of the string in the resource file.</param>
        /// <param name="Language">Language</param>
        /// <returns>Localized string.</returns>
        String GetString(string id, string Language);

        /// <summary>
        /// Loads first languages from resource file
        /// </summary>
        /// <param name="Path"></param>
        void loadResourceFile(String Path,String imageDirectory);

        /// <summary>
        /// Find all available languages 
        /// </summary>
        /// <returns></returns>
        String[] getAllLanguages();

        /// <summary>
        /// Returns an image for an language.
        /// </summary>
        /// <param name="id">ID of an image in the resource file.</param>
        /// <param name="language">Language</param>
        /// <returns>Image object.</returns>
        Image getImage(String id, String language);

        /// <summary>
        /// Returns true if the given language is available.
        /// </summary>
        /// <param name="TwoLetterISOLanguage"></param>
        /// <returns></returns>
        bool LanguageAvailable(String TwoLetterISOLanguage);
    }
}
