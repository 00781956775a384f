/*
 * Log request for NLog's Trace level; its type alone selects the level.
 */
namespace UwpToolUpgrader.Model.Management.Logger.Tokens
{
   public class LogTraceRequest : LogBaseRequest
   {
      public LogTraceRequest(string text, string memberName) : base(text, memberName)
      {
      }
   }
}
