/*
 * Root object of the rule file. Json.NET runs the parameterless constructor and then sets only the
 * keys present in the JSON, so a missing updates, version or name key keeps the default set there.
 */
namespace UwpToolUpgrader.Model.Management.Rule.Deserializer.V02
{
   using System.Collections.Generic;

   using Newtonsoft.Json;

   public class RuleVersion 
   {
      [JsonProperty("updates")]
      public List<RuleUpdate> Updates { get; set; }

      [JsonProperty("version")]
      public string Version { get; set; }

      [JsonProperty("name")]
      public string Name { get; set; }

      public RuleVersion()
      {
         Updates = new List<RuleUpdate>();
         Version = "0.2";
         Name = "RuleVersion";
      }
   }
}
