// A replacement for the engine's sprite-GUI plug-in: sprites cut from one texture atlas, drawn at
// a screen frame, with buttons and toggle buttons that answer touches. Nothing is rendered; the
// sprites keep their frames and state so the host can print them and touches can hit them.
// Screen frames are in screen pixels with the origin at the top left, as GUI rects are written;
// a sprite's clientTransform.position is (frame.x, -frame.y, depth), world y pointing up.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A region of the atlas in pixels (x, y, width, height) and the atlas size.</summary>
public struct UVRect
{
	public int x;
	public int y;
	public int width;
	public int height;
	public Vector2 textureSize;

	public UVRect(int x, int y, int width, int height, Vector2 textureSize)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
		this.textureSize = textureSize;
	}

	public override string ToString()
	{
		return "uv(" + x + "," + y + "," + width + "," + height + ")";
	}
}

/// <summary>Pixels added on each side of a touchable sprite's frame when testing a touch.</summary>
public struct GUIEdgeOffsets
{
	public int top;
	public int left;
	public int bottom;
	public int right;

	public GUIEdgeOffsets(int top, int left, int bottom, int right)
	{
		this.top = top;
		this.left = left;
		this.bottom = bottom;
		this.right = right;
	}
}

/// <summary>A sprite: a screen frame, an atlas region, a depth and a hidden flag.</summary>
public class GUISprite
{
	protected Rect _frame;
	public int depth;
	public bool hidden;
	public UVRect uvFrame;
	/// <summary>Moved by the callers; transform() copies its position into the frame.</summary>
	public Transform clientTransform;

	public GUISprite(Rect frame, int depth, UVRect uvFrame)
	{
		_frame = frame;
		this.depth = depth;
		this.uvFrame = uvFrame;
		clientTransform = new GameObject(GetType().Name).transform;
		clientTransform.position = new Vector3(frame.x, -frame.y, depth);
	}

	/// <summary>The screen frame in pixels, top-left origin.</summary>
	public virtual Rect frame
	{
		get { return _frame; }
	}

	/// <summary>Applies clientTransform's position to the screen frame.</summary>
	public void transform()
	{
		Vector3 p = clientTransform.position;
		_frame = new Rect(p.x, 0f - p.y, _frame.width, _frame.height);
	}

	/// <summary>What the sprite is: its kind and atlas region.</summary>
	public virtual string name
	{
		get { return GetType().Name + " " + uvFrame; }
	}

	public override string ToString()
	{
		Rect f = frame;
		return name + " frame(" + f.x + "," + f.y + "," + f.width + "," + f.height + ") depth " + depth;
	}
}

/// <summary>A sprite that answers a touch ending on its frame (widened by highlightedTouchOffsets).</summary>
public abstract class GUITouchableSprite : GUISprite
{
	public GUIEdgeOffsets highlightedTouchOffsets;

	protected GUITouchableSprite(Rect frame, int depth, UVRect uvFrame) : base(frame, depth, uvFrame)
	{
	}

	/// <summary>True if the top-left screen point lies on the frame widened by the offsets.</summary>
	public bool hitTest(Vector2 point)
	{
		Rect f = frame;
		return point.x >= f.x - highlightedTouchOffsets.left
			&& point.x <= f.x + f.width + highlightedTouchOffsets.right
			&& point.y >= f.y - highlightedTouchOffsets.top
			&& point.y <= f.y + f.height + highlightedTouchOffsets.bottom;
	}

	/// <summary>Called when a touch ends on the sprite.</summary>
	public abstract void onTouchEnded();
}

/// <summary>A push button: action(sender) when a touch ends on it.</summary>
public class GUISpriteButton : GUITouchableSprite
{
	public UVRect highlightedUVframe;
	public Action<GUISpriteButton> action;

	public GUISpriteButton(Rect frame, int depth, UVRect uvFrame) : base(frame, depth, uvFrame)
	{
		highlightedUVframe = uvFrame;
	}

	public override void onTouchEnded()
	{
		if (action != null)
			action(this);
	}
}

/// <summary>A toggle: a touch ending on it flips selected and calls action(sender, selected).</summary>
public class GUISpriteToggleButton : GUITouchableSprite
{
	private readonly UVRect normalUVframe;
	private readonly UVRect selectedUVframe;
	private bool _selected;
	public Action<GUISpriteToggleButton, bool> action;

	public GUISpriteToggleButton(Rect frame, int depth, UVRect uvFrame, UVRect selectedUVframe)
		: base(frame, depth, uvFrame)
	{
		normalUVframe = uvFrame;
		this.selectedUVframe = selectedUVframe;
	}

	/// <summary>Setting it shows the matching atlas region; it does not call action.</summary>
	public bool selected
	{
		get { return _selected; }
		set
		{
			_selected = value;
			uvFrame = value ? selectedUVframe : normalUVframe;
		}
	}

