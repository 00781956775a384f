/*
 * Builds the log request tokens, one per level. Although the declared return type is the base
 * TokenRequest, the concrete type of the object is what LoggerManager's switch matches to choose
 * the NLog level.
 */
using System;
using UwpToolUpgrader.Model.Management.Logger.Tokens;

namespace UwpToolUpgrader.Model.Management.Logger
{
   public static class TokenFactory
   {
      public static TokenRequest AddLogTrace(string text, string memberName)
      {
         return new LogTraceRequest(text, memberName);
      }

      public static TokenRequest AddLogInfo(string text, string memberName)
      {
         return new LogInfoRequest(text, memberName);
      }

      public static TokenRequest AddLogWarn(string text, string memberName)
      {
         return new LogWarningRequest(text, memberName);
      }

      public static TokenRequest AddLogError(string text, Exception catchedException, string memberName)
      {
         return new LogErrorRequest(text, catchedException, memberName);
      }
   }
}
