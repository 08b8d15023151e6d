// Stand-in for the Bespoke OSC library: encodes OSC 1.0 messages (int, float, string arguments) and bundles, and sends them over UDP.
namespace Bespoke.Osc
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using Bespoke.Common;
    using Bespoke.Common.Osc;

    /// <summary>
    /// The connection a packet belongs to; the player passes none, and packets go out by UDP.
    /// </summary>
    public class OscClient
    {
    }

    public abstract class OscPacket
    {
        protected OscPacket(IPEndPoint sourceEndPoint, string address, OscClient client)
        {
            SourceEndPoint = sourceEndPoint;
            Address = address;
            Client = client;
        }

        public IPEndPoint SourceEndPoint { get; }

        public string Address { get; }

        public OscClient Client { get; }

        public abstract byte[] ToByteArray();

        /// <summary>
        /// Sends the encoded packet as one UDP datagram; broadcast addresses are allowed.
        /// </summary>
        public void Send(IPEndPoint destination)
        {
            byte[] data = ToByteArray();
            using (UdpClient udp = new UdpClient(destination.AddressFamily))
            {
                udp.EnableBroadcast = true;
                udp.Send(data, data.Length, destination);
            }
        }
    }

    public class OscMessage : OscPacket
    {
        private readonly List<object> arguments = new List<object>();

        public OscMessage(IPEndPoint sourceEndPoint, string address)
            : this(sourceEndPoint, address, null)
        {
        }

        public OscMessage(IPEndPoint sourceEndPoint, string address, OscClient client)
            : base(sourceEndPoint, address, client)
        {
        }

        public void Append(int value) => arguments.Add(value);

        public void Append(float value) => arguments.Add(value);

        public void Append(string value) => arguments.Add(value ?? string.Empty);

        /// <summary>
        /// Address, type tag string (",", then i/f/s per argument), then the arguments: big-endian 32-bit numbers and padded strings.
        /// </summary>
        public override byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream();
            OscEncoding.WriteString(stream, Address);
            string typeTags = ",";
            foreach (object argument in arguments)
                typeTags += argument is int ? "i" : argument is float ? "f" : "s";
            OscEncoding.WriteString(stream, typeTags);
            foreach (object argument in arguments)
            {
                if (argument is int i)
                    Utility.WriteBigEndian(stream, BitConverter.GetBytes(i));
                else if (argument is float f)
                    Utility.WriteBigEndian(stream, BitConverter.GetBytes(f));
                else
                    OscEncoding.WriteString(stream, (string)argument);
            }
            return stream.ToArray();
        }
    }

    public class OscBundle : OscPacket
    {
        /// <summary>
        /// OSC time tag 1: "immediately".
        /// </summary>
        private const long Immediately = 1;

        private readonly List<OscPacket> packets = new List<OscPacket>();

        public OscBundle(IPEndPoint sourceEndPoint)
            : this(sourceEndPoint, null)
        {
        }

        public OscBundle(IPEndPoint sourceEndPoint, OscClient client)
            : base(sourceEndPoint, "#bundle", client)
        {
        }

        public void Append(OscPacket packet) => packets.Add(packet);

        /// <summary>
        /// "#bundle", a big-endian 64-bit time tag, then each element as its big-endian 32-bit size and its bytes.
        /// </summary>
        public override byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream();
            OscEncoding.WriteString(stream, Address);
            Utility.WriteBigEndian(stream, BitConverter.GetBytes(Immediately));
            foreach (OscPacket packet in packets)
            {
                byte[] element = packet.ToByteArray();
                Utility.WriteBigEndian(stream, BitConverter.GetBytes(element.Length));
                stream.Write(element, 0, element.Length);
            }
            return stream.ToArray();
        }
    }
}

namespace Bespoke.Common
{
    using System;
    using System.IO;

    internal static class Utility
    {
        /// <summary>
        /// Writes the bytes of a BitConverter value in network (big-endian) order.
        /// </summary>
        public static void WriteBigEndian(Stream stream, byte[] bytes)
        {
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}

namespace Bespoke.Common.Osc
{
    using System.IO;
    using System.Text;

    internal static class OscEncoding
    {
        /// <summary>
        /// Writes an OSC string: UTF-8 bytes, a terminating zero, and zeros up to a multiple of four bytes.
        /// </summary>
        public static void WriteString(Stream stream, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            stream.Write(bytes, 0, bytes.Length);
            int padding = 4 - bytes.Length % 4;
            stream.Write(new byte[padding], 0, padding);
        }
    }
}
