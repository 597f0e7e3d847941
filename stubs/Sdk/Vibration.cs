// Stand-in for the device vibration plugin: remembers the last vibration and counts them.
public static class Vibration
{
    public static long last;
    public static int count;

    public static void Vibrate(long milliseconds)
    {
        last = milliseconds;
        count++;
    }
}
