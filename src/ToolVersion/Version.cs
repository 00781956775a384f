/*
 * Models a tool version as Major.Minor.Update.Target with optional image and milestone or
 * release-candidate suffixes plus a build date, parses it from text with regular expressions and
 * compares instances. UpdateFrom trims the text, and ParseVersionFrom builds a temporary
 * UWP3Version, falling back to ParseVersion7x when the main pattern does not match. CopyFrom then
 * moves that version's values into this instance. VersionExtensions holds the parsing helpers and
 * the null-aware EqualTo and BiggerThan behind the ==, !=, < and > operators. Equality and
 * ordering look only at Major, Minor, Update, Target and Image, never at the suffix, build date or
 * tool type.
 */
using System;
using System.Text.RegularExpressions;
using UwpToolUpgrader.Model.Extensions;

namespace UwpToolUpgrader.Model.ToolVersion
{
    /// <summary>
    /// Target is kept as the TargetValues enum, but parsing casts any integer into it, so values
    /// outside its named members are kept.
    /// </summary>
    [Serializable]
    public class UWP3Version
    {
        //store value before we apply a regex to it to split it up into components
        private string _assemblyInformationalVersion;

        /// <summary>
        /// A new instance is a UWP3TOOL version with an all-ones build date, so AppBuildDate is not
        /// null unless someone sets it to null.
        /// </summary>
        public UWP3Version()
        {
            ToolType = ToolVersionType.UWP3TOOL;
            AppBuildDate = new BuildDate();
        }

        public int Major { get; set; }
        public int Minor { get; set; }
        public int Update { get; set; }
        public TargetValues Target { get; set; }
        public string Image { get; set; }
        public string MilestoneReleaseCandidate { get; set; }
        public BuildDate AppBuildDate { get; set; }
        public ToolVersionType ToolType { get; private set; }

        /// <summary>
        /// Without the flag this returns FullVersionString; with it, the tool type is appended as
        /// in WithToolTypeString.
        /// </summary>
        public string ToString(bool includeProductType = false)
        {
            if (!includeProductType) return FullVersionString;
            return WithToolTypeString;
        }

        /// <summary>
        /// Example: Major 1, Minor 2, Update 3, Target 4 and Image "X" give "1.2.3.4.X". An empty
        /// or whitespace Image adds nothing, and Target prints as its number.
        /// </summary>
        public string NoMilestoneString
        {
            get
            {
                //Image is suffix with a leading '.' without spaces
                var noMs = $"{Major}.{Minor}.{Update}.{Target.ToVersionStr()}";
                if (!string.IsNullOrEmpty(Image) && !string.IsNullOrWhiteSpace(Image)) noMs += "." + Image;
                return noMs;
            }
        }

        /// <summary>
        /// Adds the milestone or release-candidate suffix when it has non-whitespace text, for
        /// example "1.2.3.4.X.M1".
        /// </summary>
        public string FullVersionString
        {
            get
            {
                var s = NoMilestoneString;
                if (!string.IsNullOrEmpty(MilestoneReleaseCandidate) && !string.IsNullOrWhiteSpace(MilestoneReleaseCandidate))
                    s += "." + MilestoneReleaseCandidate;

                return s;
            }
        }

        /// <summary>
        /// For example "1.2.3.4.M1 - UWP3TOOL", the form that the one-argument UpdateFrom splits on
        /// " - ".
        /// </summary>
        public string WithToolTypeString
        {
            get { return FullVersionString + " - " + ToolType; }
        }

        /// <summary>
        /// A null or empty string changes nothing. Otherwise the parsed values replace the version
        /// fields; if parsing returned null, the fields stay as they were. The build date is parsed
        /// over the existing one only when a date string is given, and ToolType is set to toolType
        /// even when parsing returned null.
        /// </summary>
        public void UpdateFrom(string fullVersionString, ToolVersionType toolType, string buildDateString = null)
        {
            if (string.IsNullOrEmpty(fullVersionString))
            {
                return;
            }

            // Trailing newline characters of the current platform are removed first, so text read
            // from a file parses the same as a bare string.
            var version = ParseVersionFrom(fullVersionString.TrimEnd(Environment.NewLine.ToCharArray()));
            CopyFrom(version);
            if (buildDateString != null)
            {
                AppBuildDate.ParseFrom(buildDateString);
            }
            ToolType = toolType;
        }

