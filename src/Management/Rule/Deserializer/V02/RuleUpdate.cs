/*
 * One entry of the rule file's updates array; either version string may begin with an operator
 * that RuleManager splits off.
 */
namespace UwpToolUpgrader.Model.Management.Rule.Deserializer.V02
{
   using Newtonsoft.Json;

   public class RuleUpdate
   {
      [JsonProperty("installed_version")]
      public string InstalledVersion { get; set; }

      [JsonProperty("next_version")]
      public string NextVersion { get; set; }
   }
}
