/*
 * Declares a parameterless Deserializer method that yields a V02 RuleVersion.
 */
namespace UwpToolUpgrader.Model.Management.Rule.Deserializer
{
   using V02;

   public interface IRuleDeserializer
   {
      RuleVersion Deserializer();
   }
}