        public virtual void UpdateFrom(string fullVersionWithToolType)
        {
            if (string.IsNullOrEmpty(fullVersionWithToolType))
            {
                return;
            }

            var versionStr = string.Empty;
            var productType = ToolVersionType.UWP3TOOL;
            // Text before the first " - " is the version, and text after it names the tool type;
            // any further piece is ignored.
            var splitData = fullVersionWithToolType.Split(new[] { " - " }, StringSplitOptions.None);
            switch (splitData.Length)
            {
                case 0:
                    return;

                case 1:
                    versionStr = splitData[0];
                    break;

                default:
                    versionStr = splitData[0];
                    // The name is matched without regard to case. When it is unknown,
                    // Enum.TryParse sets productType to the enum's default value rather than
                    // leaving UWP3TOOL.
                    Enum.TryParse(splitData[1], true, out productType);
                    break;
            }

            // No build date is passed, so AppBuildDate keeps its values.
            UpdateFrom(versionStr, productType);
        }

        private static UWP3Version ParseVersionFrom(string fullVersionString)
        {
            // A match that takes longer than 150 ms throws RegexMatchTimeoutException. The pattern
            // is not anchored, so text around the version is allowed.
            var rx = new Regex(GetVersionRegExp(), RegexOptions.CultureInvariant, TimeSpan.FromMilliseconds(150));
            var match = rx.Match(fullVersionString);
            if (!match.Success)
            {
                Console.WriteLine("UWPVersion: " + fullVersionString + " -> parsing was not successful!");
                // When the main pattern fails, the 7.x layout is tried, and its result, which may
                // be null, goes back to UpdateFrom.
                return ParseVersion7x(fullVersionString);
            }

            var majorStr = match.Groups["Major"].Value;
            var minorStr = match.Groups["Minor"].Value;
            var updateStr = match.Groups["Update"].Value;
            var targetStr = match.Groups["Target"].Value;
            var imageStr = match.Groups["Image"].Value;
            var milestoneReleaseCandidateStr = match.Groups["MilestoneReleaseCandidate"].Value;
            return new UWP3Version
            {
                Major = majorStr.ToAppMajor(),
                Minor = minorStr.ToAppMinor(),
                Update = updateStr.ToAppUpdate(),
                Target = targetStr.ToAppTarget(),
                Image = imageStr,
                MilestoneReleaseCandidate = milestoneReleaseCandidateStr,
                _assemblyInformationalVersion = fullVersionString,
                ToolType = ToolVersionType.UWP3TOOL
            };
        }

        /// <summary>
        /// Builds Major.Minor.Update.Target with an optional suffix starting with M or RC; each
        /// part is one or more word characters. Example: "1.2.3.4.M1" matches with suffix "M1",
        /// while "1.2.3.4.B1" matches only its first four parts. M or RC must be followed by at
        /// least one more word character.
        /// </summary>
        private static string GetVersionRegExp()
        {
            var major = "Major".ToNamedGroupRegExp();
            var minor = "Minor".ToNamedGroupRegExp();
            var update = "Update".ToNamedGroupRegExp();
            var target = "Target".ToNamedGroupRegExp();
            var image = "Image".ToNamedGroupRegExp();
            var milestoneReleaseCandidate = "MilestoneReleaseCandidate".ToNamedGroupRegExp("(M|RC)");
            return $@"{major}\.{minor}\.{update}\.{target}(\.{milestoneReleaseCandidate})?";
        }

