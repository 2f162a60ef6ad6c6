// The start's mission scene (scene 4).
public static partial class Scenes
{
    static void Mission()
    {
    }
}
