/*
 * Wraps a log4net ILog and passes each logging call on to it. The single-argument level methods
 * (Debug, Info, Warn, Error, Fatal) are the exception: when the message is itself an Exception,
 * they log it as the exception with an empty message text. Instances come only from the two
 * GetLogger methods, which look up a log4net logger and wrap it. The level checks and the
 * ILoggerWrapper.Logger property report the wrapped logger's state.
 */
using System;
using log4net;
using log4net.Core;

namespace GeneralSources.Logging
{
    [Serializable]
    public class Logger : ILog
    {
        /// <summary>
        /// Private, so each instance wraps a logger obtained through log4net.LogManager.
        /// </summary>
        private Logger(ILog logger)
        {
            MyLogger = logger;
        }


        /// <summary>
        /// Each call returns a new wrapper around the logger log4net returns for the type.
        /// </summary>
        public static ILog GetLogger(Type classtype)
        {
            return new Logger(log4net.LogManager.GetLogger(classtype));
        }

        /// <summary>
        /// Same as the Type overload, but looks the logger up by name.
        /// </summary>
        public static ILog GetLogger(string name)
        {
            return new Logger(log4net.LogManager.GetLogger(name));
        }
        #region ILog Members


        /// <summary>
        /// When an exception is given explicitly, the call is passed on unchanged.
        /// </summary>
        public void Debug(object message, Exception exception)
        {
            MyLogger.Debug(message, exception);
        }

        /// <summary>
        /// An exception passed as the message becomes the exception argument with empty text. For
        /// example, Debug(ex) logs as Debug("", ex). Any other object, null included, is passed on
        /// as the message.
        /// </summary>
        public void Debug(object message)
        {
            if (message is Exception) MyLogger.Debug("", message as Exception);
            else MyLogger.Debug(message);
        }

        /// <summary>
        /// The format overloads pass their arguments on unchanged; the wrapped logger does the
        /// formatting.
        /// </summary>
        public void DebugFormat(IFormatProvider provider, string format, params object[] args)
        {
            MyLogger.DebugFormat(provider, format, args);
        }

        public void DebugFormat(string format, params object[] args)
        {
            MyLogger.DebugFormat(format, args);
        }

        public void Error(object message, Exception exception)
        {
            MyLogger.Error(message, exception);
        }

        /// <summary>
        /// Same exception-as-message rule as Debug(object).
        /// </summary>
        public void Error(object message)
        {
            if (message is Exception) MyLogger.Error("", message as Exception);
            else MyLogger.Error(message);
        }

        public void ErrorFormat(IFormatProvider provider, string format, params object[] args)
        {
            MyLogger.ErrorFormat(provider, format, args);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            MyLogger.ErrorFormat(format, args);
        }

        public void Fatal(object message, Exception exception)
        {
            MyLogger.Fatal(message, exception);
        }

        /// <summary>
        /// Same exception-as-message rule as Debug(object).
        /// </summary>
        public void Fatal(object message)
        {
            if (message is Exception) MyLogger.Fatal("", message as Exception);
            else MyLogger.Fatal(message);
        }

        public void FatalFormat(IFormatProvider provider, string format, params object[] args)
        {
            MyLogger.FatalFormat(provider, format, args);
        }

        public void FatalFormat(string format, params object[] args)
        {
            MyLogger.FatalFormat(format, args);
        }

        public void Info(object message, Exception exception)
        {
            MyLogger.Info(message, exception);
        }

        /// <summary>
        /// Same exception-as-message rule as Debug(object).
        /// </summary>
        public void Info(object message)
        {
            if (message is Exception) MyLogger.Info("", message as Exception);
            else MyLogger.Info(message);
        }

        public void InfoFormat(IFormatProvider provider, string format, params object[] args)
        {
            MyLogger.InfoFormat(provider, format, args);
        }

        public void InfoFormat(string format, params object[] args)
        {
            MyLogger.InfoFormat(format, args);
        }

