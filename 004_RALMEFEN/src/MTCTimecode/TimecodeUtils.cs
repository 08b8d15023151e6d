/*
 * Converts between frame-rate enums, frame-rate names, numeric rates and time strings for timecode
 * work. A fixed three-entry table maps display names to rates, so only 24, 25 and 30 fps
 * round-trip through the string methods. The numeric helpers switch on the enum, and FPSEnum2Time
 * builds on FPSEnum2FrameRate. The time methods turn seconds into HH:MM:SS:FF timecode or an
 * "00h00m00s" style text, and parse that text back into seconds, with a leading minus sign for
 * negative values. All methods are static and keep no state apart from the name table, which no
 * method changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MTCTimecode
{
    public class TimecodeUtils
    {
        /// <summary>
        /// Each value equals its nominal MTC frame count, so casting to int gives 24, 25 or 30, and
        /// MTC_UNKNOWN_FPS gives 0.
        /// </summary>
        public enum MTCFrameRate
        {
            MTC_24FPS = 24,
            MTC_25FPS = 25,
            MTC_30FPS = 30,
            MTC_UNKNOWN_FPS = 0
        };
        /// <summary>
        /// The numeric values are ordinals from 0 to 5, not frame counts, so code that picks a rate
        /// from a list index maps the index explicitly rather than casting it.
        /// </summary>
        public enum TC_FPS
        {
            FPS_23_98 = 0,
            FPS_24 = 1,
            FPS_25 = 2,
            FPS_29_97 = 3,
            FPS_30 = 4,
            FPS_INVALID = 5,
        }
       /// <summary>
       /// Only these three rates have display names; FPS_23_98, FPS_29_97 and FPS_INVALID have no
       /// entry.
       /// </summary>
       private static Dictionary<string, TC_FPS> name2tc = new Dictionary<string, TC_FPS>
                                                            {
                                                                { "24 FPS", TC_FPS.FPS_24 },
                                                                { "25 FPS", TC_FPS.FPS_25 },
                                                                { "30 FPS", TC_FPS.FPS_30 },
                                                            };

        /// <summary>
        /// ToList builds a new list on each call, so callers can change it without touching the
        /// table.
        /// </summary>
        public static List<string> FPSListString()
        {
            return name2tc.Keys.ToList();
        }
        //
        // Return FPS from Dictionary as string
        //
        public static string FPSEnumToString(TC_FPS fps)
        {
            // The table is keyed by name, so finding the name for a rate is a linear search by
            // value; rates without an entry fall through to null.
            foreach (string s in name2tc.Keys)
            {
                if (name2tc[s] == fps)
                {
                    return s;
                }
            }
            return null;
        }
        //
        // Return FPS from Dictionary as TC
        //
        public static TC_FPS FPSStringToEnum(string name)
        {
            // Lookup is exact and case-sensitive under the default string comparer, so "25 fps"
            // yields FPS_INVALID.
            if (name2tc.ContainsKey(name))
            {
                return name2tc[name];
            }
            else
            {
                return TC_FPS.FPS_INVALID;
            }
        }
        //
        // Convert FPS to float
        //
        public static double FPSEnum2FrameRate(TC_FPS fps)
        {
            switch (fps)
            {
                case TC_FPS.FPS_23_98:
                    // The 1.001 rates are the nominal rate divided by 1.001.
                    return (24.0 / 1.001); //23.976023976023978;
                case TC_FPS.FPS_24:
                    return 24.0;
                case TC_FPS.FPS_25:
                    return 25.0;
                case TC_FPS.FPS_29_97:
                    return (30.0 / 1.001); //29.970029970029969;
                case TC_FPS.FPS_30:
                    return 30.0;
                default:
                    // Unknown values give 1.0, so FPSEnum2Time returns a frame length of one
                    // second for them.
                    return 1.0;
            }
        }
        //
        // Convert FPS to int
        //
        public static int FPSEnumToInt(TC_FPS fps)
        {
            // Gives the whole frame count per second, rounding 23.98 up to 24 and 29.97 up to 30;
            // unknown values give 1.
            switch (fps)
            {
                case TC_FPS.FPS_23_98:
                    return 24;
                case TC_FPS.FPS_24:
                    return 24;
                case TC_FPS.FPS_25:
                    return 25;
                case TC_FPS.FPS_29_97:
                    return 30;
                case TC_FPS.FPS_30:
                    return 30;
                default:
                    return 1;
            }
        }
        //
        // Inverse of frame rate.
        //
        public static double FPSEnum2Time(TC_FPS fps)
        {
            // Frame length in seconds: FPS_25 gives 1 / 25 = 0.04, and FPS_29_97 gives 1.001 / 30,
            // about 0.0334.
            return 1.0 / FPSEnum2FrameRate(fps);
        }
        //
        // Convert TC FPS to MTC format.
        //
        public static MTCFrameRate EnumToMTCFrameRate(TC_FPS fps)
        {
            // MTC is given only nominal rates here, so the 1.001 variants share the codes of 24
            // and 30 fps.
            switch (fps)
            {
                case TC_FPS.FPS_23_98:
                    return MTCFrameRate.MTC_24FPS;
                case TC_FPS.FPS_24:
                    return MTCFrameRate.MTC_24FPS;
                case TC_FPS.FPS_25:
                    return MTCFrameRate.MTC_25FPS;
                case TC_FPS.FPS_29_97:
                    return MTCFrameRate.MTC_30FPS;
                case TC_FPS.FPS_30:
                    return MTCFrameRate.MTC_30FPS;
                default:
                    return MTCFrameRate.MTC_UNKNOWN_FPS;
            }
        }
        //
        // Output total time.
        //
        public static string TotalTimeToTCTimeString(double totalSeconds, TC_FPS fpsAssumed)
        {
            double fps = FPSEnum2FrameRate(fpsAssumed);
            // Hours come from TimeSpan.Hours, the hours within a day, so whole days are dropped
            // from the text.
            TimeSpan totalTimeSpan = TimeSpan.FromSeconds(totalSeconds);
            // milliseconds are actually in the wrong format, and will need to be
            // scaled into frame format.
            double rem = totalSeconds - (int)totalSeconds;
            // The fractional second times the rate gives the frame within the second: for 3725.5 s
            // at FPS_25, 0.5 * 25 = 12.5 truncates to 12, and the result is 01:02:05:12.
            double millisecondsScaled = rem * fps;
            int frames = (int)millisecondsScaled;
            // cap the frames to the number of fps - 1
            if (frames > fps)
            {
                frames = (int)fps - 1;
            }
            return String.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}",
                totalTimeSpan.Hours, totalTimeSpan.Minutes, totalTimeSpan.Seconds, frames);
        }
        //
        // Output time with hours, minutes and seconds.
        //  Example: 00h10m05.0001s. 
        // 
        // This function also handles negative time.
        //
        public static string TotalTimeToPrettyTime(double totalSeconds)
        {
            bool neg;
            // check if negative
            if ((neg = totalSeconds < 0) == true)
            {
                // Formatting works on the magnitude, and the sign comes back as a leading '-' at
                // the end, so -65 prints as -00h01m05s.
                totalSeconds *= -1;
            }
            // output
            TimeSpan totalTimeSpan = TimeSpan.FromSeconds(totalSeconds);
            double remainder = totalSeconds - (int)totalSeconds;
            string returnString;
            // Fractions at or below 0.0001 s print as whole seconds; 3725.5 prints as
            // 01h02m05.5000s and 3725 as 01h02m05s.
            if (remainder > 0.0001)
            {
                double wholePlusPartialSeconds = totalTimeSpan.Seconds + remainder;
                returnString = String.Format("{0:D2}h{1:D2}m{2:00.0000}s",
                    totalTimeSpan.Hours, totalTimeSpan.Minutes, wholePlusPartialSeconds);
            }
            else
            {
                returnString = String.Format("{0:D2}h{1:D2}m{2:D2}s",
                   totalTimeSpan.Hours, totalTimeSpan.Minutes, totalTimeSpan.Seconds);
            }
            if (neg)
            {
                returnString = "-" + returnString;
            }
            return returnString;
        }
        //
        // Parse pretty time back into total seconds
        //
        public static double PrettyTimeToTotalTime(string prettyTime)
        {
            // Each group is optional but must appear in the order hours, minutes, seconds with its
            // h, m or s suffix; seconds may carry a fraction, and hours may run up to 29, so they
            // are range-checked below.
            string timeRegex = @"^(?<hours>[0-2]?[0-9]h)?(?<minutes>[0-5]?[0-9]m)?(?<pretty_seconds>[0-5]?[0-9]\.?[0-9]*s)?$";
            double seconds;

            if (string.IsNullOrEmpty(prettyTime))
            {
                // Null and empty input throw, while a lone '-' reaches the regex as an empty
                // string, which matches with no groups and yields zero.
                throw new ArgumentNullException("prettyTime");
            }
            // this is a special condition if the input has '-'.  Remove and note for the calculation.
            bool neg;
            if ((neg = prettyTime.StartsWith("-")) == true)
            {
                prettyTime = prettyTime.Substring(1);
            }
            try
            {
                // Define the regular expression for the time format.
                System.Text.RegularExpressions.Regex rx =
                new System.Text.RegularExpressions.Regex(timeRegex);
                System.Text.RegularExpressions.Match match = rx.Match(prettyTime);

                // An ArgumentException thrown here is caught by the catch below, so text that does
                // not match comes back as NaN rather than as an exception.
                if (!match.Success)
                {
                    // hours, minutes, seconds all failed.  bad input
                    throw new ArgumentException("Input text was not in valid timecode format.", "prettyTime");
                }

                // note that each of the component fields are either missing from the expression, or
                // properly within range.  The regex set that validation.  No need to verify the
                // ranges of the fields.  The other negated options have been invalidated.

                // start with seconds, which is a double.
                seconds = 0;
                if (match.Groups["pretty_seconds"].Success)
                {
                    // The seconds text is parsed with the invariant culture, so '.' is the decimal
                    // separator whatever the machine settings are.
                    double dbseconds = Double.Parse(match.Groups["pretty_seconds"].Value.Replace("s", ""), CultureInfo.InvariantCulture);
                    if (dbseconds >= 60)
                    {
                        return Double.NaN;
                    }
                    // The components add up in seconds: "01h02m03.5s" gives 3.5 + 120 + 3600 =
                    // 3723.5.
                    seconds += dbseconds;
                }
                // minutes
                if (match.Groups["minutes"].Success)
                {
                    int mins = Int32.Parse(match.Groups["minutes"].Value.Replace("m", ""));
                    if (mins >= 60)
                    {
                        return Double.NaN;
                    }
                    seconds += mins * 60;
                }
                // hours
                if (match.Groups["hours"].Success)
                {
                    int hours = Int32.Parse(match.Groups["hours"].Value.Replace("h", ""));
                    // A range failure returns NaN at once; "25h" matches the regex but gives NaN
                    // here.
                    if (hours >= 24)
                    {
                        return Double.NaN;
                    }
                    seconds += hours * 3600;
                }
            }
            catch
            {
                // Apart from null or empty input, bad text is signalled by a NaN result, not by an
                // exception.
                return Double.NaN;
            }
            // final check for negation
            if (neg)
            {
                // The sign applies to the whole sum, so "-01h02m03.5s" gives -3723.5.
                seconds *= -1;
            }
            return seconds;
        }
    }
}
