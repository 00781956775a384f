/*
 * Empty base type for options that can be attached to a token.
 */
namespace UwpToolUpgrader.Model.Management
{
   public abstract class TokenOption
   {
   }
}
