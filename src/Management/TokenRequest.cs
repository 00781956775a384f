/*
 * Base type for every token passed to Manager.ProcessToken.
 */
namespace UwpToolUpgrader.Model.Management
{
   public abstract class TokenRequest : Token
   {
   }
}