        /// <summary>
        /// Parses Major.Minor.Target.AppBuildDate. Update is 0 unless it is derived from Target
        /// below, and null is returned when the pattern does not match.
        /// </summary>
        private static UWP3Version ParseVersion7x(string fullVersionString)
        {
            var rx = new Regex(GetVersionRegExp7x(), RegexOptions.CultureInvariant, TimeSpan.FromMilliseconds(150));
            var match = rx.Match(fullVersionString);
            if (!match.Success)
            {
                Console.WriteLine("Version 7.x: " + fullVersionString + " -> parsing was not successful!");
                return null;
            }

            Console.WriteLine("Version 7.x: " + fullVersionString + " -> parsing was successful!");

            var majorStr = match.Groups["Major"].Value;
            var minorStr = match.Groups["Minor"].Value;
            var targetStr = match.Groups["Target"].Value;
            var appBuildDateStr = match.Groups["AppBuildDate"].Value;

            var updateStr = "0";
            var tv = (int)targetStr.ToAppTarget();
            //there are cases where the 4th number is 101...108.  this indicates that there is a leading 1 followed by the update number, for example
            //7.11.1.101.34 means there is an update of 1 and a target of 34 (4th digit is 01).  Note: this only occurs in 7.11
            if (tv > 10)
            {
                // Trace: Target "101" gives tv 101, so Update becomes 101 % 10 = 1 and Target
                // becomes 101 / 10 = 10. Any value above 10 is split the same way, so 34 gives
                // Update 4 and Target 3.
                updateStr = (tv % 10).ToString();
                tv = tv / 10;
                targetStr = tv.ToString();
            }

            return new UWP3Version
            {
                Major = majorStr.ToAppMajor(),
                Minor = minorStr.ToAppMinor(),
                Update = updateStr.ToAppUpdate(),
                Target = targetStr.ToAppTarget(),
                AppBuildDate = new BuildDate(appBuildDateStr),
                _assemblyInformationalVersion = fullVersionString,
                ToolType = ToolVersionType.UWP3TOOL
            };
        }

        private static string GetVersionRegExp7x()
        {
            var major = "Major".ToNamedGroupRegExp();
            var minor = "Minor".ToNamedGroupRegExp();
            var target = "Target".ToNamedGroupRegExp();
            var appBuildDate = "AppBuildDate".ToNamedGroupRegExp();
            return $@"{major}\.{minor}\.{target}\.{appBuildDate}";
        }

        /// <summary>
        /// A null source changes nothing. The build date is copied into this instance's own
        /// BuildDate object, so the source's BuildDate object is not shared.
        /// </summary>
        public void CopyFrom(UWP3Version version)
        {
            if (version == null)
            {
                return;
            }

            Major = version.Major;
            Minor = version.Minor;
            Update = version.Update;
            Target = version.Target;
            Image = version.Image;
            MilestoneReleaseCandidate = version.MilestoneReleaseCandidate;
            AppBuildDate.CopyFrom(version.AppBuildDate);
            ToolType = version.ToolType;
            _assemblyInformationalVersion = version._assemblyInformationalVersion;
        }

        /// <summary>
        /// The copy gets a fresh BuildDate from its constructor, so changing the copy's date leaves
        /// this one untouched.
        /// </summary>
        public UWP3Version GetCopy()
        {
            var copy = new UWP3Version();
            copy.CopyFrom(this);
            return copy;
        }

        public bool IsCompatibleImageVersionForControllerFinderWindow(string fwRevision)
        {
            return false;
        }

        #region Comparing

        /// <summary>
        /// Works with null on either side, because EqualTo is an extension method that handles
        /// nulls itself: two nulls are equal, and a single null is not.
        /// </summary>
        public static bool operator ==(UWP3Version left, UWP3Version right)
        {
            return left.EqualTo(right);
        }

        public static bool operator !=(UWP3Version left, UWP3Version right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this.EqualTo(obj as UWP3Version);
        }

