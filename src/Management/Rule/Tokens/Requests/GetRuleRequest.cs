/*
 * Carries no data; RuleManager answers it with its current rule.
 */
namespace UwpToolUpgrader.Model.Management.Rule.Tokens.Requests
{
   public class GetRuleRequest : TokenRequest
   {

   }
}
