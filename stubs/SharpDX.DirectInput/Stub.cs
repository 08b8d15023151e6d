// Stand-in for SharpDX.DirectInput (placeholder, to be written).
namespace SharpDX.DirectInput { }
