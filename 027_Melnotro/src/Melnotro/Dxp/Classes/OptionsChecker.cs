/*
 * Checks option values and reports failures. Check runs a checker delegate, turns any thrown
 * exception into an error text passed to DXP.Utils.ShowError, and returns false in that case.
 * CheckFilePathName is one such checker. It rejects invalid path characters, drops one trailing
 * separator and validates a drive root. It then splits the rest on the directory separator and
 * rejects empty segments or invalid file-name characters, throwing ArgumentException with a
 * formatted message.
 */
using Melnotro.Dxp.Interfaces;
using System;
using System.IO;
using System.Linq;

namespace Melnotro.Dxp.Classes
{
    public static class OptionsChecker
    {
        private static class Consts
        {
            public const string cFmtErr_OptionIsIncorrect = "Option \"{0}\" is incorrect. {1}";
            public const string cFmtErr_PathContainsIllegalCharacter = "Path \"{0}\" contains illegal character \"{1}\"";
            public const string cFmtErr_PathContainsIncorrectRoot = "Path \"{0}\" contains incorrect root prefix";
            public const string cFmtErr_PathContainsEmptyFilename = "Path \"{0}\" contains empty filename";
        }


        public delegate void OptionValueChecker(string artOptionValue);


        public static bool Check(string argOptionName, string argOptionValue, OptionValueChecker argOptionValueChecker)
        {
            try
            {
                argOptionValueChecker(argOptionValue);
            }
            catch (Exception ex)
            {
                // The checker's exception message becomes the detail after "Option "<name>" is
                // incorrect.", and the method returns false instead of rethrowing.
                DXP.Utils.ShowError(string.Format(Consts.cFmtErr_OptionIsIncorrect, argOptionName, ex.Message), string.Empty);

                return false;
            }

            return true;
        }

        public static void CheckFilePathName (string argValue)
        {
            // Null or empty values pass without any checks.
            if (string.IsNullOrEmpty(argValue))
                return;

            //  1.   Check invalid path characters
            int invalidCharIndex = argValue.IndexOfAny(Path.GetInvalidPathChars());
            if (invalidCharIndex != -1)
            {
                throw new ArgumentException(string.Format(Consts.cFmtErr_PathContainsIllegalCharacter, argValue, argValue[invalidCharIndex]));
            }

            //  2.  Remove trailing directory separator char. It is easier to correctly process path further
            string pathValue = argValue;
            // Only the primary separator is stripped, and only one of them; the empty check above
            // keeps the index valid. A value made of a single separator becomes empty and passes.
            if (DirectorySeparators().Any(c => pathValue[pathValue.Length - 1].Equals(c)))
            {
                pathValue = pathValue.Remove(pathValue.Length - 1);
                if (string.IsNullOrEmpty(pathValue))
                    return;
            }


            //  3.  Check root part of path
            string rootValue = Path.GetPathRoot(pathValue);
            if (!string.IsNullOrEmpty(rootValue))
            {
                // The root check gets the original value so that its message shows the full path.
                CheckFilePathRootPart(argValue, rootValue);
                // For example, "C:\Data\Logs" has root "C:\", which leaves "Data\Logs" for the
                // segment checks.
                pathValue = pathValue.Substring(rootValue.Length);
                if (string.IsNullOrEmpty(pathValue))
                    return;
            }
            // A remainder that starts with a separator, as after a root without a trailing one,
            // loses that character so the split does not produce an empty first segment.
            pathValue = (pathValue.StartsWith(Path.DirectorySeparatorChar.ToString())) ? pathValue.Substring(1, pathValue.Length - 1) : pathValue;

            //  4.  Check file names in path
            CheckFilePathRelativePart(argValue, pathValue);
        }


        #region Private methods
        private static char[] DirectorySeparators()
        {
            return new char[] { Path.DirectorySeparatorChar };
        }

        private static void CheckFilePathRelativePart(string argFullValue, string argRelativePart)
        {
            // 1.   Split by directory separator char
            char[] invaldFileNameChars = Path.GetInvalidFileNameChars();
            string[] invalidFilesNames = argRelativePart.Split(DirectorySeparators());
            foreach (var filePart in invalidFilesNames)
            {
                // Doubled separators produce empty segments, so "a\\b" splits into "a", "" and "b"
                // and throws. Whitespace-only names throw too.
                if (string.IsNullOrWhiteSpace(filePart))
                {
                    throw new ArgumentException(string.Format(Consts.cFmtErr_PathContainsEmptyFilename, argFullValue));
                }

                int invalidFileCharIndex = filePart.IndexOfAny(invaldFileNameChars);
                if (invalidFileCharIndex != -1)
                {
                    throw new ArgumentException(string.Format(Consts.cFmtErr_PathContainsIllegalCharacter, argFullValue, filePart[invalidFileCharIndex]));
                }
            }
        }

        private static void CheckFilePathRootPart(string argFullValue, string argRootPart)
        {
            // 1.   If there is no volume then nothing to check
            if (argRootPart.IndexOf(Path.VolumeSeparatorChar) == -1)
                return;

            // 2.   Volume separator should to be followed by the directory separator char, 
            if (argRootPart.EndsWith($"{Path.VolumeSeparatorChar}{Path.DirectorySeparatorChar}"))
                return;
            
            if (argRootPart.EndsWith($"{Path.VolumeSeparatorChar}{Path.AltDirectorySeparatorChar}"))
                return;
            
            throw new ArgumentException(string.Format(Consts.cFmtErr_PathContainsIncorrectRoot, argFullValue));
        }
        #endregion

    }
}
