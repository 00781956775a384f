/*
 * Holds a build timestamp as six integer fields, parsed from a digit string laid out as two-digit
 * year, month, day, hour, minute and second. Every field starts at 1, and ParseFrom overwrites
 * only the fields it can read. CopyFrom and GetCopy duplicate the values, and ToString prints them
 * back zero-padded.
 */
using System;
using System.Text;

namespace UwpToolUpgrader.Model.ToolVersion {
    public class BuildDate {
        #region Public properties

        public int Year { get; protected set; }
        public int Month { get; protected set; }
        public int Day { get; protected set; }

        #endregion Public properties

        #region Constructor

        /// <summary>
        /// A null string keeps the all-ones defaults.
        /// </summary>
        public BuildDate(string buildDateString = null) {
            Reset();
            ParseFrom(buildDateString);
        }

        #endregion Constructor

        #region Private methods

        /// <summary>
        /// Every field is set to 1 rather than 0, so an unparsed date still has a month and day of
        /// 1.
        /// </summary>
        private void Reset() {
            Year = 1;
            Month = 1;
            Day = 1;
            Hours = 1;
            Minutes = 1;
            Seconds = 1;
        }

        #endregion Private methods

        #region Public properties

        public int Hours { get; protected set; }
        public int Minutes { get; protected set; }
        public int Seconds { get; protected set; }

        #endregion Public properties

        #region Private methods

        private void ResetNow() {
            var dt = DateTime.Now;
            Year = dt.Year % 100;
            Month = dt.Month;
            Day = dt.Day;
        }

        #endregion Private methods

        #region Public methods

        /// <summary>
        /// Does not reset first, so a field whose two-character slice is missing or not an integer
        /// keeps its previous value. Example: "0102030405" sets Year 1, Month 2, Day 3, Hours 4 and
        /// Minutes 5, and leaves Seconds as it was. Values are not range-checked, so a month slice
        /// of "99" is stored.
        /// </summary>
        public void ParseFrom(string buildDateString) {
            if (buildDateString == null) {
                return;
            }

            var yearStr = buildDateString.Length >= 2 ? buildDateString.Substring(0, 2) : string.Empty;
            var monthStr = buildDateString.Length >= 4 ? buildDateString.Substring(2, 2) : string.Empty;
            var dayStr = buildDateString.Length >= 6 ? buildDateString.Substring(4, 2) : string.Empty;
            var hourStr = buildDateString.Length >= 8 ? buildDateString.Substring(6, 2) : string.Empty;
            var minuteStr = buildDateString.Length >= 10 ? buildDateString.Substring(8, 2) : string.Empty;
            var secondStr = buildDateString.Length >= 12 ? buildDateString.Substring(10, 2) : string.Empty;

            if (int.TryParse(yearStr, out var year)) {
                Year = year;
            }
            if (int.TryParse(monthStr, out var month)) {
                Month = month;
            }
            if (int.TryParse(dayStr, out var day)) {
                Day = day;
            }
            if (int.TryParse(hourStr, out var hour)) {
                Hours = hour;
            }
            if (int.TryParse(minuteStr, out var minute)) {
                Minutes = minute;
            }
            if (int.TryParse(secondStr, out var second)) {
                Seconds = second;
            }
        }

        /// <summary>
        /// Copies the values into this instance and returns it for chaining; a null source leaves
        /// it unchanged.
        /// </summary>
        public BuildDate CopyFrom(BuildDate date) {
            if (date == null) {
                return this;
            }

            Year = date.Year;
            Month = date.Month;
            Day = date.Day;
            Hours = date.Hours;
            Minutes = date.Minutes;
            Seconds = date.Seconds;

            return this;
        }

        /// <summary>
        /// Starts from a fresh all-ones BuildDate and overwrites every field, so the copy shares
        /// nothing with this one.
        /// </summary>
        public BuildDate GetCopy() {
            return new BuildDate().CopyFrom(this);
        }

        /// <summary>
        /// Each field is padded to at least two digits and none is cut: Year 1 through Seconds 6
        /// gives "010203.040506". Because of the '.', this is not the plain digit form that
        /// ParseFrom reads.
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();
            sb.Append(Year.ToString().PadLeft(2, '0'));
            sb.Append(Month.ToString().PadLeft(2, '0'));
            sb.Append(Day.ToString().PadLeft(2, '0'));
            sb.Append('.');
            sb.Append(Hours.ToString().PadLeft(2, '0'));
            sb.Append(Minutes.ToString().PadLeft(2, '0'));
            sb.Append(Seconds.ToString().PadLeft(2, '0'));
            return sb.ToString();
        }

        #endregion Public methods
    }
}
