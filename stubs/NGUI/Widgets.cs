// Stands in for NGUI's drawn elements: UIRect, UIWidget, UILabel, UISprite, UIPanel, UIRoot, UIAnchor, UIAtlas.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public override float alpha { get { return color.a; } set { color.a = value; } }

	public Vector2 localSize { get { return new Vector2(width, height); } }

	/// <summary>
	/// This does nothing here, unlike NGUI's widgets, which snap their size and position to whole
	/// pixels.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public int fontSize = 16;
	public Effect effectStyle = Effect.None;

	// Fits the height to the text: one line of fontSize per text line.
	public override void MakePixelPerfect() { height = mText.Split('\n').Length * fontSize; }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	public Material material { get { return atlas != null ? atlas.spriteMaterial : null; } }
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	public int depth;
	public Vector4 clipRange = new Vector4(0f, 0f, 300f, 200f);
	public Vector2 clipOffset;

	public float height { get { return clipRange.w; } }

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	public int activeHeight
	{
		// FixedSizeOnMobiles counts as PixelPerfect here on every platform, unlike NGUI, which
		// uses manualHeight for it on mobile devices.
		get { return scalingStyle == Scaling.FixedSize ? manualHeight : Mathf.Clamp(Screen.height, minimumHeight, maximumHeight); }
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset;
	public Vector2 pixelOffset;
}

public class UISpriteData
{
	public string name;
	public int x, y, width, height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public Material spriteMaterial;

	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }

	// A sprite the atlas lacks comes back blank (zero-sized), as missing art does.
	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData s in spriteList) if (s.name == name) return s;
		// NGUI's UIAtlas returns null for a sprite it lacks.
		UISpriteData blank = new UISpriteData();
		blank.name = name;
		return blank;
	}
}
