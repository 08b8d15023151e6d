using RALMEFEN;
using Sample_BASS;
using System;
using System.Linq;
using System.Timers;
using radio42.Multimedia.Midi;
using static MTCTimecode.TimecodeUtils;
using static Un4seen.Bass.Bass;
using WindowsFormsApplication1.cs;

namespace MTCTimecode
{
    /// <summary>
    /// Class to handle output of Midi TimeCode messages.
    /// To play MTC, an application should asynchronously read
    /// the timecode from the timecode source, convert it to 
    /// appropriate MTC messages and format, and queue they to
    /// the MIDI out buffer with appropriate timing.
    /// </summary>  
    public class MidiTimecodeOut
    {
        // Quarter frame messages form a sequence and thus
        // need to keep track of their ordering.  This enum
        // defines the parts of the sequence.  See the 
        // MTC specification for more details.
        public enum MTCQuarterFrameData
        {
            /// <summary>
            /// The numeric values 0 to 7 are the quarter-frame piece numbers. Each piece's data
            /// byte carries this number in bits 4 to 6, above a 4-bit value.
            /// </summary>
            FramesLow = 0,
            FramesH,
            SecondLow,
            SecondHigh,
            MinuteLow,
            MinuteHigh,
            HourLow,
            HourHigh
        };

        // selected frame rate
        public static TimecodeUtils.TC_FPS tc_FPS;

        // saves the last information about which quarter frame 
        // was sent out, so we can keep an accurate count.
        private MTCQuarterFrameData frameData;

        // Used to parse incoming timecode
        private TimecodeFrame tcFrame = null;

        // used to save off values in bit shifting operations
        private int frameValue = 0;

        /// <summary>
        /// The lookup methods below set these fields and then return them. A value that matches
        /// none of their ranges returns whatever pair the previous call left here.
        /// </summary>
        private int Lowsec = 0;
        private int Hsec = 0;

        private int x = 1;

        // all of these timings need to be calculated based on the 
        // FPS. This means they can not be 'const'
        private double fullFrameTimeMs = 66.0; // 2 frames % fps per full frame message

        private int waitQuarter_MS = 3;
        private long fullFrame_TotalTicks = 3;
        private object tcSyncLock = new object();
        private double eigthFullFrameMs = 8.0;
        private System.Timers.Timer TEvents;

        /// <summary>
        /// Starts sending the timecode at the rate of the list index fpsIndex, to the MIDI port
        /// that BassMidiPlayer has open at each tick.
        /// </summary>
        public MidiTimecodeOut(MidiOutputDevice outDevice, int fpsIndex)
        {
            SetEnabled(fpsIndex);
        }