        /// <summary>
        /// Combines the same fields that EqualTo compares, with 17 and 23 as seed and multiplier;
        /// unchecked lets the products wrap even in a checked build.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 17;
                hash = hash * 23 + Major.GetHashCode();
                hash = hash * 23 + Minor.GetHashCode();
                hash = hash * 23 + Update.GetHashCode();
                hash = hash * 23 + Target.GetHashCode();
                hash = hash * 23 + Image?.GetHashCode() ?? 7;
                return hash;
            }
        }

        /// <summary>
        /// Defined through BiggerThan with the operands swapped, so two versions that differ only
        /// in their suffix are neither &lt; nor &gt;.
        /// </summary>
        public static bool operator <(UWP3Version left, UWP3Version right)
        {
            return right.BiggerThan(left);
        }

        public static bool operator >(UWP3Version left, UWP3Version right)
        {
            return left.BiggerThan(right);
        }

        #endregion Comparing
    }

    internal static class VersionExtensions
    {
        /// <summary>
        /// Holds the result to return for each null or same-reference case, so EqualTo and
        /// BiggerThan can share one null check.
        /// </summary>
        private class NullCheckData
        {
            public bool BothEqualsResult;
            public bool BothNullResult;
            public bool OtherIsNullResult;
            public bool ThisIsNullResult;
        }

        /// <summary>
        /// Casting to object makes the reference and null tests bypass the overloaded ==, which
        /// would call back into EqualTo. Returns null when both are distinct non-null versions and
        /// their fields must be compared.
        /// </summary>
        private static bool? ExecuteNullCheck(UWP3Version thisVersion, UWP3Version otherVersion, NullCheckData check)
        {
            var thisObj = (object)thisVersion;
            var otherObj = (object)otherVersion;
            if (ReferenceEquals(thisObj, otherObj))
            {
                if (thisObj == null)
                {
                    return check.BothNullResult;
                }

                return check.BothEqualsResult;
            }

            if (otherObj == null)
            {
                return check.OtherIsNullResult;
            }

            if (thisObj == null)
            {
                return check.ThisIsNullResult;
            }

            return null;
        }

        /// <summary>
        /// Three-way result: true or false when the values differ, and null on a tie so the caller
        /// moves on to the next field.
        /// </summary>
        private static bool? BiggerThan(this int thisValue, int otherValue)
        {
            if (thisValue > otherValue) return true;
            if (thisValue < otherValue) return false;
            return null;
        }

        /// <summary>
        /// Image is compared as a string, so an empty Image and a null one make two versions
        /// unequal, even though BiggerThan ranks both as 0.
        /// </summary>
        public static bool EqualTo(this UWP3Version thisVersion, UWP3Version otherVersion)
        {
            var temp = ExecuteNullCheck(thisVersion, otherVersion, new NullCheckData { BothEqualsResult = true, BothNullResult = true, ThisIsNullResult = false, OtherIsNullResult = false });
            if (temp != null) return temp.Value;
            return thisVersion.Major == otherVersion.Major &&
                   thisVersion.Minor == otherVersion.Minor &&
                   thisVersion.Update == otherVersion.Update &&
                   thisVersion.Target == otherVersion.Target &&
                   thisVersion.Image == otherVersion.Image;
        }

        public static bool BiggerThan(this UWP3Version thisVersion, UWP3Version otherVersion)
        {
            var temp = ExecuteNullCheck(thisVersion, otherVersion, new NullCheckData { BothEqualsResult = false, BothNullResult = false, ThisIsNullResult = false, OtherIsNullResult = true });
            if (temp != null) return temp.Value;
            temp = thisVersion.Major.BiggerThan(otherVersion.Major);
            if (temp != null) return temp.Value;
            temp = thisVersion.Minor.BiggerThan(otherVersion.Minor);
            if (temp != null) return temp.Value;
            temp = thisVersion.Update.BiggerThan(otherVersion.Update);
            if (temp != null) return temp.Value;
            temp = ((int)thisVersion.Target).BiggerThan((int)otherVersion.Target);
            if (temp != null) return temp.Value;
            // Images compare by their digits only, so "A12" beats "B3" because 12 > 3. A full tie
            // returns false.
            temp = thisVersion.Image.GetStringNumber().BiggerThan(otherVersion.Image.GetStringNumber());
            return temp != null && temp.Value;
        }

        /// <summary>
        /// Example: "Minor" gives (?&lt;Minor&gt;\w+), and the prefix "(M|RC)" gives
        /// (?&lt;MilestoneReleaseCandidate&gt;(M|RC)\w+).
        /// </summary>
        public static string ToNamedGroupRegExp(this string groupName, string prefix = "")
        {
            return $@"(?<{groupName}>{prefix}\w+)";
        }

        /// <summary>
        /// Empty, null or non-numeric text gives 0, since TryParse writes 0 on failure.
        /// </summary>
        private static int ParseInt(this string valueStr)
        {
            var result = 0;
            if (string.IsNullOrEmpty(valueStr)) return result;
            int.TryParse(valueStr, out result);
            return result;
        }

        public static int ToAppMajor(this string valueStr)
        {
            return valueStr.ParseInt();
        }

        public static int ToAppMinor(this string valueStr)
        {
            return valueStr.ParseInt();
        }

        public static int ToAppUpdate(this string valueStr)
        {
            return valueStr.ParseInt();
        }

        /// <summary>
        /// The integer is cast without a range check, so any number becomes a TargetValues value.
        /// </summary>
        public static TargetValues ToAppTarget(this string valueStr)
        {
            return (TargetValues)valueStr.ParseInt();
        }

        /// <summary>
        /// Prints the numeric value rather than the member name, so the text parses back through
        /// ToAppTarget.
        /// </summary>
        public static string ToVersionStr(this TargetValues value)
        {
            return ((int)value).ToString();
        }
    }
}
