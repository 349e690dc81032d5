// Stand-in for the Android display metrics plugin: a plain 5-inch phone with the engine stand-in's screen.
public class DisplayMetricsAndroid
{
    public static int WidthPixels { get { return UnityEngine.Screen.width; } }
    public static int HeightPixels { get { return UnityEngine.Screen.height; } }
    public static float XDPI { get { return 294f; } }
    public static float YDPI { get { return 294f; } }
}
