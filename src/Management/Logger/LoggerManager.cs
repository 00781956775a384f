/*
 * Turns log request tokens into NLog events. A singleton holds one NLog logger, and OnProcessToken
 * picks a handler by the token's runtime type. Each handler writes at its matching level and
 * returns null, so callers get no response object. Tokens of any other type are ignored.
 */
using System;

namespace UwpToolUpgrader.Model.Management.Logger
{
   using NLog;

   public class LoggerManager : Manager, ILoggerManager
   {
      /// <summary>
      /// Static, and assigned by the private constructor, so it exists once the static constructor
      /// has created Instance.
      /// </summary>
      private static Logger _logger;

      public static LoggerManager Instance { get; }

      static LoggerManager()
      {
         if (Instance == null)
         {
            Instance = new LoggerManager();
         }
      }

      private LoggerManager()
      {
         _logger = LogManager.GetCurrentClassLogger();
      }

      protected override TokenResponse OnProcessToken(TokenRequest token)
      {
         switch (token)
         {
            case Tokens.LogTraceRequest trace:
               return OnProcessLogTraceRequest(trace);

            case Tokens.LogInfoRequest info:
               return OnProcessLogInfoRequest(info);

            case Tokens.LogWarningRequest warn:
               return OnProcessLogWarningRequest(warn);

            case Tokens.LogErrorRequest error:
               return OnProcessLogErrorRequest(error);
         }

         return null;
      }

      private static TokenResponse OnProcessLogTraceRequest(Tokens.LogBaseRequest tokenRequest)
      {
         // Checking the level first skips building an event that NLog would discard anyway.
         if (!_logger.IsTraceEnabled)
         {
            return null;
         }

         // The caller's member name fills the logger-name argument of LogEventInfo, and the text
         // becomes the message.
         LogEventInfo loggedEvent = new LogEventInfo(LogLevel.Trace, tokenRequest.MemberName, tokenRequest.Text);
         _logger.Log(loggedEvent);

         return null;
      }

      private static TokenResponse OnProcessLogInfoRequest(Tokens.LogBaseRequest tokenRequest)
      {
         if (!_logger.IsInfoEnabled)
         {
            return null;
         }

         LogEventInfo loggedEvent = new LogEventInfo(LogLevel.Info, tokenRequest.MemberName, tokenRequest.Text);
         _logger.Log(loggedEvent);

         return null;
      }

      private static TokenResponse OnProcessLogWarningRequest(Tokens.LogBaseRequest tokenRequest)
      {
         if (!_logger.IsWarnEnabled)
         {
            return null;
         }

         LogEventInfo loggedEvent = new LogEventInfo(LogLevel.Warn, tokenRequest.MemberName, tokenRequest.Text);
         _logger.Log(loggedEvent);

         return null;
      }

      private static TokenResponse OnProcessLogErrorRequest(Tokens.LogErrorRequest tokenRequest)
      {
         if (!_logger.IsErrorEnabled)
         {
            return null;
         }

         // Same as the other levels, but the request's exception is also attached to the event;
         // when it is null, the entry carries only the text.
         LogEventInfo loggedEvent = new LogEventInfo(LogLevel.Error, tokenRequest.MemberName, tokenRequest.Text)
         {
            Exception = tokenRequest.CatchedException
         };
         _logger.Log(loggedEvent);

         return null;
      }

      protected override void OnReset()
      {

      }
   }
}
