namespace MTCTimecode
{
    /// <summary>
    /// A timecode as hours, minutes, seconds and frames at a frame rate. FromHMSF keeps the parts as
    /// given; FromFrames splits a running frame count.
    /// </summary>
    public class TimecodeFrame
    {
        public int Hours { get; private set; }
        public int Minutes { get; private set; }
        public int Seconds { get; private set; }
        public int Frames { get; private set; }
        public TimecodeUtils.TC_FPS FPS { get; private set; }
        public bool DropFrame { get; private set; }

        public static TimecodeFrame FromHMSF(int hours, int minutes, int seconds, int frames, TimecodeUtils.TC_FPS fps, bool dropFrame)
        {
            return new TimecodeFrame { Hours = hours, Minutes = minutes, Seconds = seconds, Frames = frames, FPS = fps, DropFrame = dropFrame };
        }

        public static TimecodeFrame FromFrames(int frames, TimecodeUtils.TC_FPS fps, bool dropFrame)
        {
            int perSecond = TimecodeUtils.FPSEnumToInt(fps);
            int seconds = frames / perSecond;
            return FromHMSF(seconds / 3600, seconds / 60 % 60, seconds % 60, frames % perSecond, fps, dropFrame);
        }
    }
}
