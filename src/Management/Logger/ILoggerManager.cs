/*
 * Declares token processing for logger managers: a TokenRequest in, a TokenResponse out.
 */
namespace UwpToolUpgrader.Model.Management.Logger
{
   public interface ILoggerManager
   {
      TokenResponse ProcessToken(TokenRequest token);
   }
}
