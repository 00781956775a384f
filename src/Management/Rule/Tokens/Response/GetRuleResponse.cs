/*
 * Returns the rule RuleManager currently holds, together with the request that asked for it.
 */
namespace UwpToolUpgrader.Model.Management.Rule.Tokens.Response
{
   public class GetRuleResponse : TokenResponse
   {
      public IRule Rule { get; }

      public GetRuleResponse(TokenRequest request, IRule rule) : base(request)
      {
         Rule = rule;
      }
   }
}
