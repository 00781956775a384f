/*
 * Declares token processing for rule managers, turning a TokenRequest into a TokenResponse.
 */
namespace UwpToolUpgrader.Model.Management.Rule
{
   public interface IRuleManager
   {
      TokenResponse ProcessToken(TokenRequest token);
   }
}
