// Stand-in for the NGUI interface kit's widgets (labels, sprites, textures, atlases, panels): they hold their state; nothing draws.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public void Update() { }
}

public class UIWidget : UIRect
{
    public int depth;
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public bool autoResizeBoxCollider;
    Texture texture;

    public virtual Texture mainTexture { get { return texture; } set { texture = value; } }
    public Vector2 localSize { get { return new Vector2(width, height); } }

    /// <summary>
    /// Does nothing in this stub, whereas NGUI's version snaps the widget's position and size to
    /// whole pixels.
    /// </summary>
    public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    string labelText = "";

    public string text { get { return labelText; } set { labelText = value ?? ""; } }
    /// <summary>
    /// Returns the raw text in this stub, whereas NGUI returns the text after it has been wrapped
    /// to fit the label.
    /// </summary>
    public string processedText { get { return labelText; } }
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public UIAtlas atlas;

    public UISpriteData GetAtlasSprite()
    {
        if (atlas != null) return atlas.GetSprite(spriteName);
        return new UISpriteData { name = spriteName, width = width, height = height };
    }
}

public class UITexture : UIWidget { }

[System.Serializable]
public class UISpriteData
{
    public string name = "";
    public int x, y, width, height;
}

public class UIAtlas : MonoBehaviour
{
    public UIAtlas replacement;
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    // A sprite the atlas does not list (the art is missing) answers with a widget-sized entry.
    public UISpriteData GetSprite(string name)
    {
        if (replacement != null) return replacement.GetSprite(name);
        foreach (UISpriteData s in spriteList) if (s.name == name) return s;
        return new UISpriteData { name = name, width = 100, height = 100 };
    }
}

public class UIFont : MonoBehaviour { }

public class UIPanel : UIRect
{
    public int depth;
    public Vector4 clipRange;
}
