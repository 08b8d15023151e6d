/*
 * Static helpers over BASS channels. Most read the current position of
 * BassEngine.Instance.ActiveStreamHandle, convert bytes to seconds and return one time component
 * as a pair {offset, block}. In that pair, block counts groups of 16 and offset is the place
 * within one. The seconds and sub-second helpers share PlayList.counter: GetFrameSeconds resets it
 * when its offset changes, and the GetFrameMiliseconds overloads map it to a pair and wrap it at
 * 32. Other members initialise the default output device, report length or position, seek, pause
 * and set volume.
 */
using radio42.Multimedia.Midi;
using Sample_BASS;
using System;
using System.IO.Pipes;
using System.Linq.Expressions;
using System.Windows;
using Un4seen.BassWasapi;

namespace WindowsFormsApplication1.cs
{
    public static class BassLike
    {
        public static bool initDeafultDevice;
        public static int HZ = 44100;
        public static int volume = 100;

        private static bool initBass(int hz)
        {
            // Device -1 is the default output; a successful init is remembered so later calls skip
            // BASS_Init, while a failure leaves the flag false and the next call tries again.
            if (!initDeafultDevice)
                initDeafultDevice = Un4seen.Bass.Bass.BASS_Init(-1, hz, Un4seen.Bass.BASSInit.BASS_DEVICE_DEFAULT, IntPtr.Zero);

            return initDeafultDevice;
        }



        public static int GetTimeOfStream(int stream)
        {
            var val = Un4seen.Bass.Bass.BASS_ChannelGetLength(stream);

            var x = Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(stream, val);
            // Truncates toward zero: a 183.7 s stream reports 183.
            return (int)x;
        }

        public static int GetChanelPosition(int stream)
        {
            var val = Un4seen.Bass.Bass.BASS_ChannelGetPosition(stream);

            int x = (int)Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(stream, val);
            return x;
        }


        public static int[] GetFrameHours()
        {
            int a = 0; int b = 0;
            var pos = Un4seen.Bass.Bass.BASS_ChannelGetPosition(BassEngine.Instance.ActiveStreamHandle);
            var time = Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(BassEngine.Instance.ActiveStreamHandle, pos);
            TimeSpan ts = TimeSpan.FromSeconds(time);

            // Splits the hour component into blocks of 16: 20 h gives {4, 1}, and under one hour
            // the pair stays {0, 0}.
            if (ts.Hours > 0)
            {
                if (ts.Hours >= 0 && ts.Hours < 16)
                {
                    a = ts.Hours;
                    b = 0;
                }
                else
                if (ts.Hours >= 16 && ts.Hours < 32)
                {
                    a = ts.Hours-16;
                    b = 1;
                }
                else
                if (ts.Hours >= 32 && ts.Hours < 48)
                {
                    a = ts.Hours-32;
                    b = 2;
                }
                else
                if (ts.Hours >= 48 && ts.Hours <= 60)
                {
                    a = ts.Hours-48;
                    b = 3;
                }
                else
                    b = 0;
            }

            int[] returnParameters = { a, b };
            return returnParameters;

        }

        public static int[] GetFrameMinutes()
        {
            int a = 0; int b = 0;
            var pos = Un4seen.Bass.Bass.BASS_ChannelGetPosition(BassEngine.Instance.ActiveStreamHandle);
            var time = Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(BassEngine.Instance.ActiveStreamHandle, pos);
            TimeSpan ts = TimeSpan.FromSeconds(time);

            // Same split for the minute component: 37 min gives {5, 2}, 5 min gives {5, 0}, and 0
            // min leaves {0, 0}.
            if (ts.Minutes > 0)
            {
                if (ts.Minutes >0  && ts.Minutes < 16)
                {
                    a = ts.Minutes;
                    b = 0;
                }
                else
                if (ts.Minutes >= 16 && ts.Minutes < 32)
                {
                    a = ts.Minutes-16;
                    b = 1;
                }
                else
                if (ts.Minutes >= 32 && ts.Minutes < 48)
                {
                    a = ts.Minutes - 32;
                    b=2;
                }
                else
                if (ts.Minutes >= 48 && ts.Minutes <= 60)
                {
                    a = ts.Minutes-48;
                    b = 3; 
                }
                else
                    b = 0;
            }

            int[] returnParameters = { a, b };
            return returnParameters;

        }

