/*
 * Gives any ILoggerManager one call per log level. Each method wraps the text in a request token
 * from TokenFactory, hands it to ProcessToken and discards the response.
 */
using System;
using System.Runtime.CompilerServices;

namespace UwpToolUpgrader.Model.Management.Logger
{
   public static class LoggerManagerExtensions
   {
      /// <summary>
      /// CallerMemberName makes the compiler fill memberName with the calling method or property
      /// name when the argument is left out.
      /// </summary>
      public static void AddLogTrace(this ILoggerManager loggerManager, string text,
         [CallerMemberName] string memberName = "")
      {
         loggerManager.ProcessToken(TokenFactory.AddLogTrace(text, memberName));
      }

      public static void AddLogInfo(this ILoggerManager loggerManager, string text, 
         [CallerMemberName] string memberName = "")
      {
         loggerManager.ProcessToken(TokenFactory.AddLogInfo(text, memberName));
      }

      public static void AddLogWarning(this ILoggerManager loggerManager, string text,
         [CallerMemberName] string memberName = "")
      {
         loggerManager.ProcessToken(TokenFactory.AddLogWarn(text, memberName));
      }

      /// <summary>
      /// catchedException may stay null for errors that have no exception.
      /// </summary>
      public static void AddLogError(this ILoggerManager loggerManager, string text, Exception catchedException = null,
         [CallerMemberName] string memberName = "")
      {
         loggerManager.ProcessToken(TokenFactory.AddLogError(text, catchedException, memberName));
      }
   }
}
