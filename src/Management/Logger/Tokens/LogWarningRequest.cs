/*
 * Log request for NLog's Warn level; its type alone selects the level.
 */
namespace UwpToolUpgrader.Model.Management.Logger.Tokens
{
   public class LogWarningRequest : LogBaseRequest
   {
      public LogWarningRequest(string text, string memberName) : base(text, memberName)
      {
      }
   }
}
