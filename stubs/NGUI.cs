// Stand-in for the NGUI add-on: the widgets whose fields the game's scripts set. Nothing is drawn
// and no tween runs.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
    public Color color = Color.white;
}

public class TweenAlpha : MonoBehaviour
{
    public float from;
}

public class TweenScale : MonoBehaviour
{
}

public class UIPlaySound : MonoBehaviour
{
    public float volume = 1f;
}
