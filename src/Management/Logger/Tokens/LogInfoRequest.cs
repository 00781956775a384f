/*
 * Log request for NLog's Info level; its type alone selects the level.
 */
namespace UwpToolUpgrader.Model.Management.Logger.Tokens
{
   public class LogInfoRequest : LogBaseRequest
   {
      public LogInfoRequest(string text, string memberName) : base(text, memberName)
      {
      }
   }
}
