/*
 * Enumerates the three control kinds, Button, Fader and Axe; the enum is marked serializable.
 */
using System;

namespace JaldeTia.Settings
{
    [Serializable]
    public enum ControlType { Button, Fader, Axe }
}
