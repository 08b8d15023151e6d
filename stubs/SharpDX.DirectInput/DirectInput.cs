// Stand-in for SharpDX.DirectInput: game controllers and mouse are plain in-memory devices; a test attaches a controller to DirectInput.Attached and sets its buttons.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SharpDX.DirectInput
{
    public enum DeviceClass { GameControl }

    public enum DeviceEnumerationFlags { AllDevices }

    public enum DeviceAxisMode { Relative }

    [Flags]
    public enum DeviceObjectTypeFlags { Axis = 1, Button = 2, PushButton = 4 }

    public class DeviceInstance
    {
        public Guid InstanceGuid { get; set; } = Guid.NewGuid();
        public string InstanceName { get; set; }
        /// <summary>Stand-in state: the pressed flag of each button of the controller.</summary>
        public bool[] Buttons { get; set; } = new bool[0];
    }

    public class DirectInput : IDisposable
    {
        public void Dispose() { }

        /// <summary>Stand-in: the game controllers plugged into this machine.</summary>
        public static List<DeviceInstance> Attached { get; } = new List<DeviceInstance>();

        public IList<DeviceInstance> GetDevices(DeviceClass deviceClass, DeviceEnumerationFlags flags)
        {
            return Attached.ToList();
        }
    }

    public struct DeviceObjectId
    {
        public DeviceObjectTypeFlags Flags { get; set; }
        public int InstanceNumber { get; set; }
    }

    public class DeviceObjectInstance
    {
        public string Name { get; set; }
        public DeviceObjectId ObjectId { get; set; }
    }

    public struct InputRange
    {
        public InputRange(int minimum, int maximum) { Minimum = minimum; Maximum = maximum; }
        public int Minimum { get; }
        public int Maximum { get; }
    }

    public class ObjectProperties
    {
        public InputRange Range { get; set; }
        public int DeadZone { get; set; }
    }

    public class DeviceProperties
    {
        public int BufferSize { get; set; }
        public string InstanceName { get; set; }
        public DeviceAxisMode AxisMode { get; set; }
    }

    public abstract class Device
    {
        public DeviceProperties Properties { get; } = new DeviceProperties();
        public void Acquire() { }
        public void Unacquire() { }
    }

    public class JoystickState
    {
        public bool[] Buttons { get; set; }
    }

    public class Joystick : Device
    {
        private readonly DeviceInstance instance;
        private readonly Dictionary<int, ObjectProperties> objectProperties = new Dictionary<int, ObjectProperties>();
        private bool[] polled;

        public Joystick(DirectInput directInput, Guid deviceGuid)
        {
            instance = DirectInput.Attached.FirstOrDefault(d => d.InstanceGuid == deviceGuid);
            if (instance == null)
                throw new ArgumentException("Device not found.", nameof(deviceGuid));
            Properties.InstanceName = instance.InstanceName;
            polled = new bool[instance.Buttons.Length];
        }

        public IList<DeviceObjectInstance> GetObjects()
        {
            return instance.Buttons.Select((b, i) => new DeviceObjectInstance { Name = "Button " + i, ObjectId = new DeviceObjectId { Flags = DeviceObjectTypeFlags.PushButton, InstanceNumber = i } }).ToList();
        }

        public ObjectProperties GetObjectPropertiesById(DeviceObjectId objectId)
        {
            int key = (int)objectId.Flags << 16 | objectId.InstanceNumber;
            if (!objectProperties.TryGetValue(key, out var p))
                objectProperties[key] = p = new ObjectProperties();
            return p;
        }

        public void Poll()
        {
            polled = (bool[])instance.Buttons.Clone();
        }

        public JoystickState GetCurrentState()
        {
            return new JoystickState { Buttons = (bool[])polled.Clone() };
        }
    }

    public class MouseState
    {
        public int X { get; set; }
        public int Y { get; set; }
    }

    public class Mouse : Device
    {
        public Mouse(DirectInput directInput)
        {
        }

        /// <summary>Stand-in: no physical mouse, so it reports no motion.</summary>
        public MouseState GetCurrentState()
        {
            return new MouseState();
        }
    }
}