        public static int updateTimecode()
        {

            var pos = Un4seen.Bass.Bass.BASS_ChannelGetPosition(BassEngine.Instance.ActiveStreamHandle);
            var time = Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(BassEngine.Instance.ActiveStreamHandle, pos);
            TimeSpan ts = TimeSpan.FromSeconds(time);
            // Whole seconds of the full position, hours included: 125.9 s returns 125.
            var sec = (int)ts.TotalSeconds;
            return sec;
        }
        /// <summary>
        /// Offset returned by the previous GetFrameSeconds call; a change resets PlayList.counter.
        /// </summary>
        public static int secondlast = 0;
        public static int backLastDigit = 0;

        public static byte GetFrameSecondsByte()
        {
            var pos = Un4seen.Bass.Bass.BASS_ChannelGetPosition(BassEngine.Instance.ActiveStreamHandle);
            var time = Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(BassEngine.Instance.ActiveStreamHandle, pos);
            TimeSpan ts = TimeSpan.FromSeconds(time);            
                // Only the seconds component, 0 to 59, so it always fits a byte.
                return (byte)ts.Seconds;
        }

        public static int[] GetFrameSeconds()
        {
            int a = 0; int b = 0;
            var pos = Un4seen.Bass.Bass.BASS_ChannelGetPosition(BassEngine.Instance.ActiveStreamHandle);
            var time = Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(BassEngine.Instance.ActiveStreamHandle, pos);
            TimeSpan ts = TimeSpan.FromSeconds(time);

            // A seconds component of 50 gives {2, 3}; a zero seconds component leaves {0, 0}.
            if (ts.Seconds > 0)
            {

                if (ts.Milliseconds >= 0 && ts.Seconds < 16)
                {
                    a = ts.Seconds;
                    b = 0;
                }
                else
                if (ts.Seconds >= 16 && ts.Seconds < 32)
                {
                    a = ts.Seconds - 16;
                    b = 1;
                }
                else
                if (ts.Seconds >= 32 && ts.Seconds < 48)
                {
                    a = ts.Seconds - 32;
                    b = 2;
                }
                else
                if (ts.Seconds >= 48 && ts.Seconds <= 60)
                {
                    a = ts.Seconds-48;
                    b = 3;
                }
                else
                    b = 0;
            }
            // A new second changes the offset, for example 16 s to 17 s (offset 0 to 1), and so
            // restarts the sub-second count.
            if (secondlast != a)
            {
                PlayList.counter = 0;
            }
                secondlast = a;

            int[] returnParameters = { a, b };
            return returnParameters;

        }

        public static TimeSpan GetFrameMilisecondsByte()
        {
            var pos = Un4seen.Bass.Bass.BASS_ChannelGetPosition(BassEngine.Instance.ActiveStreamHandle);
            var time = Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(BassEngine.Instance.ActiveStreamHandle, pos);
            TimeSpan ts = TimeSpan.FromSeconds(time);
            return ts;
        }

        public static int[] GetFrameMiliseconds(int MS)
        {
            int a = 0; int b = 0;
            var pos = Un4seen.Bass.Bass.BASS_ChannelGetPosition(BassEngine.Instance.ActiveStreamHandle);
            var time = Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(BassEngine.Instance.ActiveStreamHandle, pos);


            TimeSpan ts = TimeSpan.FromMilliseconds(MS);
            int milivlast = ts.Milliseconds % 26;

            // The pair comes from PlayList.counter alone: 1 to 15 gives {counter, 0}, 19 gives {3,
            // 1}, and 0 or 32 and above give {0, 0}.
            if (PlayList.counter > 0)
            {
                if (PlayList.counter >= 0 && PlayList.counter < 16)
                {
                    a = PlayList.counter;
                    b = 0;
                }
                else
                if (PlayList.counter >= 16 && PlayList.counter < 32)
                {
                    a = PlayList.counter-16;
                    b = 1;
                }
                else
                    b = 0;
            }

            // Wrapping at 32 keeps the counter within the two blocks of 16 that the pair can
            // express.
            if (PlayList.counter >= 32)
                PlayList.counter = 0;

            int[] returnParameters = { a, b };
            return returnParameters;

        }

