/*
 * Checks the log4net setup made by LoggerConfig and the loggers that Logger hands out. A
 * collection fixture configures logging once into a new temporary folder. The tests read back the
 * output of the single file appender. They check that Error events and their stack traces are
 * written and Warn events are not. They also check that a second configuration is ignored, that
 * DiagLogger writes nothing, and that the written file holds the given log path and the ERROR
 * level.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using GeneralSources.Logging;
using log4net;
using log4net.Appender;
using log4net.Core;
using Hierarchy = log4net.Repository.Hierarchy.Hierarchy;
using Xunit;

namespace GeneralSources.Tests
{
    /// <summary>
    /// log4net is configured once per application domain: the first configLogger call wins. This
    /// fixture makes that call before any test of the collection, so the tests that log or
    /// configure (the observers' Subject calls configLogger too) do not depend on their order.
    /// </summary>
    public class LoggingFixture : IDisposable
    {
        /// <summary>
        /// A new GUID-named folder, so the configuration file is written where nothing else is and
        /// is deleted with the folder.
        /// </summary>
        public readonly string ConfigFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public LoggingFixture()
        {
            // Runs before any test of the "log4net" collection; later configLogger calls have no
            // effect, as ConfigurationIsWrittenOnce checks.
            LoggerConfig.configLogger(ConfigFolder);
        }

        public void Dispose()
        {
            // Recursive, so the configuration file is deleted together with its folder.
            Directory.Delete(ConfigFolder, true);
        }
    }

    /// <summary>
    /// ObserverTests joins this collection too, so it shares this one fixture and none of its tests
    /// runs before logging is configured.
    /// </summary>
    [CollectionDefinition("log4net")]
    public class Log4NetCollection : ICollectionFixture<LoggingFixture>
    {
    }

    [Collection("log4net")]
    public class LoggingTests
    {
        readonly LoggingFixture logging;

        public LoggingTests(LoggingFixture logging)
        {
            this.logging = logging;
        }

        /// <summary>The log file of the default configuration, written as big-endian UTF-16.</summary>
        static string LogText()
        {
            // Single asserts that the default configuration has exactly one appender, and the cast
            // requires that it writes to a file.
            FileAppender appender = (FileAppender)LogManager.GetRepository().GetAppenders().Single();
            // The appender holds the file open for writing, so a reader has to allow ReadWrite
            // sharing to open it.
            using (FileStream stream = new FileStream(appender.File, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader reader = new StreamReader(stream, Encoding.BigEndianUnicode))
                return reader.ReadToEnd();
        }

        [Fact]
        public void ExceptionIsLoggedWithItsStackTraceAndLowerLevelsAreNot()
        {
            // A fresh id, so text from other tests or earlier runs cannot match.
            string id = Guid.NewGuid().ToString();
            ILog log = Logger.GetLogger(typeof(LoggingTests));
            try
            {
                throw new InvalidOperationException(id);
            }
            catch (Exception e)
            {
                // Passed as the message object: the layout prints an empty message followed by the
                // exception and its stack trace.
                log.Error(e);
            }
            // Warn lies below the Error root level, so this line must not reach the file.
            log.Warn("warning " + id);

            string text = LogText();
            // Given as the exception, not as the message: the message stays empty.
            Assert.Contains("LoggingTests - " + Environment.NewLine + "System.InvalidOperationException: " + id, text);
            Assert.Contains("at GeneralSources.Tests.LoggingTests.ExceptionIsLogged", text);
            Assert.DoesNotContain("warning " + id, text);
        }

        [Fact]
        public void ConfigurationIsWrittenOnceAndRejectsDiagLogger()
        {
            Assert.True(File.Exists(Path.Combine(logging.ConfigFolder, "loggerConfig.xml")));
            string other = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // A second call with another folder must not even create that folder.
            LoggerConfig.configLogger(other);
            Assert.False(Directory.Exists(other));
            Assert.Equal(Level.Error, ((Hierarchy)LogManager.GetRepository()).Root.Level);

            string id = Guid.NewGuid().ToString();
            // Both loggers log at Error, but only "Other" reaches the file.
            Logger.GetLogger("DiagLogger").Error("diagnosis " + id);
            Logger.GetLogger("Other").Error("other " + id);
            string text = LogText();
            Assert.Contains("other " + id, text);
            Assert.DoesNotContain("diagnosis " + id, text);
        }

        [Fact]
        public void WrittenConfigurationPointsTheLogFileIntoTheFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            try
            {
                // The second argument becomes the appender's file value in the written XML.
                LoggerConfig.WriteLoggerConfigFile(folder, "/var/log/app");
                string text = File.ReadAllText(Path.Combine(folder, "loggerConfig.xml"));
                Assert.Contains("<file value=\"/var/log/app", text);
                Assert.Contains("<level value=\"ERROR\" />", text);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
