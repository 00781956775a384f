/*
 * Prints the update rule chosen for an installed version. The rules text is read from a local path
 * or, given seven arguments, from the file downloaded over SFTP into a new temporary folder. The
 * text and version go to the RuleManager singleton's SetRule, whose response is cast to
 * GetRuleResponse. Exit code 2 means a wrong argument count, 1 an unreadable rules file and 0 a
 * printed rule.
 */
using System;
using System.IO;
using System.Linq;
using UwpToolUpgrader.Model.Helpers;
using UwpToolUpgrader.Model.Management.Logger;
using UwpToolUpgrader.Model.Management.Rule;
using UwpToolUpgrader.Model.Management.Rule.Tokens.Response;
using UwpToolUpgrader.Model.RemoteClients;
using UwpToolUpgrader.Model.RemoteClients.WinScp;

namespace UwpToolUpgrader.Example {
    /// <summary>
    /// Prints the update rule for an installed version, from a local rules file or, when the server's
    /// host, port, user, password and host key fingerprint follow, from a rules file fetched over SFTP.
    /// </summary>
    public static class Program {
        private static LoggerManager _logger => LoggerManager.Instance;

        public static int Main(string[] args) {
            if (args.Length != 2 && args.Length != 7) {
                Console.Error.WriteLine("Usage: RULES_FILE INSTALLED_VERSION [HOST PORT USER PASSWORD HOST_KEY_FINGERPRINT]");
                return 2;
            }

            // With seven arguments args[0] is the remote path, and the rules text comes from the
            // local copy; that path is null when the remote file is missing or nothing was
            // downloaded.
            var rulesFile = args.Length == 7 ? Download(args) : args[0];
            FileHelper.GetStringFromFile(rulesFile, out var rulesText, out var error);
            if (error) {
                // The message names args[0], which after a download is the remote path rather than
                // the local copy that failed to read.
                _logger.AddLogError($"Cannot read the rules file {args[0]}");
                return 1;
            }

            _logger.AddLogInfo($"Choosing the rule for installed version {args[1]}");
            var rule = ((GetRuleResponse)RuleManager.Instance.SetRule(rulesText, args[1])).Rule;
            Console.WriteLine($"Rule: installed {rule.ConstraintFrom} {rule.InstalledFrom}, next version {rule.InstalledTo}");
            return 0;
        }

        private static string Download(string[] args) {
            RemoteClient client = new RemoteClientBuilder().Hostname(args[2]).Port(int.Parse(args[3]))
                .UserName(args[4]).Password(args[5]).HostKeyFingerprint(args[6]).MinutesTimeOut(1);
            _logger.AddLogInfo($"Checking {args[0]} on {args[2]}:{args[3]}");
            if (!client.FileExists(args[0]).Exists) {
                _logger.AddLogError($"The remote file {args[0]} does not exist");
                return null;
            }

            // A new temporary subfolder per run keeps this download apart from earlier ones; the
            // first downloaded file is used, or null if there is none.
            var output = client.GetFiles(args[0], Directory.CreateTempSubdirectory().FullName);
            _logger.AddLogInfo($"Downloaded {string.Join(", ", output.DownloadedLocalFiles)}");
            return output.DownloadedLocalFiles.FirstOrDefault();
        }
    }
}
