/*
 * Wraps a count of whole seconds as a serializable value type, which the timers use both for
 * seconds since the install date and for countdowns. Its operators add, subtract, scale, divide
 * into whole intervals and compare with other TimeData values or with plain ints, so code can
 * write checks like m_elapsedTime <= 0.
 */
using UnityEngine;

[System.Serializable]
public struct TimeData
{
    private int m_seconds;
        
    public TimeData (int seconds)
    {
        m_seconds = seconds;       
    }

    public override bool Equals(object t1)
    {
        // Compares the second counts after casting the argument directly to TimeData.
        return m_seconds == ((TimeData)t1).m_seconds;          
    }

    public override int GetHashCode()
    {
        return m_seconds;
    }
    
    /// <summary>
    /// With minutes and seconds this splits a count into clock parts: 3725 gives 1, 2 and 5.
    /// </summary>
    public int hours
    {
    	get {return m_seconds / 3600; }
    }
    
    public int minutes
    {
    	get {return (m_seconds - (hours * 3600)) / 60; }
    }

    public int seconds
    {
        get {return m_seconds % 60; }
    }

    /// <summary>
    /// The setter lets a loader overwrite the count in place.
    /// </summary>
    public int totalSeconds
    {
        get {return m_seconds; }
        set {m_seconds = value; }
    }

    public static TimeData operator * (TimeData t1, int t2)
    {
        return new TimeData (t1.m_seconds * t2);
    }

    /// <summary>
    /// Gives the number of whole t2 intervals in t1, truncated toward zero by the int cast: 600 /
    /// 270 gives 2, and -30 / 270 gives 0.
    /// </summary>
    public static int operator / (TimeData t1, TimeData t2)
    {
        return (int)((float)t1.m_seconds / (float)t2.m_seconds);
    }

    public static TimeData operator + (TimeData t1, TimeData t2)
    {       
        return new TimeData (t1.m_seconds + t2.m_seconds);
    }
    
    /// <summary>
    /// Changes a copy and returns it. C# assigns the result back to the operand, so m_elapsedTime--
    /// still updates the field.
    /// </summary>
    public static TimeData operator ++ (TimeData t1)
    {
        t1.m_seconds++;
        
        return t1;
    }
    
    public static TimeData operator -- (TimeData t1)
    {
        t1.m_seconds--;

        return t1;
    }

    public static TimeData operator - (TimeData t1, TimeData t2)
    {
        return new TimeData (t1.m_seconds - t2.m_seconds);
    }

    /// <summary>
    /// The int comparisons take the int on the right only, as in durationTime &lt; 0.
    /// </summary>
    public static bool operator == (TimeData t1, int t2)
    {
        return (t1.m_seconds == t2);
    }

    public static bool operator != (TimeData t1, int t2)
    {
        return !(t1.m_seconds == t2);
    }


    public static bool operator <= (TimeData t1, int t2)
    {
        return (t1.m_seconds <= t2);
    }

    public static bool operator >= (TimeData t1, int t2)
    {
        return (t1.m_seconds >= t2);
    }

    public static bool operator < (TimeData t1, int t2)
    {
        return (t1.m_seconds < t2);
    }

    public static bool operator > (TimeData t1, int t2)
    {
        return (t1.m_seconds > t2);
    }


    public static bool operator == (TimeData t1, TimeData t2)
    {
        return (t1.m_seconds == t2.m_seconds);
    }
    
    public static bool operator != (TimeData t1, TimeData t2)
    {
        return !(t1.m_seconds == t2.m_seconds);
    }
    
    
    public static bool operator <= (TimeData t1, TimeData t2)
    {
        return (t1.m_seconds <= t2.m_seconds);
    }
    
    public static bool operator >= (TimeData t1, TimeData t2)
    {
        return (t1.m_seconds >= t2.m_seconds);
    }
    
    public static bool operator < (TimeData t1, TimeData t2)
    {
        return (t1.m_seconds < t2.m_seconds);
    }
    
    public static bool operator > (TimeData t1, TimeData t2)
    {
        return (t1.m_seconds > t2.m_seconds);
    }
}
