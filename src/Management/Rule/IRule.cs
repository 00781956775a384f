/*
 * Describes a rule as an installed-from version with its constraint, such as >=, plus an
 * installed-to version with its constraint.
 */
namespace UwpToolUpgrader.Model.Management.Rule
{
   using ToolVersion;

   public interface IRule
   {
      ToolVersion InstalledFrom { get; set; }
      string ConstraintFrom { get; set; }
      ToolVersion InstalledTo { get; set; }
      string ConstraintTo { get; set; }
   }
}
