// Replacement for 2D Toolkit (tk2d), the sprite and UI kit the game draws with; only what src/ uses.
// The renderer side is not rebuilt: these keep what the game sets, and a UI item raises the host's clicks.
using System;
using UnityEngine;

public class tk2dSprite : Component
{
    public string spriteName;//the sprite shown

    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSpriteAnimator : Component
{
    public string clip;//the clip playing, null when stopped

    public void Play(string name) { clip = name; }

    public void Stop() { clip = null; }
}

public class tk2dSlicedSprite : Component
{
    public Vector2 dimensions;
}

public class tk2dTextMesh : Component
{
    public string text;
}

public class tk2dUIItem : Component
{
    public event Action<tk2dUIItem> OnClickUIItem;

    // The host clicks the item
    public void Click()
    {
        if (OnClickUIItem != null) OnClickUIItem(this);
    }
}
