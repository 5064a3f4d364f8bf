// Stand-in for the device vibration plug-in: no device here, each call is counted.
public static class Vibration
{
    public static int calls;
    public static long lastMilliseconds;
    public static void Vibrate(long milliseconds) { calls++; lastMilliseconds = milliseconds; }
}
