/*
 * Base for responses; each one keeps the request it answers, set when it is constructed.
 */
namespace UwpToolUpgrader.Model.Management
{
   public abstract class TokenResponse : Token
   {
      protected TokenResponse(TokenRequest request)
      {
         Request = request;
      }

      public virtual TokenRequest Request { get; protected set; }
   }
}
