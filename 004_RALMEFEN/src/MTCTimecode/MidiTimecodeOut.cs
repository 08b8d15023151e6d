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
        /// The lookup methods below set these fields and then return them.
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
            // This maps 0 to 999 onto the frame of 1000 / 24 ms that holds it, from 0 to 23, and
            // splits it as MTC sends a frame: Lowsec the low four bits, Hsec the high bit. For
            // example, 500 falls in frame 12 and gives Lowsec 12, Hsec 0.
            int frame = MS * 24 / 1000;
            Lowsec = frame % 16;
            Hsec = frame / 16;
            int[] im = new int[2] { Lowsec, Hsec };
            return im;
        }
        //
        // Converts millisecond to MTC Timecode for 25fps
        //
        private int[] GetMillisecondFPS25(int MS)
        {
            // The frames here are 40 ms long (1000 / 25), split as for 24 fps. For
            // example, 700 falls in frame 17 and gives Lowsec 1, Hsec 1.
            int frame = MS * 25 / 1000;
            Lowsec = frame % 16;
            Hsec = frame / 16;
            int[] im = new int[2] { Lowsec, Hsec };
            return im;
        }
        //
        // Converts millisecond to MTC Timecode for 29.97 and 30fps, which both number 30 frames
        //
        private int[] GetMillisecondFPS30(int MS)
        {
            int frame = MS * 30 / 1000;
            Lowsec = frame % 16;
            Hsec = frame / 16;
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
                // 25 fps and 29.97 or 30 fps have their own frames; the other rates use 24 fps.
                if (tc_FPS == TC_FPS.FPS_25)
                {
                    MS = GetMillisecondFPS25(tcFrame.Frames);
                }
                else if (tc_FPS == TC_FPS.FPS_29_97 || tc_FPS == TC_FPS.FPS_30)
                {
                    MS = GetMillisecondFPS30(tcFrame.Frames);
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

                // Sec1-Low Sec 4-bit LSB
                MidiShortMessage mtc1 = new MidiShortMessage(MIDIStatus.MTCQuarterFrame, 0x00, MS[1] + 16, 0);
                // Adding 16 * n puts piece number n in the upper bits. Each value must stay within
                // 0 to 15, or it spills into the piece number.

                // Sec2-Low Sec 4-bit MSB
                MidiShortMessage mtc2 = new MidiShortMessage(MIDIStatus.MTCQuarterFrame, 0x00, GetSeconds[0] + 32, 0);

                // Sec2-High Sec 4-bit LSB 
                MidiShortMessage mtc3 = new MidiShortMessage(MIDIStatus.MTCQuarterFrame, 0x00, GetSeconds[1] + 48, 0);

                // Min1-Low MSB 4bit
                MidiShortMessage mtc4 = new MidiShortMessage(MIDIStatus.MTCQuarterFrame, 0x00, GetMinutes[0] + 64, 0);

                // Min1-High LSB 4bit
                MidiShortMessage mtc5 = new MidiShortMessage(MIDIStatus.MTCQuarterFrame, 0x00, GetMinutes[1] + 80, 0);

                // Hr1-Low 4bit MSB
                MidiShortMessage mtc6 = new MidiShortMessage(MIDIStatus.MTCQuarterFrame, 0x00, GetHours[0] + 96, 0);

                // Hr-High 4bit LSB
                MidiShortMessage mtc7 = new MidiShortMessage(MIDIStatus.MTCQuarterFrame, 0x00, GetHours[1] + 112, 0);

                // Each tick is one quarter frame and sends one piece, in ascending order from 0 to
                // 7; MTC receivers rebuild the time from the pieces in that sequence.
                MidiShortMessage[] pieces = { mtc0, mtc1, mtc2, mtc3, mtc4, mtc5, mtc6, mtc7 };
                BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, pieces[(int)frameData]);
                frameData = (MTCQuarterFrameData)(((int)frameData + 1) % 8);
                #endregion
            }
        }
    }
}
