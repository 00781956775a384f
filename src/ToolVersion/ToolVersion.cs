/*
 * Reads a dotted tool version string of at least five parts: four numbers, an optional image part
 * marked by 'M' or 'C', then date and time parts. It fills this class's own text and number
 * properties, then passes the main text and the joined date digits to the base UpdateFrom, so the
 * inherited version fields and AppBuildDate are set too. Major, Minor, Update and Target here hide
 * the base properties of the same names, so code holding a UWP3Version reference reads the base
 * values.
 */
using System;
using System.Linq;
namespace UwpToolUpgrader.Model.ToolVersion
{
    public class ToolVersion : UWP3Version
    {
        #region Public properties

        public string FullTxt { get; internal set; }
        public string MainTxt { get; internal set; }
        public string DateTxt { get; internal set; }
        public int Major { get; internal set; }
        public int Minor { get; internal set; }
        public int Update { get; internal set; }
        public int Target { get; internal set; }
        public int ValDate { get; internal set; }
        public int ValTime { get; internal set; }

        public bool Valid { get; internal set; }

        #endregion Public properties

        #region Public methods

        public override void UpdateFrom(string toolVersionStr)
        {
            // With fewer than five parts, only FullTxt changes and Valid stays as it was.
            FullTxt = toolVersionStr;

            var parts = toolVersionStr.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length >= 5)
            {
                Major = Convert.ToInt32(parts[0]);
                Minor = Convert.ToInt32(parts[1]);
                Update = Convert.ToInt32(parts[2]);
                Target = Convert.ToInt32(parts[3]);
                var hasImage = false;
                // Example: "1.2.3.4.M1.010203.040506" has the image part "M1". It gives ValDate
                // 10203, DateTxt "(010203.040506)", MainTxt "1.2.3.4.M1" and the build date digits
                // "010203040506". Missing parts come back null from ElementAtOrDefault and convert
                // to 0; a non-numeric part makes Convert.ToInt32 throw.
                if (parts[4].IndexOf("M") >= 0 || parts[4].IndexOf("C") >= 0)
                {
                    ValDate = Convert.ToInt32(parts.ElementAtOrDefault(5));
                    ValTime = Convert.ToInt32(parts.ElementAtOrDefault(6));
                    DateTxt = "(" + parts.ElementAtOrDefault(5) + "." + parts.ElementAtOrDefault(6) + ")";
                    hasImage = true;
                }
                else
                {
                    ValDate = Convert.ToInt32(parts[4]);
                    ValTime = Convert.ToInt32(parts.ElementAtOrDefault(5));
                    DateTxt = "(" + parts[4] + "." + parts.ElementAtOrDefault(5) + ")";
                }

                if (hasImage)
                {
                    MainTxt = parts[0] + "." + parts[1] + "." + parts[2] + "." + parts[3] + "." + parts[4];
                }
                else
                {
                    MainTxt = parts[0] + "." + parts[1] + "." + parts[2] + "." + parts[3];
                }

                Valid = true;

                UpdateFrom(MainTxt, ToolVersionType.UWP3TOOL, DateTxt.Trim('(', ')').Replace(".", string.Empty));

            }
        }

        public override string ToString()
        {
            // Gives, for example, "1.2.3.4.M1.010203.040506": the base version text followed by
            // the BuildDate text.
            return $"{FullVersionString}.{AppBuildDate}";
        }

        #endregion Public methods
    }
}
