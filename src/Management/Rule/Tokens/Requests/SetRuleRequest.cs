/*
 * Input for rule selection: the rule file's JSON text and the installed version string. The
 * version string may be null, in which case a default ToolVersion is used.
 */
using UwpToolUpgrader.Model.ToolVersion;

namespace UwpToolUpgrader.Model.Management.Rule.Tokens.Requests
{
   public class SetRuleRequest : TokenRequest
   {
      public string FileVersionStr { get; set; }
      public string InstalledToolVersionStr { get; set; }

      public SetRuleRequest(string fileVersionStr, string installedToolVersionStr)
      {
         FileVersionStr = fileVersionStr;
         InstalledToolVersionStr = installedToolVersionStr;
      }
   }
}
