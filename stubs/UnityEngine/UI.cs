// Stand-in for Unity's UI components that the menu uses: a Button and the Image that shows its sprite.
namespace UnityEngine.UI
{
    public class Button : Behaviour { }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
