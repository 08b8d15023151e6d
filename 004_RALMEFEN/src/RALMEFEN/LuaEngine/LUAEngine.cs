/*
 * Hosts one Lua state in which scripts drive MIDI output, plain OSC messages and a Resolume client
 * through global functions registered at construction. Each registered callback is static. It
 * checks the count and types of the arguments on the Lua stack and raises a Lua error with a
 * message if they do not match. Otherwise it converts the values and reaches the engine through
 * the static reference that Initialize sets. Scripts enter through LuaCmd, which lets one run at a
 * time, or through ExecLua and ExecLuaFile directly, and each run executes the chunk on a
 * thread-pool thread, where callbacks and their blocking waits also run. Errors are written to the
 * console and shown in a message box instead of being returned, while Commands holds a descriptive
 * list of the script functions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Bespoke.Osc;
using KeraLua;
using radio42.Multimedia.Midi;
using ResolumeOscLib;
using WindowsFormsApplication1.cs;

namespace RALMEFEN.LuaEngine
{
    public class LUAEngine : IDisposable
    {
        public LUAEngine _lua { get; set; }
        private Lua _luaState;
        private readonly ResolumeOscLib.ResolumeOscClient _resolumeClient;
        private string _lastFileName;
        /// <summary>
        /// Holds every registered callback delegate so it stays reachable by the garbage collector
        /// while the Lua state keeps only a native pointer to it.
        /// </summary>
        private List<LuaFunction> _delegates;
        /// <summary>
        /// Set only by LuaCmd for the length of its run; scripts started through ExecLua or
        /// ExecLuaFile leave it false.
        /// </summary>
        private bool _isRunning;
        private readonly object _lock = new object();
        /// <summary>
        /// Admits one LuaCmd run at a time; a second caller waits in WaitAsync until the first
        /// run's finally releases it.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// The run LuaCmd is awaiting; reset to a completed task when that run ends.
        /// </summary>
        private Task _currentTask;
        /// <summary>
        /// Cache for the Instance property only; script callbacks do not read it.
        /// </summary>
        private static LUAEngine instance;
        /// <summary>
        /// Engine that every static script callback reaches through GetInstance; set by Initialize
        /// and cleared by Dispose.
        /// </summary>
        private static LUAEngine _instance;
        /// <summary>
        /// Semitones per octave, used to turn an octave number into a MIDI note number.
        /// </summary>
        private const int NotePerOctave = 12;

        /// <summary>
        /// Descriptive entries filled once in the constructor, each pairing a function name with a
        /// description, a parameter list and an example call; SendOSC is registered as a script
        /// function but has no entry here.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<LuaCommand> Commands { get; }
        public bool IsRunning
        {
            get => _isRunning;
            private set => _isRunning = value;
        }

        /// <summary>
        /// Order matters: the delegate list and Commands must exist before RegisterFunctions and
        /// InitializeCommands fill them, and Initialize runs last, making this engine the one all
        /// script callbacks reach, including callbacks from the Lua state of an engine built
        /// earlier.
        /// </summary>
        public LUAEngine()
        {
            // openLibs loads the standard Lua libraries alongside the registered functions.
            _luaState = new Lua(openLibs: true);
            // Strings crossing between Lua and .NET are converted as UTF-8, so the Cyrillic error
            // messages pushed by the callbacks keep their text.
            _luaState.Encoding = System.Text.Encoding.UTF8;
            _delegates = new List<LuaFunction>();
            _resolumeClient = new ResolumeOscClient();
            Commands = new System.Collections.ObjectModel.ObservableCollection<LuaCommand>();
            _isRunning = false;
            InitializeCommands();
            RegisterFunctions();
            Initialize();
        }

        /// <summary>
        /// Created on first use without a lock; construction also points the callback reference at
        /// the new engine.
        /// </summary>
        public static LUAEngine Instance
        {
            get { if (instance == null) instance = new LUAEngine(); return instance; }
        }

        /// <summary>
        /// Binds each Lua global name to its static callback; the OSCMessage callback is bound
        /// under two names, OSCMessage and SendOSC.
        /// </summary>
        private void RegisterFunctions()
        {
            RegisterFunction("ExecFile", ExecFile);
            RegisterFunction("Alert", Alert);
            RegisterFunction("Sleep", Sleep);
            RegisterFunction("MidiSendNoteOn", MidiSendNoteOn);
            RegisterFunction("MidiSendNoteOff", MidiSendNoteOff);
            RegisterFunction("OSCMessage", OSCMessage);
            RegisterFunction("SendOSC", OSCMessage);
            RegisterFunction("SetBpm", SetBpm);
            RegisterFunction("SetMasterOpacity", SetMasterOpacity);
            RegisterFunction("SetTimelineTime", SetTimelineTime);
            RegisterFunction("SetLayerOpacity", SetLayerOpacity);
            RegisterFunction("SetLayerPositionX", SetLayerPositionX);
            RegisterFunction("SetLayerPositionY", SetLayerPositionY);
            RegisterFunction("SetLayerRotation", SetLayerRotation);
            RegisterFunction("SetLayerScale", SetLayerScale);
            RegisterFunction("SetClipPlayheadPosition", SetClipPlayheadPosition);
            RegisterFunction("SetClipOpacity", SetClipOpacity);
            RegisterFunction("SetEffectParameter", SetEffectParameter);
            RegisterFunction("RunEffect", RunEffect);
            RegisterFunction("RunMasterOpacity", RunMasterOpacity);
            RegisterFunction("SetAnimationSteps", SetAnimationSteps);
            RegisterFunction("CreateCustomEffect", CreateCustomEffect);
        }

        /// <summary>
        /// Used for display only; no script call consults these entries, so an entry and its
        /// registration in RegisterFunctions are kept in step by hand.
        /// </summary>
        private void InitializeCommands()
        {
            Commands.Add(new LuaCommand("ExecFile", "Выполняет Lua-скрипт из файла", "string fileName", "ExecFile(\"script.lua\")"));
            Commands.Add(new LuaCommand("Alert", "Показывает сообщение в окне", "string message", "Alert(\"Привет, мир!\")"));
            Commands.Add(new LuaCommand("Sleep", "Приостанавливает выполнение на указанное время (в секундах)", "float seconds", "Sleep(0.3)"));
            Commands.Add(new LuaCommand("MidiSendNoteOn", "Отправляет MIDI-сообщение NoteOn", "int channel, string note", "MidiSendNoteOn(1, \"C 1\")"));
            Commands.Add(new LuaCommand("MidiSendNoteOff", "Отправляет MIDI-сообщение NoteOff", "int channel, string note", "MidiSendNoteOff(1, \"C 1\")"));
            Commands.Add(new LuaCommand("OSCMessage", "Отправляет OSC-сообщение", "string address, int value, int port", "OSCMessage(\"test\", 42, 9000)"));
            Commands.Add(new LuaCommand("SetBpm", "Устанавливает BPM композиции", "float value", "SetBpm(0.36)"));
            Commands.Add(new LuaCommand("SetMasterOpacity", "Устанавливает глобальную прозрачность", "float value", "SetMasterOpacity(0.5)"));
            Commands.Add(new LuaCommand("SetTimelineTime", "Устанавливает позицию таймлайна", "float normalizedTime", "SetTimelineTime(0.5)"));
            Commands.Add(new LuaCommand("SetLayerOpacity", "Устанавливает прозрачность слоя", "int layer, float value", "SetLayerOpacity(1, 0.8)"));
            Commands.Add(new LuaCommand("SetLayerPositionX", "Устанавливает позицию X слоя", "int layer, float value", "SetLayerPositionX(1, 0.5)"));
            Commands.Add(new LuaCommand("SetLayerPositionY", "Устанавливает позицию Y слоя", "int layer, float value", "SetLayerPositionY(1, 0.5)"));
            Commands.Add(new LuaCommand("SetLayerRotation", "Устанавливает вращение слоя", "int layer, float value", "SetLayerRotation(1, 0.3)"));
            Commands.Add(new LuaCommand("SetLayerScale", "Устанавливает масштаб слоя", "int layer, float value", "SetLayerScale(1, 0.7)"));
            Commands.Add(new LuaCommand("SetClipPlayheadPosition", "Устанавливает позицию воспроизведения клипа", "int layer, int clip, float normalizedPosition", "SetClipPlayheadPosition(1, 1, 0.3)"));
            Commands.Add(new LuaCommand("SetClipOpacity", "Устанавливает прозрачность клипа", "int layer, int clip, float value", "SetClipOpacity(1, 1, 0.6)"));
            Commands.Add(new LuaCommand("SetEffectParameter", "Устанавливает параметр эффекта", "int layer, int clip, int slot, string effectName, string param, float value", "SetEffectParameter(1, 1, 1, \"Transform\", \"scale\", 0.8)"));
            Commands.Add(new LuaCommand("RunEffect", "Запускает эффект с анимацией", "int layer, int clip, int slot, string effectName, string param, string curve, string playMode, float startValue, float endValue, float duration, int cycles", "RunEffect(1, 1, 1, \"Transform\", \"scale\", \"Sine\", \"Loop\", 0.5, 1.0, 2.0, 0)"));
            Commands.Add(new LuaCommand("RunMasterOpacity", "Запускает анимацию глобальной прозрачности", "string curve, string playMode, float startValue, float endValue, float duration, int cycles", "RunMasterOpacity(\"Sine\", \"Once\", 0.0, 1.0, 3.0, 2)"));
            Commands.Add(new LuaCommand("SetAnimationSteps", "Устанавливает количество шагов анимации", "int steps", "SetAnimationSteps(50)"));
            Commands.Add(new LuaCommand("CreateCustomEffect", "Создаёт пользовательский эффект с OSC-адресом", "string address, float value, string curve, string playMode, float startValue, float endValue, float duration, int cycles", "CreateCustomEffect(\"/custom/effect\", 0.5, \"Linear\", \"Once\", 0.0, 1.0, 2.0, 1)"));
        }

        /// <summary>
        /// PushCFunction leaves the function on the stack and SetGlobal pops it into the named
        /// global, so the stack returns to its former height; registering a name twice replaces the
        /// earlier global.
        /// </summary>
        private void RegisterFunction(string name, LuaFunction function)
        {
            _delegates.Add(function);
            _luaState.PushCFunction(function);
            _luaState.SetGlobal(name);
        }

        /// <summary>
        /// Script function ExecFile(name) for files in the Documents\ShowTimePlayer\Lua\Scripts
        /// folder; like every callback here it returns 0, so the call yields no values to the
        /// script.
        /// </summary>
        private static int ExecFile(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            // Argument checks use Lua's own type tests: IsString is also true for a number and
            // IsNumber for a numeric string, so Alert(5) or Sleep("1") pass and are converted.
            if (lua.GetTop() != 1 || !lua.IsString(1))
            {
                lua.PushString("Ожидается один строковый аргумент");
                // Error raises the pushed message as a Lua error in the calling script, and
                // ExecLua then reports it.
                lua.Error();
                return 0;
            }
            string fileName = lua.ToString(1);
            LUAEngine luaEngine = GetInstance(luaState);
            // A missing file is reported by ExecLuaFile, and the calling script goes on. A file
            // that exists is read as ExecLuaFile reads it and run as a nested chunk on the running
            // script's thread, so the Lua state is never used by two threads at once. Its error is
            // raised in the calling script.
            if (!File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ShowTimePlayer", "Lua", "Scripts", fileName))) luaEngine.ExecLuaFile(fileName);
            else if (lua.DoString(luaEngine.ReadLuaFile(fileName))) lua.Error();
            return 0;
        }

        private static int Alert(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            if (lua.GetTop() != 1 || !lua.IsString(1))
            {
                lua.PushString("Ожидается один строковый аргумент");
                lua.Error();
                return 0;
            }
            string message = lua.ToString(1);
            LUAEngine luaEngine = GetInstance(luaState);
            // ShowAlert holds this script thread until the message box is closed.
            luaEngine.ShowAlert(message);
            return 0;
        }

        private static int Sleep(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            if (lua.GetTop() != 1 || !lua.IsNumber(1))
            {
                lua.PushString("Ожидается один числовой аргумент (секунды)");
                lua.Error();
                return 0;
            }
            // Seconds keep their fraction here; SleepAsync turns them into milliseconds.
            float seconds = (float)lua.ToNumber(1);
            LUAEngine luaEngine = GetInstance(luaState);
            // Waits synchronously, holding the script's thread-pool thread, and the script resumes
            // on that same thread once the delay ends.
            luaEngine.SleepAsync(seconds).GetAwaiter().GetResult();
            return 0;
        }

        private static int MidiSendNoteOn(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            if (lua.GetTop() != 2 || !lua.IsNumber(1) || !lua.IsString(2))
            {
                lua.PushString("Ожидается два аргумента: число (канал), строка (нота)");
                lua.Error();
                return 0;
            }
            // The channel is truncated toward zero, so 1.9 becomes 1; SendNoteOn then casts it to
            // a byte.
            int channel = (int)lua.ToNumber(1);
            string note = lua.ToString(2);
            LUAEngine luaEngine = GetInstance(luaState);
            // Returns without sending when no MIDI output device is open, and the script gets no
            // error.
            luaEngine.SendNoteOn(channel, note);
            return 0;
        }

        private static int MidiSendNoteOff(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            if (lua.GetTop() != 2 || !lua.IsNumber(1) || !lua.IsString(2))
            {
                lua.PushString("Ожидается два аргумента: число (канал), строка (нота)");
                lua.Error();
                return 0;
            }
            int channel = (int)lua.ToNumber(1);
            string note = lua.ToString(2);
            LUAEngine luaEngine = GetInstance(luaState);
            // SendNoteOff hands the send to its own thread, so the script goes on before the
            // message is out.
            luaEngine.SendNoteOff(channel, note);
            return 0;
        }

        private static int OSCMessage(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            if (lua.GetTop() != 3 || !lua.IsString(1) || !lua.IsNumber(2) || !lua.IsNumber(3))
            {
                lua.PushString("Ожидается три аргумента: строка (адрес), число (значение), число (порт)");
                lua.Error();
                return 0;
            }
            string address = lua.ToString(1);
            // Both value and port are truncated to int: OSCMessage("test", 42.7, 9000) sends 42 to
            // port 9000 at address /test.
            int value = (int)lua.ToNumber(2);
            int port = (int)lua.ToNumber(3);
            LUAEngine luaEngine = GetInstance(luaState);
            luaEngine.SendMessage(address, value, port);
            return 0;
        }

        /// <summary>
        /// This and the setter callbacks below share one shape: check count and types, convert,
        /// then make one blocking call on the Resolume client.
        /// </summary>
        private static int SetBpm(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            if (lua.GetTop() != 1 || !lua.IsNumber(1))
            {
                lua.PushString("Ожидается один числовой аргумент");
                lua.Error();
                return 0;
            }
            float value = (float)lua.ToNumber(1);
            LUAEngine luaEngine = GetInstance(luaState);
            // Blocks the script thread until the client's task completes, so Resolume calls run
            // strictly in script order; GetResult rethrows the task's own exception, not an
            // AggregateException.
            luaEngine._resolumeClient.SetBpmAsync(value).GetAwaiter().GetResult();
            return 0;
        }

        private static int SetMasterOpacity(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            if (lua.GetTop() != 1 || !lua.IsNumber(1))
            {
                lua.PushString("Ожидается один числовой аргумент");
                lua.Error();
                return 0;
            }
            float value = (float)lua.ToNumber(1);
            LUAEngine luaEngine = GetInstance(luaState);
            luaEngine._resolumeClient.SetMasterOpacityAsync(value).GetAwaiter().GetResult();
            return 0;
        }

        private static int SetTimelineTime(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            if (lua.GetTop() != 1 || !lua.IsNumber(1))
            {
                lua.PushString("Ожидается один числовой аргумент");
                lua.Error();
                return 0;
            }
            float normalizedTime = (float)lua.ToNumber(1);
            LUAEngine luaEngine = GetInstance(luaState);
            luaEngine._resolumeClient.SetTimelineTimeAsync(normalizedTime).GetAwaiter().GetResult();
            return 0;
        }

        private static int SetLayerOpacity(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            if (lua.GetTop() != 2 || !lua.IsNumber(1) || !lua.IsNumber(2))
            {
                lua.PushString("Ожидается два числовых аргумента: layer, value");
                lua.Error();
                return 0;
            }
            // The layer is truncated toward zero while the value keeps its fraction:
            // SetLayerOpacity(1.5, 0.8) addresses layer 1 with 0.8.
            int layer = (int)lua.ToNumber(1);
            float value = (float)lua.ToNumber(2);
            LUAEngine luaEngine = GetInstance(luaState);
            luaEngine._resolumeClient.SetLayerOpacityAsync(layer, value).GetAwaiter().GetResult();
            return 0;
        }

        private static int SetLayerPositionX(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            if (lua.GetTop() != 2 || !lua.IsNumber(1) || !lua.IsNumber(2))
            {
                lua.PushString("Ожидается два числовых аргумента: layer, value");
                lua.Error();
                return 0;
            }
            int layer = (int)lua.ToNumber(1);
            float value = (float)lua.ToNumber(2);
            LUAEngine luaEngine = GetInstance(luaState);
            luaEngine._resolumeClient.SetLayerPositionXAsync(layer, value).GetAwaiter().GetResult();
            return 0;
        }

        private static int SetLayerPositionY(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            if (lua.GetTop() != 2 || !lua.IsNumber(1) || !lua.IsNumber(2))
            {
                lua.PushString("Ожидается два числовых аргумента: layer, value");
                lua.Error();
                return 0;
            }
            int layer = (int)lua.ToNumber(1);
            float value = (float)lua.ToNumber(2);
            LUAEngine luaEngine = GetInstance(luaState);
            luaEngine._resolumeClient.SetLayerPositionYAsync(layer, value).GetAwaiter().GetResult();
            return 0;
        }

        private static int SetLayerRotation(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            if (lua.GetTop() != 2 || !lua.IsNumber(1) || !lua.IsNumber(2))
            {
                lua.PushString("Ожидается два числовых аргумента: layer, value");
                lua.Error();
                return 0;
            }
            int layer = (int)lua.ToNumber(1);
            float value = (float)lua.ToNumber(2);
            LUAEngine luaEngine = GetInstance(luaState);
            luaEngine._resolumeClient.SetLayerRotationAsync(layer, value).GetAwaiter().GetResult();
            return 0;
        }

        private static int SetLayerScale(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            if (lua.GetTop() != 2 || !lua.IsNumber(1) || !lua.IsNumber(2))
            {
                lua.PushString("Ожидается два числовых аргумента: layer, value");
                lua.Error();
                return 0;
            }
            int layer = (int)lua.ToNumber(1);
            float value = (float)lua.ToNumber(2);
            LUAEngine luaEngine = GetInstance(luaState);
            luaEngine._resolumeClient.SetLayerScaleAsync(layer, value).GetAwaiter().GetResult();
            return 0;
        }

        private static int SetClipPlayheadPosition(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            // All three must be numbers; layer and clip become int and the position stays a float.
            if (lua.GetTop() != 3 || !lua.IsNumber(1) || !lua.IsNumber(2) || !lua.IsNumber(3))
            {
                lua.PushString("Ожидается три числовых аргумента: layer, clip, normalizedPosition");
                lua.Error();
                return 0;
            }
            int layer = (int)lua.ToNumber(1);
            int clip = (int)lua.ToNumber(2);
            float normalizedPosition = (float)lua.ToNumber(3);
            LUAEngine luaEngine = GetInstance(luaState);
            luaEngine._resolumeClient.SetClipPlayheadPositionAsync(layer, clip, normalizedPosition).GetAwaiter().GetResult();
            return 0;
        }

        private static int SetClipOpacity(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            if (lua.GetTop() != 3 || !lua.IsNumber(1) || !lua.IsNumber(2) || !lua.IsNumber(3))
            {
                lua.PushString("Ожидается три числовых аргумента: layer, clip, value");
                lua.Error();
                return 0;
            }
            int layer = (int)lua.ToNumber(1);
            int clip = (int)lua.ToNumber(2);
            float value = (float)lua.ToNumber(3);
            LUAEngine luaEngine = GetInstance(luaState);
            luaEngine._resolumeClient.SetClipOpacityAsync(layer, clip, value).GetAwaiter().GetResult();
            return 0;
        }

        private static int SetEffectParameter(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            // Order is layer, clip, slot, effect name, parameter name, value; positions 4 and 5
            // must be strings and the rest numbers.
            if (lua.GetTop() != 6 || !lua.IsNumber(1) || !lua.IsNumber(2) || !lua.IsNumber(3) || !lua.IsString(4) || !lua.IsString(5) || !lua.IsNumber(6))
            {
                lua.PushString("Ожидается шесть аргументов: layer, clip, slot, effectName, param, value");
                lua.Error();
                return 0;
            }
            int layer = (int)lua.ToNumber(1);
            int clip = (int)lua.ToNumber(2);
            int slot = (int)lua.ToNumber(3);
            string effectName = lua.ToString(4);
            string param = lua.ToString(5);
            float value = (float)lua.ToNumber(6);
            LUAEngine luaEngine = GetInstance(luaState);
            luaEngine._resolumeClient.SetEffectParameterAsync(layer, clip, slot, effectName, param, value).GetAwaiter().GetResult();
            return 0;
        }

        private static int RunEffect(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            // All eleven types are checked before any value is read; positions 4 to 7 must be
            // strings and the rest numbers.
            if (lua.GetTop() != 11 || !lua.IsNumber(1) || !lua.IsNumber(2) || !lua.IsNumber(3) || !lua.IsString(4) || !lua.IsString(5) || !lua.IsString(6) || !lua.IsString(7) || !lua.IsNumber(8) || !lua.IsNumber(9) || !lua.IsNumber(10) || !lua.IsNumber(11))
            {
                lua.PushString("Ожидается 11 аргументов: layer, clip, slot, effectName, param, curve, playMode, startValue, endValue, duration, cycles");
                lua.Error();
                return 0;
            }
            int layer = (int)lua.ToNumber(1);
            int clip = (int)lua.ToNumber(2);
            int slot = (int)lua.ToNumber(3);
            string effectName = lua.ToString(4);
            string param = lua.ToString(5);
            string curveStr = lua.ToString(6);
            string playModeStr = lua.ToString(7);
            float startValue = (float)lua.ToNumber(8);
            float endValue = (float)lua.ToNumber(9);
            float duration = (float)lua.ToNumber(10);
            int cycles = (int)lua.ToNumber(11);
            // Curve and play mode names are matched to the enums without regard to case, so "sine"
            // and "Sine" both parse, and Enum.TryParse also accepts a number string such as "1"; a
            // failure raises a Lua error before anything is sent.
            if (!Enum.TryParse(curveStr, true, out AnimationCurve curve))
            {
                lua.PushString("Недопустимая кривая анимации");
                lua.Error();
                return 0;
            }
            if (!Enum.TryParse(playModeStr, true, out EffectPlayMode playMode))
            {
                lua.PushString("Недопустимый режим воспроизведения");
                lua.Error();
                return 0;
            }
            LUAEngine luaEngine = GetInstance(luaState);
            // The script resumes only when the task returned by RunEffectAsync has completed.
            luaEngine._resolumeClient.RunEffectAsync(layer, clip, slot, effectName, param, curve, playMode, startValue, endValue, duration, cycles).GetAwaiter().GetResult();
            return 0;
        }

        private static int RunMasterOpacity(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            // Curve and play mode come first here, unlike RunEffect where they follow the target
            // and parameter.
            if (lua.GetTop() != 6 || !lua.IsString(1) || !lua.IsString(2) || !lua.IsNumber(3) || !lua.IsNumber(4) || !lua.IsNumber(5) || !lua.IsNumber(6))
            {
                lua.PushString("Ожидается шесть аргументов: curve, playMode, startValue, endValue, duration, cycles");
                lua.Error();
                return 0;
            }
            string curveStr = lua.ToString(1);
            string playModeStr = lua.ToString(2);
            float startValue = (float)lua.ToNumber(3);
            float endValue = (float)lua.ToNumber(4);
            float duration = (float)lua.ToNumber(5);
            int cycles = (int)lua.ToNumber(6);
            // Same case-insensitive enum matching as in RunEffect.
            if (!Enum.TryParse(curveStr, true, out AnimationCurve curve))
            {
                lua.PushString("Недопустимая кривая анимации");
                lua.Error();
                return 0;
            }
            if (!Enum.TryParse(playModeStr, true, out EffectPlayMode playMode))
            {
                lua.PushString("Недопустимый режим воспроизведения");
                lua.Error();
                return 0;
            }
            LUAEngine luaEngine = GetInstance(luaState);
            luaEngine._resolumeClient.RunMasterOpacityAsync(curve, playMode, startValue, endValue, duration, cycles).GetAwaiter().GetResult();
            return 0;
        }

        private static int SetAnimationSteps(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            if (lua.GetTop() != 1 || !lua.IsNumber(1))
            {
                lua.PushString("Ожидается один числовой аргумент: steps");
                lua.Error();
                return 0;
            }
            int steps = (int)lua.ToNumber(1);
            LUAEngine luaEngine = GetInstance(luaState);
            // Unlike the other Resolume calls, this one is made without GetAwaiter().GetResult().
            luaEngine._resolumeClient.SetAnimationSteps(steps);
            return 0;
        }

        private static int CreateCustomEffect(IntPtr luaState)
        {
            Lua lua = Lua.FromIntPtr(luaState);
            // Order is OSC address, value, curve, play mode, start value, end value, duration,
            // cycles.
            if (lua.GetTop() != 8 || !lua.IsString(1) || !lua.IsNumber(2) || !lua.IsString(3) || !lua.IsString(4) || !lua.IsNumber(5) || !lua.IsNumber(6) || !lua.IsNumber(7) || !lua.IsNumber(8))
            {
                lua.PushString("Ожидается восемь аргументов: address, value, curve, playMode, startValue, endValue, duration, cycles");
                lua.Error();
                return 0;
            }
            string address = lua.ToString(1);
            float value = (float)lua.ToNumber(2);
            string curveStr = lua.ToString(3);
            string playModeStr = lua.ToString(4);
            float startValue = (float)lua.ToNumber(5);
            float endValue = (float)lua.ToNumber(6);
            float duration = (float)lua.ToNumber(7);
            int cycles = (int)lua.ToNumber(8);
            if (!Enum.TryParse(curveStr, true, out AnimationCurve curve))
            {
                lua.PushString("Недопустимая кривая анимации");
                lua.Error();
                return 0;
            }
            if (!Enum.TryParse(playModeStr, true, out EffectPlayMode playMode))
            {
                lua.PushString("Недопустимый режим воспроизведения");
                lua.Error();
                return 0;
            }
            LUAEngine luaEngine = GetInstance(luaState);
            // The address goes to the client as given; no leading slash is added here, unlike
            // SendMessage.
            luaEngine._resolumeClient.RunCustomEffectAsync(address, value, curve, playMode, startValue, endValue, duration, cycles).GetAwaiter().GetResult();
            return 0;
        }

        /// <summary>
        /// The luaState argument is not consulted: every callback, whichever Lua state it came
        /// from, reaches the engine last set by Initialize, and before any engine is built or after
        /// Dispose it throws InvalidOperationException.
        /// </summary>
        private static LUAEngine GetInstance(IntPtr luaState)
        {
            return _instance ?? throw new InvalidOperationException("LUAEngine instance not initialized");
        }

        private void SendMessage(string mess, int text, int port)
        {
            // Adds a leading slash when missing: "test" becomes "/test", "/a" stays, and an empty
            // address becomes "/".
            string str = mess.Length > 0 ? mess.Substring(0, 1) : "";
            if (!str.Equals("/"))
                mess = "/" + mess;
            // The message goes to the OSCAddress setting on the given port, carrying a single int
            // argument.
            System.Net.IPEndPoint endPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(RALMEFEN.Properties.Settings.Default.OSCAddress), port);
            // No OscClient is attached; the message is sent straight to the endpoint.
            OscMessage oscMessage = new OscMessage(endPoint, mess, (OscClient)null);
            oscMessage.Append(text);
            oscMessage.Send(endPoint);
            Console.WriteLine($"OSC Send Message LUA {mess} {text} port={port}");
        }

        /// <summary>
        /// Turns "Name Octave" into octave * 12 + the name's index in C..B: "C 1" gives 12 and "A#
        /// 3" gives 3*12+10 = 46. Names are case-sensitive and sharps only, so "c 1" or "Db 1"
        /// fail, and every failure shows a message box and returns 0.
        /// </summary>
        public int getNumberFromMidiNote(string note)
        {
            // A null or empty note becomes " 0" (null + " 0" is " 0"), which splits into an empty
            // name and octave 0 and so fails as an unknown name.
            if (string.IsNullOrEmpty(note))
            {
                note += " 0";
            }
            // Splits on each single space and uses only the first two parts; "C  1" with two
            // spaces yields an empty octave part that fails to parse.
            string[] array = note.Split(' ');
            // With no space at all, as in "C1", there is one part and the octave error is shown.
            if (array.Length > 1)
            {
                string item = array[0];
                if (!int.TryParse(array[1], out int result))
                {
                    // CurrentDispatcher belongs to the calling thread, so the box runs on that
                    // thread and the call returns only after it is closed.
                    Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
                    {
                        MessageBox.Show("Octave format NOTE not valid!");
                    });
                    return 0;
                }
                string[] noteNames = new string[12] { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
                int num = noteNames.ToList().IndexOf(item);
                if (num == -1)
                {
                    Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
                    {
                        MessageBox.Show("Note name not valid!");
                    });
                    return 0;
                }
                // The octave is not range-checked here; the callers cast the result to a byte.
                return result * NotePerOctave + num;
            }
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
            {
                MessageBox.Show("Octave format NOTE not valid!");
            });
            return 0;
        }

        private void SendNoteOn(int channel, string note)
        {
            // Nothing is sent and no error is shown when BassMidiPlayer has no open output device.
            if (BassMidiPlayer._outDevice == null || !BassMidiPlayer._outDevice.IsOpened) return;
            try
            {
                // An invalid note arrives here as 0 after getNumberFromMidiNote's message box, and
                // note 0 is still sent.
                byte b = (byte)getNumberFromMidiNote(note);
                MidiShortMessage midiShortMessage = new MidiShortMessage(MIDIStatus.NoteOn, (byte)channel, b, 65, 1L);
                Console.WriteLine("Midi Send NoteOn " + note + " Sended");
                // Sent synchronously on the script thread, unlike SendNoteOff.
                BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, midiShortMessage);
            }
            catch (Exception ex)
            {
                // The error is shown to the user and not passed back to the script.
                Console.WriteLine("MidiSendNoteOn Error: " + ex.Message);
                Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
                {
                    MessageBox.Show("MidiSendNoteOn Error: " + ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                });
            }
        }

        private void SendNoteOff(int channel, string note)
        {
            if (BassMidiPlayer._outDevice == null || !BassMidiPlayer._outDevice.IsOpened) return;
            try
            {
                byte b = (byte)getNumberFromMidiNote(note);
                MidiShortMessage msg = new MidiShortMessage(MIDIStatus.NoteOff, (byte)channel, b, 65, 0L);
                Console.WriteLine("Midi Send NoteOff " + note + " Sended");
                // The send runs on a new thread that is not awaited, so the catch below covers
                // only building the message, not the send itself.
                System.Threading.Thread thread = new System.Threading.Thread(
                    new System.Threading.ThreadStart(() => BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, msg)));
                thread.Start();
            }
            catch (Exception ex)
            {
                Console.WriteLine("MidiSendNoteOff Error: " + ex.Message);
                Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
                {
                    MessageBox.Show("MidiSendNoteOff Error: " + ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                });
            }
        }

        /// <summary>
        /// Runs a file from the same Scripts folder ExecFile checks. A null or empty name does
        /// nothing, and when the folder is missing it is created and the file is then reported as
        /// not found.
        /// </summary>
        public void ExecLuaFile(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                string personalDataTime = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ShowTimePlayer", "Lua", "Scripts");
                if (!Directory.Exists(personalDataTime))
                {
                    Directory.CreateDirectory(personalDataTime);
                    Console.WriteLine("Directory create: " + personalDataTime);
                }
                string filePath = Path.Combine(personalDataTime, fileName);
                if (!File.Exists(filePath))
                {
                    Console.WriteLine("Error: File not found: " + filePath);
                    Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
                    {
                        MessageBox.Show("Error: File not found: " + filePath, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                    });
                    return;
                }
                // File.ReadAllText detects the encoding from a byte order mark and otherwise reads
                // UTF-8.
                string script = File.ReadAllText(filePath);
                // Recorded only when the file was found, for ShowAlert's title.
                _lastFileName = fileName;
                // The returned task is not awaited, so this returns once the run has been queued;
                // it takes no semaphore and leaves IsRunning false, unlike LuaCmd.
                ExecLua(script);
            }
        }

        /// <summary>
        /// Returns the file's text, or a status message in its place when the folder had to be
        /// created or the file is missing, and "" for a null or empty name; a caller that runs the
        /// result as Lua must check first that the file exists, as ExecFile does.
        /// </summary>
        public string ReadLuaFile(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                string personalDataTime = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ShowTimePlayer", "Lua", "Scripts");
                if (!Directory.Exists(personalDataTime))
                {
                    Directory.CreateDirectory(personalDataTime);
                    Console.WriteLine("Directory create: " + personalDataTime);
                    return ("Directory create: " + personalDataTime);
                }
                string filePath = Path.Combine(personalDataTime, fileName);
                if (!File.Exists(filePath))
                {
                    Console.WriteLine("Error: File not found: " + filePath);
                    return "Error: File not found: " + filePath;
                }
                string script = File.ReadAllText(filePath);
                _lastFileName = fileName;
                return script;
            }
            return "";
        }

        /// <summary>
        /// Callers queue on the semaphore, and finally resets IsRunning and releases it even if the
        /// run throws; ExecLua reports its own errors, so the awaited task normally completes
        /// without throwing.
        /// </summary>
        public async Task LuaCmd(string script)
        {
            // ConfigureAwait(false) lets the rest continue on any thread, so ExecLua may be
            // started from a thread-pool thread.
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                if (_isRunning)
                {
                    await _currentTask.ConfigureAwait(false);
                }
                _isRunning = true;
                _currentTask = ExecLua(script);
                await _currentTask.ConfigureAwait(false);
            }
            finally
            {
                _isRunning = false;
                _currentTask = Task.CompletedTask;
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Runs the chunk on a thread-pool thread against the shared Lua state; nothing here
        /// serializes runs, and LuaCmd does that for its callers.
        /// </summary>
        public async Task ExecLua(string script)
        {
            try
            {
                await Task.Run(() =>
                {
                    // DoString returns true on an error and leaves its message on the stack; it is
                    // thrown so that the catch below shows it.
                    if (_luaState.DoString(script))
                    {
                        string error = _luaState.ToString(-1);
                        _luaState.Pop(1);
                        throw new Exception(error);
                    }
                    // A chunk that returns values leaves them on the stack; only the top one is
                    // printed, when it converts to a non-empty string (a string or number), and
                    // then popped.
                    if (_luaState.GetTop() > 0)
                    {
                        string value = _luaState.ToString(-1);
                        if (!string.IsNullOrEmpty(value)) Console.WriteLine(value);
                        _luaState.Pop(1);
                    }
                });
            }
            catch (Exception ex)
            {
                // The catch runs where the await resumes, on the caller's synchronization context
                // if it had one; the error is not rethrown, so the returned task completes
                // normally.
                Console.WriteLine("LUA Error: " + ex.Message);
                Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
                {
                    MessageBox.Show("LUA Error: " + ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                });
            }
        }

        public async Task SleepAsync(float seconds)
        {
            // Seconds are converted to whole milliseconds with truncation: 0.3 gives 300 ms and
            // 0.0004 gives 0. A negative time waits no time.
            await Task.Delay(Math.Max(0, (int)(seconds * 1000d)));
        }

        public void ShowAlert(string message)
        {
            // The title carries the name of the last file run through ExecLuaFile or ReadLuaFile; before
            // any file has run it is plain "Alert".
            string title = _lastFileName != null ? $"Alert ({_lastFileName})" : "Alert";
            // The box is shown on the calling thread, the script thread when it comes from Alert,
            // and that thread waits until the box is closed.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                MessageBox.Show(message, title);
            });
        }

        public void Dispose()
        {
            // The Lua state is disposed before the delegate list is cleared, so every callback
            // stays reachable while the state could still call it.
            _luaState?.Dispose();
            _resolumeClient?.Dispose();
            _luaState = null;
            _delegates?.Clear();
            _delegates = null;
            // Clearing the static makes any later call from a script throw
            // InvalidOperationException instead of reaching a disposed Lua state or client, and
            // Instance makes a new engine.
            _instance = null;
            if (instance == this) instance = null;
        }

        /// <summary>
        /// Called last by the constructor; the engine that ran it most recently receives all script
        /// callbacks.
        /// </summary>
        public void Initialize()
        {
            _instance = this;
        }

        internal void NotifyActiveTab(string tabHeader)
        {
        }
    }
}
