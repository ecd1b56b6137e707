/*
 * Holds a log4net setup as an XML string and makes it the active configuration, either from a
 * loggerConfig.xml written from that string or, when file access fails, from the string itself.
 * Both configLogger overloads share one lock and one configured flag, so the first successful call
 * wins. Subject's constructor calls the parameterless overload, so a configLogger(path) made after
 * any Subject exists changes nothing. WriteLoggerConfigFile only writes a file and configures
 * nothing.
 */
using System;
using System.Text;

using log4net.Config;
using System.IO;
using System.Xml;

namespace GeneralSources.Logging
{
    [Serializable()]
    public static class LoggerConfig
    {
        /// <summary>
        /// Held across the flag check and the whole configuration, so two threads cannot both
        /// configure.
        /// </summary>
        static object sync = new object();

        /// <summary>
        /// Once true, every later call to either overload returns without touching files.
        /// </summary>
        static bool configured = false;

        /// <summary>
        /// Rolls the relative file XDOP/Log/log-file.txt at 500KB with two backups, drops events
        /// from the logger named DiagLogger and passes only ERROR and above. WriteLoggerConfigFile
        /// matches the file element text literally.
        /// </summary>
        public static string loggerconfig = @"<log4net><appender name=""RollingFileAppender"" type=""log4net.Appender.RollingFileAppender"">"
        + @"<file value=""XDOP/Log/log-file.txt"" />"
            + @"<appendToFile value=""true"" />"
            + @"<encoding value=""unicodeFFFE"" />"
            + @"<rollingStyle value=""Size"" />"
            + @"<maxSizeRollBackups value=""2"" />"
            + @"<maximumFileSize value=""500KB"" />"
            + @"<staticLogFileName value=""true"" />"
            + @"<layout type=""log4net.Layout.PatternLayout"">"
                + @"<conversionPattern value=""%date [%thread] %-5level %logger - %message%newline"" />"
            + @"</layout>"
            + @"<filter type=""log4net.Filter.LoggerMatchFilter"">"
                + @"<loggerToMatch value=""DiagLogger""/>"
                + @"<acceptOnMatch value=""false"" />"
            + @"</filter>"
        + @"</appender>"
        + @"<root>"
            + @"<level value=""ERROR"" />"
            + @"<appender-ref ref=""RollingFileAppender"" />"
        + @"</root></log4net>";


        /// <summary>
        /// Writes a Logger Config File to configFileFolder and sets the LogFile to logfileFolder
        /// </summary>
        /// <param name="configFileFolder"></param>
        /// <param name="logfileFolder"></param>
        public static void WriteLoggerConfigFile(string configFileFolder, string logfileFolder)
        {
            // Overwrites any existing loggerConfig.xml, written as UTF-16.
            StreamWriter sw = new StreamWriter(Path.Combine(configFileFolder, "loggerConfig.xml"), false, System.Text.Encoding.Unicode);
            // For example, logfileFolder C:\App gives C:\App\XDOP\Log\log-file.txt, which replaces
            // the relative path.
            string replace = Path.Combine(logfileFolder, @"XDOP\Log\log-file.txt");
            sw.Write(loggerconfig.Replace("<file value=\"XDOP/Log/log-file.txt\" />"
                                          , "<file value=\"" + replace + "\" />"));
            sw.Close();
        }

        /// <summary>
        /// write just one logger file, which needs only to be configured once in the application domain. the config file path is set in configlogger
        /// </summary>
        public static void configLogger()
        {
            lock (sync)
            {
                if (!configured)
                {
                    try
                    {
                        // An existing loggerConfig.xml in the startup folder is kept as is, so
                        // edits to it survive restarts.
                        if (!File.Exists(Path.Combine(System.Windows.Forms.Application.StartupPath, "loggerConfig.xml")))
                        {
                            StreamWriter sw = new StreamWriter(Path.Combine(System.Windows.Forms.Application.StartupPath, "loggerConfig.xml"), false, System.Text.Encoding.Unicode);
                            sw.Write(loggerconfig);
                            sw.Close();
                        }
                        XmlConfigurator.Configure(new FileInfo(Path.Combine(System.Windows.Forms.Application.StartupPath, "loggerConfig.xml")));
                        configured = true;
                    }
                    catch (Exception)
                    {
                        // Any failure above, such as an unwritable startup folder, falls back to
                        // the built-in string. If this also throws, configured stays false and the
                        // exception escapes.
                        MemoryStream ms = new MemoryStream(Encoding.Default.GetBytes(loggerconfig));
                        XmlConfigurator.Configure(ms);
                        configured = true;
                    }
                }
            }
        }

        public static void configLogger(string path)
        {
            lock (sync)
            {
                if (!configured)
                {
                    // The default file is written only when none exists at path, and the folder is
                    // created first if needed.
                    if (!File.Exists(Path.Combine(path, "loggerConfig.xml")))
                    {
                        try
                        {
                            if (!Directory.Exists(path))
                                Directory.CreateDirectory(path);

                            StreamWriter sw = new StreamWriter(Path.Combine(path, "loggerConfig.xml"), false, System.Text.Encoding.Unicode);
                            sw.Write(loggerconfig);
                            sw.Close();
                            XmlConfigurator.Configure(new FileInfo(Path.Combine(path, "loggerConfig.xml")));
                        }
                        catch (Exception)
                        {
                            // If creating, writing or reading the file fails, log4net is
                            // configured from the string in memory instead.
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.LoadXml(loggerconfig);
                            XmlConfigurator.Configure(xmlDoc.DocumentElement);
                        }
                    }
                    XmlConfigurator.Configure(new FileInfo(Path.Combine(path, "loggerConfig.xml")));
                    configured = true;
                }
            }
        }
    }
}
