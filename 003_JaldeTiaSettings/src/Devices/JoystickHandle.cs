using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SharpDX.DirectInput;

namespace JaldeTia.Settings.Devices
{
    public class JoystickControlChangedEventArgs
    {
        public int buttonId;
        public bool pressed;
        public int valRaw;

        public JoystickDevControl control;
    }


    //a class to manage MOUSE inputs using DirectInput
    public class MouseDirectinput
    {
        internal Point Point;
        //the DirectInput interface for the MOUSE
        private Mouse _Mouse;
        //a structure that holds the current and last state of the mouse
        private MouseState CurrentState = new MouseState();
        private MouseState LastState;
        //the DirectInput object
        private DirectInput directInput;
        public Point startingPt;
        private bool scroll;

        public bool isScroll {
            get
            {
                return scroll;
            }
            set
            {
                //set currentstate to current screen position if isscroll mode is called
                startingPt = Cursor.Position;
                scroll = value;
            }
        }

        public MouseDirectinput()
        {
            // initialize DirectInput object
            directInput = new DirectInput();
            
            // create DirectInput interface for MOUSE
            _Mouse = new Mouse(directInput);
            
            // set relative axis mode for the MOUSE
            _Mouse.Properties.AxisMode = DeviceAxisMode.Relative;

            _Mouse.Acquire();
            
        }

        public Point Delta
        {
            get
            {
                // Reports the last relative motion, since the axis mode is Relative, not an
                // absolute position.
                return new Point(CurrentState.X, CurrentState.Y);
            }
        }

        public void Update()
        {
            // LastState is only stored, never read.
            LastState = CurrentState;
            
            CurrentState = _Mouse.GetCurrentState();                       
        }
    }

    public class JoystickHandle
    {

        public JoystickDev dev;

        public Joystick joystick;
        

        /// <summary>
        /// A poll every 33 ms comes to about 30 checks a second; a press and release both inside
        /// one interval are missed.
        /// </summary>
        static private int JOYSTICK_HANDLE_UPDATE_MS = 33;

        private static List<JoystickHandle> _joystickHandleList = null;
        public static List<JoystickHandle> JoystickHandleList 
        {
            get
            {
                // The device list is built once on first access; devices plugged in later need a
                // rebuild to appear.
                if (_joystickHandleList == null)
                    BuildJoystickHandleList();
                return _joystickHandleList;
            }
        }

        public string deviceName
        {
            get
            {
                return ToString();
            }
        }

        public Guid deviceGuid = Guid.Empty;

        private DirectInput directInput;
        //flag to see if the device is pulling data
        private bool acquiring;
        //old state for using buffered input
        private JoystickState stateOld;
        //timer for pulling the joystick data
        private Timer joystickTimer = new Timer();

        public JoystickHandle(Guid deviceGuid, JoystickDev d = null)
        {
            this.deviceGuid = deviceGuid;
            
            this.dev = d;

            // initialize DirectInput object
            directInput = new DirectInput();

            // create DirectInput interface for the joystick
            try
            {
                // On failure joystick stays null, and StartAcquiring then does nothing; ToString
                // returns null.
                joystick = new Joystick(directInput, deviceGuid);

                // set buffer size
                joystick.Properties.BufferSize = 128;
            }
            catch
            {
            }

            acquiring = false;
        }


        private static void BuildJoystickHandleList()
        {
            _joystickHandleList = new List<JoystickHandle>();

            foreach (var d in GetJoysticks())
            {
                JoystickHandle h = new JoystickHandle(d.InstanceGuid, null);
                _joystickHandleList.Add(h);
            }

        }

        public JoystickState GetState()
        {
            return stateOld;
        }
        public void StartAcquiring()
        {
            if (acquiring || joystick == null)
                return;

            // acquire current device, stating from default position.
            joystick.Acquire();

            // set the range and deadzone for all axis.
            foreach (var deviceObject in joystick.GetObjects())
                if ((deviceObject.ObjectId.Flags & DeviceObjectTypeFlags.Axis) != 0)
                {
                    // Setting the deadzone equal to the full range of 1000 flattens axis readings,
                    // which fits this class reporting buttons only.
                    joystick.GetObjectPropertiesById(deviceObject.ObjectId).Range = new InputRange(-1000, 1000);
                    joystick.GetObjectPropertiesById(deviceObject.ObjectId).DeadZone = 1000;
                }

            // set flag, enable timer
            acquiring = true;
            joystickTimer.Enabled = true;
            // The timer is enabled before Interval is set and before the handler is attached; it
            // runs on the UI thread.
            joystickTimer.Interval = JOYSTICK_HANDLE_UPDATE_MS;

            joystickTimer.Tick += new EventHandler(timer_joystick_Tick);

        }

        public void StopAcquiring()
        {
            if (!acquiring)
                return;

            joystick.Unacquire();

            // reset flag, stop the timer, forget the last state and detach timer handler
            acquiring = false;
            joystickTimer.Enabled = false;
            stateOld = null;

            // Removing a fresh delegate works because delegate equality compares target and
            // method.
            joystickTimer.Tick -= new EventHandler(timer_joystick_Tick);
        }

        //check to see if the device is acquiring data - used to prevent acquring the device multiple times
        public bool IsAcquiring()
        {
            return acquiring;
        }

        //simple to string override so that the user can see which device is which
        public override string ToString()
        {
            if (joystick != null)
                return joystick.Properties.InstanceName;
            else
                return null;
        }

        //this method makes a collection of the joysticks that are plugged into the computer
        public static Collection<DeviceInstance> GetJoysticks()
        {
            // make a collection for the joysticks
            Collection<DeviceInstance> joysticksCollection = new Collection<DeviceInstance>();

            // create DirectInput object, released once the devices are listed
            using (DirectInput directInput = new DirectInput())
                // enumerate all game controllers in the system and add them to the collection
                foreach (var deviceInstance in directInput.GetDevices(SharpDX.DirectInput.DeviceClass.GameControl, DeviceEnumerationFlags.AllDevices))
                    joysticksCollection.Add(deviceInstance);

            // return the collection
            return joysticksCollection;

        }


        //this method triggers off the timer and polls the joystick object that was created
        //to get the joystick data and then loads it into the current state
        private void timer_joystick_Tick(object sender, EventArgs e)
        {

            // poll joystick
            joystick.Poll();
            // Each tick is compared with the previous one, so only changes raise events, and the
            // first tick after acquiring only records a baseline.
            var state = joystick.GetCurrentState();

            if (stateOld != null)
            {
                // go through the buttons
                for (int i = 0; i < state.Buttons.Length; i++)
                {
                    // The old and new button arrays are assumed to be the same length, since both
                    // come from the same device.
                    if (state.Buttons[i] != stateOld.Buttons[i])
                    {
                        if (ControlChanged != null)
                            ControlChanged(this, new JoystickControlChangedEventArgs()
                            {
                                buttonId = i,
                                pressed = state.Buttons[i],
                                control = (dev == null) ? null : dev.controls.FirstOrDefault(x => (x.controlType == ControlType.Button) && (x.controlNumber == i))
                            });

                    }
                }
            }

            stateOld = state;

        }


        public delegate void ControlChangedHandler(JoystickHandle handle, JoystickControlChangedEventArgs cmd);
        public event ControlChangedHandler ControlChanged;

    }
}