        public void OnValueChanged(int fpsIndex)
        {
            SetEnabled(fpsIndex);
        }
        //
        // Called once to set frame per second value
        //
        public static void SetFPS(int a)
        {
            try
            {
                if (a == 0)
                {
                    tc_FPS = TC_FPS.FPS_24;
                }
                else if (a == 1)
                {
                    tc_FPS = TC_FPS.FPS_25;
                }
                else if (a == 2)
                {
                    tc_FPS = TC_FPS.FPS_29_97;
                }
                else if (a == 3)
                {
                    tc_FPS = TC_FPS.FPS_30;
                }
                else { }
            }
            catch
            { }
        }
        /// <summary>
        /// The argument is a list index from 0 to 3, not a TC_FPS value: 0 selects FPS_24 even
        /// though FPS_24 is 1. Any other index falls back to FPS_25. tc_FPS is static, so this
        /// changes the rate for every instance.
        /// </summary>
        public void SetEnabled(int a)
        {
            lock (tcSyncLock)
            {
                tc_FPS = TC_FPS.FPS_25;
                try
                {
                    if (a == 0)
                    {
                        tc_FPS = TC_FPS.FPS_24;
                    }
                    else if (a == 1)
                    {
                        tc_FPS = TC_FPS.FPS_25;
                    }
                    else if (a == 2)
                    {
                        tc_FPS = TC_FPS.FPS_29_97;
                    }
                    else if (a == 3)
                    {
                        tc_FPS = TC_FPS.FPS_30;
                    }
                    else { }
                }
                catch
                { }
                // This resets the running timecode to frame zero at the new rate.
                tcFrame = TimecodeFrame.FromFrames(0, tc_FPS, false);

                // One quarter of a frame in whole ms. At 25 fps this is 1/25 s = 40 ms, divided by
                // 4 = 10 ms.
                waitQuarter_MS = (int)((TimecodeUtils.FPSEnum2Time(tc_FPS) * 1000) / 4.0);
                // Two frames in 100 ns ticks. The cast truncates the frame length to whole ms
                // before scaling, so 29.97 fps (33.37 ms) gives 33 * 20000 = 660000 ticks.
                fullFrame_TotalTicks = (long)(TimecodeUtils.FPSEnum2Time(tc_FPS) * 1000) * 1000L * 10L * 2L;

                // A full MTC time takes eight quarter-frame messages spread over two frames. At 25
                // fps that is 80 ms in total and 10 ms per message.
                fullFrameTimeMs = TimecodeUtils.FPSEnum2Time(tc_FPS) * 1000 * 2;
                eigthFullFrameMs = fullFrameTimeMs / 8.0;


                // The interval is one eighth of two frames, so each tick covers one quarter-frame
                // slot.
                TEvents?.Stop();
                TEvents = new System.Timers.Timer((float)eigthFullFrameMs);
                TEvents.Elapsed += TEvents_Elapsed;
                TEvents.Start();
            }
        }
        //
        // Converts millisecond to MTC Timecode for 24fps
        //
        private int[] GetMillisecondFPS24(int MS)
        {            
            // This maps 0 to 999 onto two digits, Lowsec 0 to 9 and Hsec 0 to 2, in bands about 41
            // ms wide (1000 / 24). For example, 500 falls in 497 to 536 and gives Lowsec 3, Hsec
            // 1. Band edges such as 41, 42 or 83 match no branch, and neither do negatives or
            // values of 1000 and above.
            if (MS == 0)
            {
                Lowsec = 0;
                Hsec = 0;            
            }
            else if (MS > 0 && MS < 41)
            {
                Lowsec = 1;
                Hsec = 0;
            }
            else if (MS > 42 && MS < 83)
            {
                Lowsec = 2;
                Hsec = 0;
            }
            else if (MS>84 && MS<125)
            {
                Lowsec = 3;
                Hsec = 0;
            }
            else if (MS > 126 && MS < 167)
            {
                Lowsec = 4;
                Hsec = 0;
            }
            else if (MS > 168 && MS < 208)
            {
                Lowsec = 5;
                Hsec = 0;
            }
            else if (MS > 209 && MS < 249)
            {
                Lowsec = 6;
                Hsec = 0;
            }
            else if (MS > 250 && MS < 290)
            {
                Lowsec = 7;
                Hsec = 0;
            }
            else if (MS > 291 && MS < 331)
            {
                Lowsec = 8;
                Hsec = 0;
            }
            else if (MS > 332 && MS < 372)
            {
                Lowsec = 9;
                Hsec = 0;
            }
            else if (MS > 373 && MS < 413)
            {
                Lowsec = 0;
                Hsec = 1;
            }
            else if (MS > 414 && MS < 454)
            {
                Lowsec = 1;
                Hsec = 1;
            }
            else if (MS > 455 && MS < 495)
            {
                Lowsec = 2;
                Hsec = 1;
            }
            else if (MS > 496 && MS < 537)
            {
                Lowsec = 3;
                Hsec = 1;
            }
            else if (MS > 538 && MS < 579)
            {
                Lowsec = 4;
                Hsec = 1;
            }
            else if (MS > 580 && MS < 621)
            {
                Lowsec = 5;
                Hsec = 1;
            }
            else if (MS > 622 && MS < 663)
            {
                Lowsec = 6;
                Hsec = 1;
            }
            else if (MS > 664 && MS < 705)
            {
                Lowsec = 7;
                Hsec = 1;
            }
            else if (MS > 706 && MS < 747)
            {
                Lowsec = 8;
                Hsec = 1;
            }
            else if (MS > 748 && MS < 789)
            {
                Lowsec = 9;
                Hsec = 1;
            }
            else if (MS > 790 && MS < 831)
            {
                Lowsec = 0;
                Hsec = 2;
            }
            else if (MS > 832 && MS < 873)
            {
                Lowsec = 1;
                Hsec = 2;
            }
            else if (MS > 874 && MS < 915)
            {
                Lowsec = 2;
                Hsec = 2;
            }
            else if (MS > 916 && MS < 957)
            {
                Lowsec = 3;
                Hsec = 2;
            }
            else if (MS > 958 && MS < 1000)
            {
                Lowsec = 4;
                Hsec = 2;
            }
            int[] im = new int[2] { Lowsec, Hsec };
            return im;
        }
        //
        // Converts millisecond to MTC Timecode for 25fps
        //
        private int[] GetMillisecondFPS25(int MS)
        {
            // The bands here are 40 ms wide (1000 / 25), with the same digit layout as the 24 fps
            // table. For example, 500 falls in 481 to 519 and gives Lowsec 3, Hsec 1. Exact
            // multiples of 40 and values of 1000 and above match no branch.
            if (MS == 0)
            {
                Lowsec = 0;
                Hsec = 0;
            }
            else if (MS > 0 && MS < 40)
            {
                Lowsec = 1;
                Hsec = 0;
            }
            else if (MS > 40 && MS < 80)
            {
                Lowsec = 2;
                Hsec = 0;
            }
            else if (MS > 80 && MS < 120)
            {
                Lowsec = 3;
                Hsec = 0;
            }
            else if (MS > 120 && MS < 160)
            {
                Lowsec = 4;
                Hsec = 0;
            }
            else if (MS > 160 && MS < 200)
            {
                Lowsec = 5;
                Hsec = 0;
            }
            else if (MS > 200 && MS < 240)
            {
                Lowsec = 6;
                Hsec = 0;
            }
            else if (MS > 240 && MS < 280)
            {
                Lowsec = 7;
                Hsec = 0;
            }
            else if (MS > 280 && MS < 320)
            {
                Lowsec = 8;
                Hsec = 0;
            }
            else if (MS > 320 && MS < 360)
            {
                Lowsec = 9;
                Hsec = 0;
            }
            else if (MS > 360 && MS < 400)
            {
                Lowsec = 0;
                Hsec = 1;
            }
            else if (MS > 400 && MS < 440)
            {
                Lowsec = 1;
                Hsec = 1;
            }
            else if (MS > 440 && MS < 480)
            {
                Lowsec = 2;
                Hsec = 1;
            }
            else if (MS > 480 && MS < 520)
            {
                Lowsec = 3;
                Hsec = 1;
            }
            else if (MS > 520 && MS < 560)
            {
                Lowsec = 4;
                Hsec = 1;
            }
            else if (MS > 560 && MS < 600)
            {
                Lowsec = 5;
                Hsec = 1;
            }
            else if (MS > 600 && MS < 640)
            {
                Lowsec = 6;
                Hsec = 1;
            }
            else if (MS > 640 && MS < 680)
            {
                Lowsec = 7;
                Hsec = 1;
            }
            else if (MS > 680 && MS < 720)
            {
                Lowsec = 8;
                Hsec = 1;
            }
            else if (MS > 720 && MS < 760)
            {
                Lowsec = 9;
                Hsec = 1;
            }
            else if (MS > 760 && MS < 800)
            {
                Lowsec = 0;
                Hsec = 2;
            }
            else if (MS > 800 && MS < 840)
            {
                Lowsec = 1;
                Hsec = 2;
            }
            else if (MS > 840 && MS < 880)
            {
                Lowsec = 2;
                Hsec = 2;
            }
            else if (MS > 880 && MS < 920)
            {
                Lowsec = 3;
                Hsec = 2;
            }
            else if (MS > 920 && MS < 960)
            {
                Lowsec = 4;
                Hsec = 2;
            }
            else if (MS > 960 && MS < 1000)
            {
                Lowsec = 5;
                Hsec = 2;
            }
            int[] im = new int[2] { Lowsec, Hsec };
            return im;
        }
        /// <summary>
        /// Nothing is sent unless audio is playing and MTC output is enabled. The position is read
        /// from the active BASS stream, in bytes, and converted to seconds.
        /// </summary>
        private void TEvents_Elapsed(object sender, EventArgs e)
        {
            if (BassEngine.Instance.IsPlaying && Constants.MTCEnable == true)
            {
                long pos = BASS_ChannelGetPosition(BassEngine.Instance.ActiveStreamHandle);
                double position = BASS_ChannelBytes2Seconds(BassEngine.Instance.ActiveStreamHandle, pos);
                TimeSpan totalPos = TimeSpan.FromSeconds(position);
                tcFrame = TimecodeFrame.FromHMSF(totalPos.Hours, totalPos.Minutes, totalPos.Seconds, totalPos.Milliseconds, tc_FPS, false);
                // Get the millisecond but way Works Front and back depending on fps
                int[] MS;
                // Only 25 fps uses the 25 fps table. Every other rate, including 29.97 and 30,
                // goes through the 24 fps table.
                if (tc_FPS == TC_FPS.FPS_25)
                {
                    MS = GetMillisecondFPS25(tcFrame.Frames);
                }
                else
                {
                    MS = GetMillisecondFPS24(tcFrame.Frames);
                }
                                   
                // output the corresponding MTC messages from each value
                // GetSeconds from BassLike GetFrameSeconds
                int[] GetSeconds = BassLike.GetFrameSeconds();

                // GetMinutes from BassLike GetFrameMinutes
                int[] GetMinutes = BassLike.GetFrameMinutes();

                // GetHours from BassLike GetFrameHours
                int[] GetHours = BassLike.GetFrameHours();
                #region MTC Out
                //Sec1-High Sec 4-bit MSB
                MidiShortMessage mtc0 = new MidiShortMessage(MIDIStatus.MTCQuarterFrame, 0x00, MS[0], 0);
                // All eight pieces go out in one call, in ascending order from 0 to 7. MTC
                // receivers rebuild the time from the pieces in that sequence.
                BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, mtc0);

                // Sec1-Low Sec 4-bit LSB
                MidiShortMessage mtc1 = new MidiShortMessage(MIDIStatus.MTCQuarterFrame, 0x00, MS[1] + 16, 0);
                // Adding 16 * n puts piece number n in the upper bits. Each value must stay within
                // 0 to 15, or it spills into the piece number.
                BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, mtc1);

