/*
 * Holds the JSON text of a rule file and parses it with Json.NET into a new RuleVersion on each
 * call to Deserializer.
 */
namespace UwpToolUpgrader.Model.Management.Rule.Deserializer.V02
{
   using Newtonsoft.Json;

   public class RuleDeserializer : IRuleDeserializer
   {
      public string _fileVersionStr;

      public RuleDeserializer(string fileVersionStr)
      {
         _fileVersionStr = fileVersionStr;
      }

      public RuleVersion Deserializer()
      {
         return JsonConvert.DeserializeObject<RuleVersion>(_fileVersionStr);
      }
   }
}