        /// <summary>
        /// The level checks mirror the wrapped logger, so callers can skip building a message that
        /// would not be logged.
        /// </summary>
        public bool IsDebugEnabled
        {
            get { return MyLogger.IsDebugEnabled; }
        }

        public bool IsErrorEnabled
        {
            get { return MyLogger.IsErrorEnabled; }
        }

        public bool IsFatalEnabled
        {
            get { return MyLogger.IsFatalEnabled; }
        }

        public bool IsInfoEnabled
        {
            get { return MyLogger.IsInfoEnabled; }
        }

        public bool IsWarnEnabled
        {
            get { return MyLogger.IsWarnEnabled; }
        }

        public void Warn(object message, Exception exception)
        {
            MyLogger.Warn(message, exception);
        }

        /// <summary>
        /// Same exception-as-message rule as Debug(object).
        /// </summary>
        public void Warn(object message)
        {
            if (message is Exception) MyLogger.Warn("", message as Exception);
            else MyLogger.Warn(message);
        }
        /// <summary>
        /// In log4net, ILog derives from ILoggerWrapper, so the cast yields the wrapped logger's
        /// own underlying ILogger.
        /// </summary>
        ILogger ILoggerWrapper.Logger
        {
            get { return (MyLogger as ILoggerWrapper).Logger; }
        }
        public void WarnFormat(IFormatProvider provider, string format, params object[] args)
        {
            MyLogger.WarnFormat(provider, format, args);
        }

        public void WarnFormat(string format, params object[] args)
        {
            MyLogger.WarnFormat(format, args);
        }
        /// <summary>
        /// Set once in the constructor; every member forwards to it.
        /// </summary>
        private ILog MyLogger;

        #endregion

        #region ILog Members



        /// <summary>
        /// The fixed-argument overloads map one to one onto the matching log4net overloads.
        /// </summary>
        public void DebugFormat(string format, object arg0, object arg1, object arg2)
        {
            MyLogger.DebugFormat(format, arg0, arg1, arg2);
        }

        public void DebugFormat(string format, object arg0, object arg1)
        {
            MyLogger.DebugFormat(format, arg0, arg1);
        }

        public void DebugFormat(string format, object arg0)
        {
            MyLogger.DebugFormat(format, arg0);
        }

        public void ErrorFormat(string format, object arg0, object arg1, object arg2)
        {
            MyLogger.ErrorFormat(format, arg0, arg1, arg2);
        }

        public void ErrorFormat(string format, object arg0, object arg1)
        {
            MyLogger.ErrorFormat(format, arg0, arg1);
        }

        public void ErrorFormat(string format, object arg0)
        {
            MyLogger.ErrorFormat(format, arg0);
        }

        public void FatalFormat(string format, object arg0, object arg1, object arg2)
        {
            MyLogger.FatalFormat(format, arg0, arg1, arg2);
        }

        public void FatalFormat(string format, object arg0, object arg1)
        {
            MyLogger.FatalFormat(format, arg0, arg1);
        }

        public void FatalFormat(string format, object arg0)
        {
            MyLogger.FatalFormat(format, arg0);
        }

        public void InfoFormat(string format, object arg0, object arg1, object arg2)
        {
            MyLogger.InfoFormat(format, arg0, arg1, arg2);
        }

        public void InfoFormat(string format, object arg0, object arg1)
        {
            MyLogger.InfoFormat(format, arg0, arg1);
        }

        public void InfoFormat(string format, object arg0)
        {
            MyLogger.InfoFormat(format, arg0);
        }

        public void WarnFormat(string format, object arg0, object arg1, object arg2)
        {
            MyLogger.WarnFormat(format, arg0, arg1, arg2);
        }

        public void WarnFormat(string format, object arg0, object arg1)
        {
            MyLogger.WarnFormat(format, arg0, arg1);
        }

        public void WarnFormat(string format, object arg0)
        {
            MyLogger.WarnFormat(format, arg0);
        }

        #endregion
    }
}