        public static int[] GetFrameMiliseconds()
        {
            int a = 0; int b = 0;
            var pos = Un4seen.Bass.Bass.BASS_ChannelGetPosition(BassEngine.Instance.ActiveStreamHandle);
            var time = Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(BassEngine.Instance.ActiveStreamHandle, pos);
            TimeSpan ts = TimeSpan.FromSeconds(time);
            int milivlast = ts.Milliseconds % 26;

            // Same mapping as the overload taking a time, again based only on PlayList.counter.
            if (PlayList.counter > 0)
            {
                if (PlayList.counter >= 0 && PlayList.counter < 16)
                {
                    a = PlayList.counter;
                    b = 0;
                }
                else
                if (PlayList.counter >= 16 && PlayList.counter < 32)
                {
                    a = PlayList.counter-16;
                    b = 1;
                }
                else
                    b = 0;
            }

            if (PlayList.counter >= 32)
                PlayList.counter = 0;

            int[] returnParameters = { a, b };
            return returnParameters;

        }

        public static string GetChanelPositionByte()
        {
            var val = Un4seen.Bass.Bass.BASS_ChannelGetLength(BassEngine.Instance.ActiveStreamHandle);
            var pos = Un4seen.Bass.Bass.BASS_ChannelGetPosition(BassEngine.Instance.ActiveStreamHandle);
            var len = Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(BassEngine.Instance.ActiveStreamHandle, val);
            var time = Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(BassEngine.Instance.ActiveStreamHandle, pos);
            TimeSpan ts = TimeSpan.FromSeconds(len);
            TimeSpan ts2 = TimeSpan.FromSeconds(time);
            // Formats the current position as minutes, seconds and milliseconds, dropping hours:
            // 65.25 s returns "01:05:250".
            String SecEnd = String.Format("{0}:{1}:{2}", ts2.Minutes.ToString().PadLeft(2, '0'), ts2.Seconds.ToString().PadLeft(2, '0'), ts2.Milliseconds.ToString().PadLeft(3, '0'));
            String SecStart = String.Format("{0}:{1}:{2}", ts.Minutes.ToString().PadLeft(2, '0'), ts.Seconds.ToString().PadLeft(2, '0'), ts.Milliseconds.ToString().PadLeft(3, '0'));
            return SecEnd;

        }
        public static void SetScrolPos(int stream, int pos)
        {
            // Passing pos as a double selects the BASS.NET overload that takes seconds, not bytes.
            Un4seen.Bass.Bass.BASS_ChannelSetPosition(stream, (double)pos);
        }

        public static void Pause()
        {
            // Pauses only a playing channel; stopped, stalled or already paused channels are left
            // as they are.
            if (Un4seen.Bass.Bass.BASS_ChannelIsActive(BassEngine.Instance.ActiveStreamHandle) == Un4seen.Bass.BASSActive.BASS_ACTIVE_PLAYING)
            {
                Un4seen.Bass.Bass.BASS_ChannelPause(BassEngine.Instance.ActiveStreamHandle);
            }
        }

        public static void SetVolume(int stream, int vol)
        {
            volume = vol;
            // vol is on a 0 to 100 scale and BASS takes 0 to 1, so 75 becomes 0.75; volume keeps
            // the value as given.
            Un4seen.Bass.Bass.BASS_ChannelSetAttribute(stream, Un4seen.Bass.BASSAttribute.BASS_ATTRIB_VOL, ((float)volume) / 100);
        }




    }



}