	public override string name
	{
		get { return base.name + (selected ? " selected" : " not selected"); }
	}

	public override void onTouchEnded()
	{
		selected = !selected;
		if (action != null)
			action(this, selected);
	}
}

/// <summary>A bar filled from the left to value (0..1) of its full frame, over a background sprite.</summary>
public class GUIProgressBar : GUISprite
{
	private readonly UVRect fullUVframe;
	private float _value;
	private bool _resizeTextureOnChange;
	/// <summary>The background sprite handed in by the caller.</summary>
	public GUISprite barSprite;

	public GUIProgressBar(Rect frame, int depth, UVRect uvFrame, GUISprite barSprite)
		: base(frame, depth, uvFrame)
	{
		fullUVframe = uvFrame;
		this.barSprite = barSprite;
		value = 1f;
	}

	/// <summary>The filled fraction, clamped to 0..1.</summary>
	public float value
	{
		get { return _value; }
		set { _value = Math.Max(0f, Math.Min(1f, value)); cutUVframe(); }
	}

	/// <summary>When true the atlas region shrinks with the value too, instead of stretching.</summary>
	public bool resizeTextureOnChange
	{
		get { return _resizeTextureOnChange; }
		set { _resizeTextureOnChange = value; cutUVframe(); }
	}

	private void cutUVframe()
	{
		uvFrame = _resizeTextureOnChange
			? new UVRect(fullUVframe.x, fullUVframe.y, (int)(fullUVframe.width * _value), fullUVframe.height, fullUVframe.textureSize)
			: fullUVframe;
	}

	/// <summary>The filled part of the frame.</summary>
	public override Rect frame
	{
		get { return new Rect(_frame.x, _frame.y, _frame.width * _value, _frame.height); }
	}

	public override string name
	{
		get { return base.name + " value " + _value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); }
	}
}

/// <summary>Holds the sprites of one atlas.</summary>
public class GUISpriteManager : MonoBehaviour
{
	/// <summary>The atlas size in pixels (UV rects are cut from it).</summary>
	public Vector2 textureSize = new Vector2(1024, 1024);

	protected readonly List<GUISprite> sprites = new List<GUISprite>();

	public GUISprite addSprite(Rect frame, UVRect uvFrame, int depth)
	{
		GUISprite sprite = new GUISprite(frame, depth, uvFrame);
		sprites.Add(sprite);
		return sprite;
	}

	public void addSprite(GUISprite sprite)
	{
		if (!sprites.Contains(sprite))
			sprites.Add(sprite);
	}
}

/// <summary>
/// The scene's sprite UI (GUISpriteUI.instance): holds the sprites and, each frame, fires the
/// touchable sprite on which a touch ended.
/// </summary>
public class GUISpriteUI : GUISpriteManager
{
	private readonly List<GUITouchableSprite> touchables = new List<GUITouchableSprite>();

	/// <summary>The scene's UI (the live GUISpriteUI component); made on a new "GUISpriteUI" object if the scene has none.</summary>
	public static GUISpriteUI instance
	{
		get
		{
			GUISpriteUI ui = live();
			if (ui == null)
				ui = new GameObject("GUISpriteUI").AddComponent<GUISpriteUI>();
			return ui;
		}
	}

	private static GUISpriteUI live()
	{
		return (GUISpriteUI)FindObjectOfType(typeof(GUISpriteUI));
	}

	/// <summary>For the host: the sprites not hidden, in the order added (each prints as "name frame(x,y,w,h) depth d").</summary>
	public static List<GUISprite> VisibleSprites()
	{
		List<GUISprite> visible = new List<GUISprite>();
		GUISpriteUI ui = live();
		if (ui != null)
			foreach (GUISprite s in ui.sprites)
				if (!s.hidden)
					visible.Add(s);
		return visible;
	}

	public GUISpriteButton addSpriteButton(Rect frame, int depth, UVRect uvFrame)
	{
		GUISpriteButton button = new GUISpriteButton(frame, depth, uvFrame);
		addTouchableSprite(button);
		return button;
	}

	public void addTouchableSprite(GUITouchableSprite sprite)
	{
		addSprite(sprite);
		if (!touchables.Contains(sprite))
			touchables.Add(sprite);
	}

	void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase != TouchPhase.Ended)
				continue;
			// Touches have their origin at the bottom left; frames at the top left.
			Vector2 point = new Vector2(touch.position.x, Screen.height - touch.position.y);
			// The front-most hit (lowest depth, then the last added) answers; one sprite per touch.
			GUITouchableSprite hit = null;
			foreach (GUITouchableSprite s in touchables)
				if (!s.hidden && s.hitTest(point) && (hit == null || s.depth <= hit.depth))
					hit = s;
			if (hit != null)
				hit.onTouchEnded();
		}
	}
}
