/*
 * Plain holder for priority, retry, delay, enabled and locked settings.
 */
using System;

internal class ConfigState
{
    public Int32 Priority;
    public Int32 Retries;
    public Int32 Delay;
    public Boolean IsEnabled;
    public Boolean IsLocked;
}
