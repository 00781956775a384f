/*
 * Chooses the update rule that applies to the installed tool version and keeps it for later
 * queries. A set request parses the installed version and the JSON rule file, and turns each
 * update into a Rule by splitting operator from version. It then sorts the matches into four
 * buckets by installed-side operator and stores the winner in _rule. A get request just returns
 * _rule. Reset puts back an empty Rule.
 */
namespace UwpToolUpgrader.Model.Management.Rule
{
   using System;
   using System.Linq;

   using Deserializer;
   using Deserializer.V02;
   using Tokens.Requests;
   using Tokens.Response;
   using ToolVersion;

   public class RuleManager : Manager, IRuleManager
   {
      private static readonly Lazy<RuleManager> _instance = new Lazy<RuleManager>(
         () => new RuleManager());

      public static RuleManager Instance => _instance.Value;

      /// <summary>
      /// Last selected rule. A set request that matches nothing leaves it unchanged, so a later get
      /// returns the earlier choice.
      /// </summary>
      private IRule _rule;

      private RuleManager()
      {
         _rule = new Rule();
      }

      protected override TokenResponse OnProcessToken(TokenRequest token)
      {
         switch (token)
         {
            case SetRuleRequest setRuleRequest:
               return OnSetRuleRequest(setRuleRequest);

            case GetRuleRequest getRuleRequest:
               return OnGetRuleRequest(getRuleRequest);
         }

         return null;
      }

      private TokenResponse OnSetRuleRequest(SetRuleRequest request)
      {
         string installedToolVersionStr = request.InstalledToolVersionStr;
         ToolVersion installedToolVersion = new ToolVersion();
         // Without an installed version string, the comparisons use a freshly constructed
         // ToolVersion.
         if (installedToolVersionStr != null)
         {
            installedToolVersion.UpdateFrom(installedToolVersionStr);
         }
         
         IRuleDeserializer ruleDeserializer = new RuleDeserializer(request.FileVersionStr);
         RuleVersion ruleVersion = ruleDeserializer.Deserializer();

         var updateRules = ruleVersion.Updates.Select(a =>
         {
            var rule = new Rule();
            GetConstraintOnVersion(a.InstalledVersion, out ToolVersion outputInstalledVersion, out string outputConstraintFrom);
            rule.InstalledFrom = outputInstalledVersion;
            rule.ConstraintFrom = outputConstraintFrom;
            GetConstraintOnVersion(a.NextVersion, out ToolVersion outputUpdateVersion, out string outputConstraintTo);
            rule.InstalledTo = outputUpdateVersion;
            rule.ConstraintTo = outputConstraintTo;
            return rule;
         }).ToList();

         // A rule whose installed-side operator is empty or is not one of these four lands in no
         // bucket and can never be chosen.
         var rules = new[]
         {
            updateRules.Where(r => r.ConstraintFrom == "<" && installedToolVersion < r.InstalledFrom).ToList(),
            updateRules.Where(r => r.ConstraintFrom == "<=" && (installedToolVersion < r.InstalledFrom || installedToolVersion == r.InstalledFrom)).ToList(),
            updateRules.Where(r => r.ConstraintFrom == "=" && installedToolVersion == r.InstalledFrom).ToList(),
            updateRules.Where(r => r.ConstraintFrom == ">=" && (installedToolVersion > r.InstalledFrom || installedToolVersion == r.InstalledFrom)).ToList()
         };

         if (!rules.Any(r => r.Any()))
         {
            // No rules found, null or empty rule
            return new GetRuleResponse(request, _rule);
         }

         // A ">=" match always wins, and the last one in file order is taken. Otherwise the first
         // match in the first non-empty bucket is taken, checking "<", then "<=", then "=".
         // Example: if the installed version satisfies two ">=" rules and one "<" rule, the later
         // ">=" rule is chosen.
         if (rules[3].Any())
         {
            _rule = rules[3].Last();
         }
         else
         {
            for (int i = 0; i < 3; i++)
            {
               if (rules[i].Any())
               {
                  // Get the first found
                  _rule = rules[i].First();
                  break;
               }
            }
         }

         return new GetRuleResponse(request, _rule);
      }

      private TokenResponse OnGetRuleRequest(TokenRequest request)
      {
         return new GetRuleResponse(request, _rule);
      }

      private static void GetConstraintOnVersion(string updateInstalledVersionStr, out ToolVersion toolVersion, out string constraint)
      {
         toolVersion = null;
         constraint = string.Empty;

         ToolVersion updateInstalledVersion = new ToolVersion();
         // The order matters because "<=1.2" also contains "<". Testing "<" first would yield "<"
         // and leave "=1.2" as the version, so "<=" is tried before "<", and ">=" before "=".
         string[] constraints = { "<=", "<", ">=", "=" };
         foreach (string currConstraint in constraints)
         {
            // The string must not be null: Contains on null throws NullReferenceException, and a
            // version key missing from the file arrives here as null.
            if (updateInstalledVersionStr.Contains(currConstraint))
            {
               constraint = currConstraint;
               // Replace removes every occurrence of the operator, so "<=1.2" becomes "1.2" before
               // it is parsed.
               string anyInstalledVersionStr = updateInstalledVersionStr.Replace(constraint, "");
               updateInstalledVersion.UpdateFrom(anyInstalledVersionStr);
               toolVersion = updateInstalledVersion;
               return;
            }
         }

         updateInstalledVersion.UpdateFrom(updateInstalledVersionStr);
         toolVersion = updateInstalledVersion;
      }

      protected override void OnReset()
      {
         _rule = new Rule();
      }
   }
}