                // Sec2-Low Sec 4-bit MSB
                MidiShortMessage mtc2 = new MidiShortMessage(MIDIStatus.MTCQuarterFrame, 0x00, GetSeconds[0] + 32, 0);
                BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, mtc2);

                // Sec2-High Sec 4-bit LSB 
                MidiShortMessage mtc3 = new MidiShortMessage(MIDIStatus.MTCQuarterFrame, 0x00, GetSeconds[1] + 48, 0);
                BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, mtc3);

                // Min1-Low MSB 4bit
                MidiShortMessage mtc4 = new MidiShortMessage(MIDIStatus.MTCQuarterFrame, 0x00, GetMinutes[0] + 64, 0);
                BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, mtc4);

                // Min1-High LSB 4bit
                MidiShortMessage mtc5 = new MidiShortMessage(MIDIStatus.MTCQuarterFrame, 0x00, GetMinutes[1] + 80, 0);
                BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, mtc5);

                // Hr1-Low 4bit MSB
                MidiShortMessage mtc6 = new MidiShortMessage(MIDIStatus.MTCQuarterFrame, 0x00, GetHours[0] + 96, 0);
                BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, mtc6);

                // Hr-High 4bit LSB
                MidiShortMessage mtc7 = new MidiShortMessage(MIDIStatus.MTCQuarterFrame, 0x00, GetHours[1] + 112, 0);
                BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, mtc7);
                #endregion
            }
        }
    }
}
