using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ArtNetTimecode
{
    /// <summary>
    /// The Art-Net timecode types, in the order of the rates the settings list: 24, 25, 29.97 and
    /// 30 fps.
    /// </summary>
    public enum Types
    {
        Film = 0,
        EBU = 1,
        DF = 2,
        SMPTE = 3
    }

    public class ArtNetTimecode
    {
        public const int Port = 6454;

        /// <summary>
        /// Runs until the thread is aborted: while ArtNet_Enable is on and the engine plays, sends an
        /// ArtTimeCode packet of its position every frame, at Settings.ArtNet_FPS, to
        /// Settings.ArtNetAddress.
        /// </summary>
        public static void StartTimeCodeArtnet()
        {
            Types type = (Types)RALMEFEN.Properties.Settings.Default.ArtNet_FPS;
            IPEndPoint target = new IPEndPoint(IPAddress.Parse(RALMEFEN.Properties.Settings.Default.ArtNetAddress), Port);
            using (UdpClient client = new UdpClient())
            {
                client.EnableBroadcast = true;
                while (true)
                {
                    if (RALMEFEN.Properties.Settings.Default.ArtNet_Enable && Sample_BASS.BassEngine.Instance.IsPlaying)
                    {
                        byte[] packet = TimeCodePacket(TimeSpan.FromSeconds(Sample_BASS.BassEngine.Instance.ChannelPosition), type);
                        client.Send(packet, packet.Length, target);
                    }
                    Thread.Sleep((int)(1000 / FrameRate(type)));
                }
            }
        }

        public static double FrameRate(Types type)
        {
            return type == Types.Film ? 24 : type == Types.EBU ? 25 : type == Types.DF ? 29.97 : 30;
        }

        /// <summary>
        /// ArtTimeCode: "Art-Net", OpCode 0x9700 (low byte first), protocol version 14, two spare
        /// bytes, then frames, seconds, minutes, hours and type.
        /// </summary>
        public static byte[] TimeCodePacket(TimeSpan position, Types type)
        {
            byte[] packet = new byte[19];
            Encoding.ASCII.GetBytes("Art-Net").CopyTo(packet, 0);
            packet[9] = 0x97;
            packet[11] = 14;
            packet[14] = (byte)(position.Milliseconds * FrameRate(type) / 1000);
            packet[15] = (byte)position.Seconds;
            packet[16] = (byte)position.Minutes;
            packet[17] = (byte)position.Hours;
            packet[18] = (byte)type;
            return packet;
        }
    }
}
