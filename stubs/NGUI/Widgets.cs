// Stand-in for NGUI 2.x's widgets (UIWidget, UILabel, UISprite, UITexture), UIPanel and UIInput:
// they keep what scripts set and draw nothing. As in NGUI 2.x, a widget's size in pixels is the
// x and y of its localScale, centred on its position.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public Transform cachedTransform { get { return transform; } }

    public GameObject cachedGameObject { get { return gameObject; } }

    /// <summary>Puts the widget on whole pixels: its position and size are rounded.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
        Vector3 s = transform.localScale;
        transform.localScale = new Vector3(Mathf.Round(s.x), Mathf.Round(s.y), s.z);
    }
}

public class UILabel : UIWidget
{
    /// <summary>The key the label's text is looked up by; the texts are keyed by their English text.</summary>
    public class LocalizedText
    {
        readonly UILabel label;
        string id;

        internal LocalizedText(UILabel label) { this.label = label; }

        public string Id
        {
            get { return id; }
            set { id = value; label.text = value; }
        }
    }

    public string text = "";

    LocalizedText _localizedText;

    public LocalizedText localizedText { get { return _localizedText ?? (_localizedText = new LocalizedText(this)); } }

    /// <summary>The bitmap font the text is printed in; a blank one until a font is set.</summary>
    public UIFont font = new UIFont();

    /// <summary>
    /// The printed text's size in units of the font's size: the widest line's width and the
    /// number of lines.
    /// </summary>
    public Vector2 relativeSize
    {
        get
        {
            string[] lines = (text ?? "").Split('\n');
            float fWidest = 0f;
            foreach (string line in lines)
            {
                fWidest = Mathf.Max(fWidest, (float)font.bmFont.GetGlyphWidth(line) / font.bmFont.charSize);
            }
            return new Vector2(fWidest, lines.Length);
        }
    }
}

/// <summary>A label's font: its bitmap font data.</summary>
public class UIFont
{
    public BMFont bmFont = new BMFont();
}

/// <summary>
/// A bitmap font's glyph data; without a font's data every glyph is half the character size
/// wide.
/// </summary>
public class BMFont
{
    public int charSize = 32;

    /// <summary>The printed width of the text in pixels at the font's size.</summary>
    public int GetGlyphWidth(string text)
    {
        return string.IsNullOrEmpty(text) ? 0 : text.Length * charSize / 2;
    }
}

public class UISprite : UIWidget
{
    public string spriteName;

    /// <summary>How much of a filled sprite shows, from 0 to 1.</summary>
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    Material _material;

    /// <summary>The widget's own material, made on first use.</summary>
    public Material material
    {
        get
        {
            if (_material == null)
                _material = new Material();
            return _material;
        }
        set { _material = value; }
    }

    public Texture mainTexture
    {
        get { return material.mainTexture; }
        set { material.mainTexture = value; }
    }
}

/// <summary>Draws the widgets below it; alpha fades all of them.</summary>
public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

/// <summary>A text field; selecting it opens the device keyboard of its type.</summary>
public class UIInput : MonoBehaviour
{
    public enum KeyboardType
    {
        Default,
        EmailAddress
    }

    public string text = "";

    public KeyboardType type = KeyboardType.Default;

    public bool selected;
}
