/*
 * Measures the wall-clock time since it was created or last Reset, for idle checks.
 */
using System;

class Timestamp
{

    private DateTime time;

    public Timestamp()
    {
        Reset();
    }

    public void Reset()
    {
        time = DateTime.Now;
    }

    public TimeSpan Elapse
    {
        get { return DateTime.Now - time; }
    }

}
