/*
 * One parsed update rule: the version and operator that the installed tool is checked against,
 * plus the target version and its operator. An operator may be empty when the string had none.
 */
namespace UwpToolUpgrader.Model.Management.Rule
{
   using System.Diagnostics;

   using ToolVersion;
   
   [DebuggerDisplay("InstalledFrom: #{InstalledFrom.ToString()} - ConstraintFrom: #{ConstraintFrom} - ToolVersion: #{InstalledTo.ToString()} - ConstraintTo: #{ConstraintTo.ToString()}")]
   public class Rule : IRule
   {
      public ToolVersion InstalledFrom { get; set; }
      public string ConstraintFrom { get; set; }
      public ToolVersion InstalledTo { get; set; }
      public string ConstraintTo { get; set; }

   }
}
