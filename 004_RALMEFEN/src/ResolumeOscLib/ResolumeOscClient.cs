using System;
using System.Net;
using System.Threading.Tasks;
using Bespoke.Osc;

namespace ResolumeOscLib
{
    public enum AnimationCurve
    {
        Linear,
        Sine
    }

    public enum EffectPlayMode
    {
        /// <summary>Each cycle runs from the start value to the end value.</summary>
        Once,
        /// <summary>Cycles alternate direction: start to end, then end to start.</summary>
        Loop
    }

    /// <summary>
    /// Sends OSC float messages to Resolume at the ResolumeAddress:ResolumePort settings; the Run…
    /// calls step a value along a curve over a duration.
    /// </summary>
    public class ResolumeOscClient : IDisposable
    {
        private readonly IPEndPoint _endPoint;
        private int _steps = 30;
        private bool _disposed;

        public ResolumeOscClient()
        {
            _endPoint = new IPEndPoint(IPAddress.Parse(RALMEFEN.Properties.Settings.Default.ResolumeAddress), RALMEFEN.Properties.Settings.Default.ResolumePort);
        }

        private Task Send(string address, float value)
        {
            OscMessage message = new OscMessage(_endPoint, address);
            message.Append(value);
            message.Send(_endPoint);
            return Task.CompletedTask;
        }

        public Task SetBpmAsync(float value) => Send("/composition/tempocontroller/tempo", value);

        public Task SetMasterOpacityAsync(float value) => Send("/composition/master", value);

        public Task SetTimelineTimeAsync(float normalizedTime) => Send("/composition/timeline/position", normalizedTime);

        public Task SetLayerOpacityAsync(int layer, float value) => Send($"/composition/layers/{layer}/video/opacity", value);

        public Task SetLayerPositionXAsync(int layer, float value) => Send($"/composition/layers/{layer}/video/effects/transform/positionx", value);

        public Task SetLayerPositionYAsync(int layer, float value) => Send($"/composition/layers/{layer}/video/effects/transform/positiony", value);

        public Task SetLayerRotationAsync(int layer, float value) => Send($"/composition/layers/{layer}/video/effects/transform/rotationz", value);

        public Task SetLayerScaleAsync(int layer, float value) => Send($"/composition/layers/{layer}/video/effects/transform/scale", value);

        public Task SetClipPlayheadPositionAsync(int layer, int clip, float normalizedPosition) => Send($"/composition/layers/{layer}/clips/{clip}/transport/position", normalizedPosition);

        public Task SetClipOpacityAsync(int layer, int clip, float value) => Send($"/composition/layers/{layer}/clips/{clip}/video/opacity", value);

        public Task SetEffectParameterAsync(int layer, int clip, int slot, string effectName, string param, float value) => Send(EffectAddress(layer, clip, slot, effectName, param), value);

        /// <summary>
        /// Resolume names a second copy of an effect "transform2", and so on.
        /// </summary>
        private static string EffectAddress(int layer, int clip, int slot, string effectName, string param)
        {
            return $"/composition/layers/{layer}/clips/{clip}/video/effects/{effectName.ToLowerInvariant()}{(slot > 1 ? slot.ToString() : "")}/effect/{param.ToLowerInvariant()}";
        }

        public void SetAnimationSteps(int steps)
        {
            _steps = Math.Max(1, steps);
        }

        public Task RunEffectAsync(int layer, int clip, int slot, string effectName, string param, AnimationCurve curve, EffectPlayMode playMode, float startValue, float endValue, float duration, int cycles)
            => Run(EffectAddress(layer, clip, slot, effectName, param), curve, playMode, startValue, endValue, duration, cycles);

        public Task RunMasterOpacityAsync(AnimationCurve curve, EffectPlayMode playMode, float startValue, float endValue, float duration, int cycles)
            => Run("/composition/master", curve, playMode, startValue, endValue, duration, cycles);

        /// <summary>
        /// Sends value to the address, then runs the animation on it.
        /// </summary>
        public async Task RunCustomEffectAsync(string address, float value, AnimationCurve curve, EffectPlayMode playMode, float startValue, float endValue, float duration, int cycles)
        {
            await Send(address, value);
            await Run(address, curve, playMode, startValue, endValue, duration, cycles);
        }

        /// <summary>
        /// Each cycle (at least one) sends steps + 1 values from start to end, spread over duration
        /// seconds.
        /// </summary>
        private async Task Run(string address, AnimationCurve curve, EffectPlayMode playMode, float startValue, float endValue, float duration, int cycles)
        {
            int steps = _steps;
            int delay = (int)(duration * 1000 / steps);
            for (int cycle = 0; cycle < Math.Max(1, cycles); cycle++)
            {
                bool back = playMode == EffectPlayMode.Loop && cycle % 2 == 1;
                for (int i = 0; i <= steps && !_disposed; i++)
                {
                    double t = (double)(back ? steps - i : i) / steps;
                    if (curve == AnimationCurve.Sine) t = (1 - Math.Cos(Math.PI * t)) / 2;
                    await Send(address, (float)(startValue + (endValue - startValue) * t));
                    if (i < steps) await Task.Delay(delay);
                }
            }
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }
}
