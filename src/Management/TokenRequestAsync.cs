/*
 * Generic request with no members of its own; the managers shown here answer it with null.
 */
namespace UwpToolUpgrader.Model.Management
{
   public class TokenRequestAsync<T> : TokenRequest
   {
   }
}
