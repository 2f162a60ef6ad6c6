// Stand-in for the NGUI widgets that the mission's scripts set: labels, sliders, sprites and the
// alpha tween, which moves its value from one end to the other over its duration.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIBasicSprite : MonoBehaviour
{
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public Color color = new Color(1f, 1f, 1f, 1f);
}

public class TweenAlpha : MonoBehaviour
{
    public float from = 1f, to = 1f, duration = 1f;
    public float value = 1f;
    float factor;
    float direction = 1f;

    public void PlayForward() { direction = 1f; }
    public void PlayReverse() { direction = -1f; }

    void Update()
    {
        factor = Mathf.Clamp(factor + direction * Time.deltaTime / duration, 0f, 1f);
        value = from + (to - from) * factor;
    }
}
