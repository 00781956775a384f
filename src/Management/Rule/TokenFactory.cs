/*
 * Builds the two requests RuleManager answers: a set request carrying the rule-file JSON and the
 * installed version, and an empty get request.
 */
namespace UwpToolUpgrader.Model.Management.Rule
{
   using Tokens.Requests;
   using Tokens.Response;
   using ToolVersion;

   public static class TokenFactory
   {
      public static TokenRequest SetRule(string fileVersionStr, string installedToolVersionStr)
      {
         return new SetRuleRequest(fileVersionStr, installedToolVersionStr);
      }

      public static TokenRequest GetRule()
      {
         return new GetRuleRequest();
      }

   }
}
