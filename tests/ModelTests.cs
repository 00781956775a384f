/*
 * Checks the model's behaviour. LoggerManager requests are routed into an in-memory NLog target
 * and the resulting lines compared. Version 0.2 rules JSON is built to check which rule
 * RuleManager chooses, keeps or forgets. Other tests cover how ToolVersion and UWP3Version parse
 * and print version strings with milestones and build dates, FileHelper's error flag,
 * ElementQualifier's case-insensitive equality and GetStringNumber. The RuleManager tests share
 * its singleton, so each one sets its own rule before asserting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;
using UwpToolUpgrader.Model.Extensions;
using UwpToolUpgrader.Model.Helpers;
using UwpToolUpgrader.Model.Management;
using UwpToolUpgrader.Model.Management.Logger;
using UwpToolUpgrader.Model.Management.Rule;
using UwpToolUpgrader.Model.Management.Rule.Tokens.Response;
using UwpToolUpgrader.Model.ToolVersion;
using Xunit;

// The tests share NLog's configuration, the RuleManager singleton and the console.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UwpToolUpgrader.Model.Tests {
    public class ModelTests {
        [Fact]
        public void LogRequestsReachNLogAtTheirLevelUnderTheCallingMember() {
            // Each log line comes out as level|logger|message|exception message, and the last
            // field is empty when no exception is passed.
            var memory = new MemoryTarget { Layout = "${level}|${logger}|${message}|${exception:format=message}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(memory);
            // This replaces NLog's global configuration, one reason the assembly turns off
            // parallel test runs.
            LogManager.Configuration = config;

            LoggerManager.Instance.AddLogTrace("trace");
            LoggerManager.Instance.AddLogInfo("info");
            LoggerManager.Instance.AddLogWarning("warning");
            LoggerManager.Instance.AddLogError("error", new InvalidOperationException("failure"));

            // The expected logger name is this test method's name, so LoggerManager names each
            // entry after its calling member.
            var member = nameof(LogRequestsReachNLogAtTheirLevelUnderTheCallingMember);
            Assert.Equal(new[] {
                $"Trace|{member}|trace|", $"Info|{member}|info|", $"Warn|{member}|warning|", $"Error|{member}|error|failure"
            }, memory.Logs);
        }

        /// <summary>
        /// Takes pairs of installed_version (with its constraint prefix) and next_version.
        /// Rules("&lt;=A", "B") gives
        /// {"version":"0.2","name":"tests","updates":[{"installed_version":"&lt;=A","next_version":"B"}]}.
        /// An odd count throws on updates[i + 1].
        /// </summary>
        private static string Rules(params string[] updates) {
            var entries = new List<string>();
            for (var i = 0; i < updates.Length; i += 2) {
                entries.Add($"{{\"installed_version\":\"{updates[i]}\",\"next_version\":\"{updates[i + 1]}\"}}");
            }
            return $"{{\"version\":\"0.2\",\"name\":\"tests\",\"updates\":[{string.Join(",", entries)}]}}";
        }

        [Fact]
        public void SetRulePrefersAMatchingGreaterOrEqualRuleAndGetRuleReturnsIt() {
            // Both rules hold for 7.2.0.3.201104.1530: the first by equality, the second by >=
            // 7.1.0.3. The >= rule is the one expected.
            var rules = Rules("<=7.2.0.3.201104.1530", "7.2.1.3.210101.1200", ">=7.1.0.3.200101.1200", "7.3.0.3.220101.1200");

            var chosen = ((GetRuleResponse)RuleManager.Instance.SetRule(rules, "7.2.0.3.201104.1530")).Rule;

            Assert.Equal(">=", chosen.ConstraintFrom);
            // A four-digit build time prints with seconds 01 appended: 1200 becomes 120001.
            Assert.Equal("7.1.0.3.200101.120001", $"{chosen.InstalledFrom}");
            Assert.Equal("7.3.0.3.220101.120001", $"{chosen.InstalledTo}");
            Assert.Same(chosen, RuleManager.Instance.GetRule().Rule);
        }

        [Fact]
        public void SetRuleTakesTheLessThanGroupFirstAndKeepsTheRuleWhenNothingMatches() {
            var rules = Rules("=7.2.0.3.200101.1200", "7.2.1.3.210101.1200",
                "<=7.2.0.3.200101.1200", "7.2.2.3.210101.1200",
                "<7.3.0.3.200101.1200", "7.2.3.3.210101.1200");

            var chosen = ((GetRuleResponse)RuleManager.Instance.SetRule(rules, "7.2.0.3.201104.1530")).Rule;
            var unmatched = ((GetRuleResponse)RuleManager.Instance.SetRule(rules, "8.0.0.3.201104.1530")).Rule;

            Assert.Equal("<", chosen.ConstraintFrom);
            // FullVersionString holds only the four numbers, without the build date.
            Assert.Equal("7.2.3.3", chosen.InstalledTo.FullVersionString);
            Assert.Same(chosen, unmatched);
        }

        [Fact]
        public void ResetForgetsTheChosenRule() {
            RuleManager.Instance.SetRule(Rules(">=7.0.0.3.200101.1200", "7.3.0.3.220101.1200"), "7.2.0.3.201104.1530");

            RuleManager.Instance.Reset();

            // After Reset, GetRule still returns a Rule object, but its InstalledFrom is null.
            Assert.Null(RuleManager.Instance.GetRule().Rule.InstalledFrom);
        }

        // ToString() written out binds to UWP3Version.ToString(bool); printing calls ToolVersion's override.
        [Fact]
        public void ToolVersionReadsVersionMilestoneAndBuildDate() {
            var plain = new ToolVersion.ToolVersion();
            plain.UpdateFrom("7.2.0.3.201104.1530");
            var milestone = new ToolVersion.ToolVersion();
            milestone.UpdateFrom("7.2.1.3.M1.201104.153045");

            // The HHMM time 1530 prints as 153001, while the full HHMMSS time 153045 of the
            // milestone version is kept.
            Assert.Equal("7.2.0.3.201104.153001", $"{plain}");
            Assert.Equal("7.2.1.3.M1.201104.153045", $"{milestone}");
            Assert.Equal("M1", milestone.MilestoneReleaseCandidate);
            Assert.True(plain.Valid);

            // A build date may come without its time.
            plain.UpdateFrom("7.2.0.3.201104");
            milestone.UpdateFrom("7.2.1.3.M1.201104");

            // A date with no time prints the time as 010101.
            Assert.Equal("7.2.0.3.201104.010101", $"{plain}");
            Assert.Equal("7.2.1.3.M1.201104.010101", $"{milestone}");
        }

        [Fact]
        public void ToolVersionKeepsTheLeadingZerosOfItsBuildDate() {
            var version = new ToolVersion.ToolVersion();
            version.UpdateFrom("7.2.0.3.050101.0830");

            // The build date 050101 and time 0830 keep their leading zeros rather than being
            // printed as numbers.
            Assert.Equal("7.2.0.3.050101.083001", $"{version}");
        }

        [Fact]
        public void GetCopyKeepsTheBuildTime() {
            var version = new ToolVersion.ToolVersion();
            version.UpdateFrom("7.2.0.3.201104.153045");

            // The copy keeps all six time digits, 153045, not only hour and minute.
            Assert.Equal("201104.153045", $"{version.GetCopy().AppBuildDate}");
        }

        [Fact]
        public void Uwp3VersionReadsItsToolTypeAndComparesByItsNumbers() {
            var version = new UWP3Version();
            // The tool type is read from the text after " - ", and the fourth number, 2, becomes
            // Target.
            version.UpdateFrom("7.3.1.2 - UWP3TOOL");
            var sameNumbers = new UWP3Version();
            sameNumbers.UpdateFrom("7.3.1.2.M1", ToolVersionType.UWP3TOOL, "200101");
            var older = new UWP3Version();
            older.UpdateFrom("7.3.0.9");

            Assert.Equal("7.3.1.2 - UWP3TOOL", version.WithToolTypeString);
            Assert.Equal(2, (int)version.Target);
            // Equality holds even though sameNumbers carries M1 and a build date, so only the four
            // numbers are compared.
            Assert.True(version == sameNumbers);
            Assert.False(version != sameNumbers);
            Assert.True(older < version);
            Assert.True(version > older);
            Assert.False(older > version);
        }

        [Fact]
        public void FileHelperReadsAFileAndReportsAnEmptyOrMissingPath() {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "rules");
            FileHelper.GetStringFromFile(path, out var text, out var error);
            FileHelper.GetFileStr(path, out var fileStr, out var fileStrError);
            // An empty path sets the error flag, and a missing file also returns an empty string
            // with the error set.
            FileHelper.GetStringFromFile(string.Empty, out _, out var emptyError);
            FileHelper.GetFileStr(path + ".missing", out var missingText, out var missingError);
            File.Delete(path);

            Assert.Equal(("rules", false), (text, error));
            Assert.Equal(("rules", false), (fileStr, fileStrError));
            Assert.True(emptyError);
            Assert.Equal((string.Empty, true), (missingText, missingError));
        }

        [Fact]
        public void ElementQualifiersWithSecondaryIdsDifferingInCaseAreEqual() {
            var qualifiers = new Dictionary<ElementQualifier, string> { [new ElementQualifier(2, "Tool")] = "found" };

            Assert.True(new ElementQualifier(2, "Tool") == new ElementQualifier(2, "TOOL"));
            Assert.True(new ElementQualifier(2, "Tool").Equals(new ElementQualifier(2, "tool")));
            Assert.True(new ElementQualifier(2, "Tool") != new ElementQualifier(3, "Tool"));
            // The dictionary lookup with a differently cased id succeeds, so the hash code ignores
            // case as well.
            Assert.Equal("found", qualifiers[new ElementQualifier(2, "tOOL")]);
            // GetStringNumber joins the digits it finds: "v7a2" gives 72, a string with no digits
            // gives 0, ½ is not counted, and 12345678901 is capped at int.MaxValue.
            Assert.Equal(72, "v7a2".GetStringNumber());
            Assert.Equal(0, "none".GetStringNumber());
            Assert.Equal(3, "3\u00bd".GetStringNumber());
            Assert.Equal(int.MaxValue, "v12345678901".GetStringNumber());
        }
    }
}
