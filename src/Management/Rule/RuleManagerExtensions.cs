/*
 * Offers RuleManager requests as extension calls. GetRule casts with as, so it returns null
 * instead of throwing when the manager answers with another response type.
 */
namespace UwpToolUpgrader.Model.Management.Rule
{
   using Tokens.Response;

   public static class RuleManagerExtensions
   {
      public static TokenResponse SetRule(this IRuleManager ruleManager, string fileVersionStr, string installedToolVersionStr)
      {
         return ruleManager.ProcessToken(TokenFactory.SetRule(fileVersionStr, installedToolVersionStr));
      }

      public static GetRuleResponse GetRule(this IRuleManager ruleManager)
      {
         return ruleManager.ProcessToken(TokenFactory.GetRule()) as GetRuleResponse;
      }
   }
}
