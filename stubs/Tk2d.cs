// Stand-in for 2D Toolkit (tk2d): a sprite that keeps its colour and sprite id, a button that sends its
// methods to a target when clicked, and a scrollable area that keeps its scroll state.
using UnityEngine;

public class tk2dSprite : Component
{
    public Color color = Color.white;
    public int spriteId;

    public void SetSprite(int newSpriteId)
    {
        spriteId = newSpriteId;
    }
}

public class tk2dUIItem : Component
{
    public GameObject target;
    public string onDown;
    public string onClick;

    // A press and release: onDown first where one is set, then onClick, each with this item as argument
    public void Click()
    {
        if (!string.IsNullOrEmpty(onDown))
            target.SendMessage(onDown, this);
        target.SendMessage(onClick, this);
    }
}

public class tk2dUIScrollableArea : Component
{
    public float scrollPercent;
    public float ContentLength;
    public float VisibleAreaLength;

    public void SetScrollPercentWithoutEvent(float percent)
    {
        scrollPercent = percent;
    }
}
