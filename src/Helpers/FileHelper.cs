/*
 * Reads whole text files into strings and reports failure through an out flag instead of an
 * exception; exceptions from the read are logged through the shared LoggerManager. Also holds a
 * settable tool path and a small holder for version and build-date text.
 */
using System;
using System.IO;
using UwpToolUpgrader.Model.Management.Logger;

namespace UwpToolUpgrader.Model.Helpers {
    public static class FileHelper {
        #region Private properties

        private static LoggerManager _logger => LoggerManager.Instance;

        #endregion Private properties

        #region Public properties

        public static string UwpToolPath { get; set; }

        #endregion Public properties

        /// <summary>
        /// A null or empty path gives an empty fileStr and error true, with no log entry. Any
        /// exception from File.ReadAllText is caught and logged, and it also gives an empty string
        /// with error true.
        /// </summary>
        public static void GetStringFromFile(string filePath, out string fileStr, out bool error) {
            if (string.IsNullOrEmpty(filePath)) {
                fileStr = string.Empty;
                error = true;
                return;
            }
            try {
                fileStr = File.ReadAllText(filePath);
                error = false;
            }
            catch (Exception e) {
                fileStr = string.Empty;
                error = true;
                _logger.AddLogError($"Exception: {e}");
            }
        }

        /// <summary>
        /// Same contract as GetStringFromFile: an empty string and error true on an empty path or a
        /// failed read.
        /// </summary>
        public static void GetFileStr(string path, out string fileVersionStr, out bool error) {
            if (string.IsNullOrEmpty(path)) {
                fileVersionStr = string.Empty;
                error = true;
                return;
            }
            try {
                fileVersionStr = File.ReadAllText(path);
                error = false;
            }
            catch (Exception e) {
                fileVersionStr = string.Empty;
                error = true;
                _logger.AddLogError($"Exception: {e}");
            }
        }
    }

    public class FileVersion {
        #region Public properties

        public string FullVersionString { get; set; }
        public string BuildDateString { get; set; }

        #endregion Public properties

        #region Constructor

        /// <summary>
        /// Both strings start empty rather than null.
        /// </summary>
        public FileVersion() {
            FullVersionString = string.Empty;
            BuildDateString = string.Empty;
        }

        #endregion Constructor
    }
}
