// Stand-in for the game's native plugin: no other app plays music here, and the receipt check
// always refuses.
public class OBJCPlugin
{
    public static bool IsMusicPlaying() { return false; }
    public static bool IsIAPLegit(string receipt) { return false; }
}
