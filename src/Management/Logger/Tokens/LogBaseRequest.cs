/*
 * Shared payload of the log requests, message text and caller member name, which LoggerManager's
 * handlers read through this base type.
 */
namespace UwpToolUpgrader.Model.Management.Logger.Tokens
{
   public abstract class LogBaseRequest : TokenRequest
   {
      public LogBaseRequest(string text, string memberName)
      {
         Text = text;
         MemberName = memberName;
      }

      public string Text { get; protected set; }
      public string MemberName { get; protected set; }
   }
}
