/*
 * A sprite widget drawn from an atlas, combined with a list of sprite names that serve as states.
 * Choosing a state writes the matching name into spriteName, which only marks the cached sprite
 * data as stale; GetAtlasSprite or OnFill look the name up again later. State indices wrap around
 * modulo the number of states, and Awake applies defaultState before the base widget initializes.
 * When NGUI asks for geometry, the sprite part derives sizes, padding and UV rectangles from the
 * atlas entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Sprite class lets you display a sprite from the specified atlas.
/// </summary>

[AddComponentMenu("NGUI/Interaction/StateToggle")]
[ExecuteInEditMode]
public class UIStateToggle : UIBasicSprite
{
	//================================= Begin UISprite

	[HideInInspector][SerializeField] UIAtlas mAtlas;
	/// <summary>
	/// Empty means no sprite has been chosen; GetAtlasSprite then falls back to the atlas's first
	/// sprite.
	/// </summary>
	[SerializeField][HideInInspector] string mSpriteName;

	[System.NonSerialized] protected UISpriteData mSprite;
	/// <summary>
	/// When false, the cached mSprite counts as stale and is dropped on the next GetAtlasSprite
	/// call.
	/// </summary>
	[System.NonSerialized] private bool mSpriteSet = false;	

	/// <summary>
	/// Material used by the atlas.
	/// </summary>

	public override Material material
	{
		get { return (mAtlas != null) ? mAtlas.spriteMaterial : null; }
	}

	/// <summary>
	/// Atlas the sprites are taken from.
	/// </summary>

	public UIAtlas atlas
	{
		get
		{
			return mAtlas;
		}
		set
		{
			if (mAtlas != value)
			{
				// Leaves its panel before the swap, because the material comes from the atlas.
				RemoveFromPanel();

				mAtlas = value;
				mSpriteSet = false;
				mSprite = null;

				if (string.IsNullOrEmpty(mSpriteName) && mAtlas != null && mAtlas.spriteList.Count > 0)
				{
					SetAtlasSprite(mAtlas.spriteList[0]);
					mSpriteName = mSprite.name;
				}

				if (!string.IsNullOrEmpty(mSpriteName))
				{
					string sprite = mSpriteName;
					// Blanked first so that the spriteName setter sees a different value and
					// clears the cache instead of treating the name as unchanged.
					mSpriteName = "";
					spriteName = sprite;
					MarkAsChanged();
				}
			}
		}
	}

	/// <summary>
	/// Name of the sprite within the atlas.
	/// </summary>

	public string spriteName
	{
		get
		{
			return mSpriteName;
		}
		set
		{
			// Null and empty both clear the name; assigning the current name again does nothing.
			if (string.IsNullOrEmpty(value))
			{
				if (string.IsNullOrEmpty(mSpriteName)) return;

				mSpriteName = "";
				mSprite = null;
				mChanged = true;
				mSpriteSet = false;
			}
			else if (mSpriteName != value)
			{
				mSpriteName = value;
				mSprite = null;
				mChanged = true;
				mSpriteSet = false;
			}
		}
	}

	public new bool isValid { get { return GetAtlasSprite() != null; } }

	/// <summary>
	/// Whether the center part of the sprite will be filled or not. Turn it off if you want only to borders to show up.
	/// </summary>

	[System.ObsoleteAttribute("Use 'centerType' instead")]
	public bool fillCenter
	{
		get
		{
			// A bool view over centerType: true maps to Sliced and false to Invisible.
			return centerType != UIBasicSprite.AdvancedType.Invisible;
		}
		set
		{
			if (value != (centerType != UIBasicSprite.AdvancedType.Invisible))
			{
				centerType = value ? UIBasicSprite.AdvancedType.Sliced : UIBasicSprite.AdvancedType.Invisible;
				MarkAsChanged();
			}
		}
	}

	/// <summary>
	/// 9-slicing border.
	/// </summary>

	public override Vector4 border
	{
		get
		{
			UISpriteData sp = GetAtlasSprite();
			if (sp == null) return base.border;
			// Ordered left, bottom, right, top to match the x, y, z, w layout used in
			// drawingDimensions.
			return new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
		}
	}

	/// <summary>
	/// Size of the pixel. Different depending on whether the atlas is pixel-perfect or not.
	/// </summary>

	public override float pixelSize
	{
		get { return (mAtlas != null) ? mAtlas.pixelSize : 1f; }
	}

	/// <summary>
	/// Minimum allowed width for this widget.
	/// </summary>

	public override int minWidth
	{
		get
		{
			if (type == UIBasicSprite.Type.Sliced || type == UIBasicSprite.Type.Advanced)
			{
				Vector4 b = border * pixelSize;
				// Left plus right border, scaled, plus horizontal padding, rounded up to an even
				// number: borders 5 and 6 at pixelSize 1 with no padding give 11, which is
				// returned as 12. Only sliced and advanced types apply this minimum.
				int min = Mathf.RoundToInt(b.x + b.z);
				UISpriteData sp = GetAtlasSprite();
				if (sp != null) min += sp.paddingLeft + sp.paddingRight;
				return Mathf.Max(base.minWidth, ((min & 1) == 1) ? min + 1 : min);
			}
			return base.minWidth;
		}
	}

	/// <summary>
	/// Minimum allowed height for this widget.
	/// </summary>

	public override int minHeight
	{
		get
		{
			if (type == UIBasicSprite.Type.Sliced || type == UIBasicSprite.Type.Advanced)
			{
				Vector4 b = border * pixelSize;
				// The same rule vertically, using the bottom and top borders plus vertical
				// padding.
				int min = Mathf.RoundToInt(b.y + b.w);
				UISpriteData sp = GetAtlasSprite();
				if (sp != null) min += sp.paddingTop + sp.paddingBottom;
				return Mathf.Max(base.minHeight, ((min & 1) == 1) ? min + 1 : min);
			}
			return base.minHeight;
		}
	}

	/// <summary>
	/// Sprite's dimensions used for drawing. X = left, Y = bottom, Z = right, W = top.
	/// This function automatically adds 1 pixel on the edge if the sprite's dimensions are not even.
	/// It's used to achieve pixel-perfect sprites even when an odd dimension sprite happens to be centered.
	/// </summary>

	public override Vector4 drawingDimensions
	{
		get
		{
			Vector2 pv = pivotOffset;

			// Widget rectangle from the pivot: a centered pivot and width 100 give x0 -50 and x1
			// 50.
			float x0 = -pv.x * mWidth;
			float y0 = -pv.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;

			if (GetAtlasSprite() != null && mType != Type.Tiled)
			{
				int padLeft = mSprite.paddingLeft;
				int padBottom = mSprite.paddingBottom;
				int padRight = mSprite.paddingRight;
				int padTop = mSprite.paddingTop;

				int w = mSprite.width + padLeft + padRight;
				int h = mSprite.height + padBottom + padTop;

				float px = 1f;
				float py = 1f;

				// Only simple and filled sprites with a nonzero padded size scale the padding, and
				// an odd padded size gets one extra pixel of padding on the right or top; for
				// other types px and py stay 1.
				if (w > 0 && h > 0 && (type == Type.Simple || mType == Type.Filled))
				{
					if ((w & 1) != 0) ++padRight;
					if ((h & 1) != 0) ++padTop;

					// Converts atlas pixels to widget units: a sprite 38 wide with one pixel of
					// padding on each side gives w 40, and widget width 80 makes px 2, so x0 moves
					// from -40 to -38.
					px = (1f / w) * mWidth;
					py = (1f / h) * mHeight;
				}

				// Flipping swaps which edge each padding value is applied to.
				if (mFlip == Flip.Horizontally || mFlip == Flip.Both)
				{
					x0 += padRight * px;
					x1 -= padLeft * px;
				}
				else
				{
					x0 += padLeft * px;
					x1 -= padRight * px;
				}

				if (mFlip == Flip.Vertically || mFlip == Flip.Both)
				{
					y0 += padTop * py;
					y1 -= padBottom * py;
				}
				else
				{
					y0 += padBottom * py;
					y1 -= padTop * py;
				}
			}

			Vector4 br = (mAtlas != null) ? border * pixelSize : Vector4.zero;
			float vx = br.x + br.z;
			float vy = br.y + br.w;

			// mDrawRegion values from 0 to 1 move each edge toward the opposite one but stop a
			// full border width short, so the border area always stays drawable; the full region
			// 0,0,1,1 returns x0, y0, x1, y1 unchanged.
			float fx0 = Mathf.Lerp(x0, x1 - vx, mDrawRegion.x);
			float fy0 = Mathf.Lerp(y0, y1 - vy, mDrawRegion.y);
			float fx1 = Mathf.Lerp(x0 + vx, x1, mDrawRegion.z);
			float fy1 = Mathf.Lerp(y0 + vy, y1, mDrawRegion.w);
			return new Vector4(fx0, fy0, fx1, fy1);
		}
	}

	/// <summary>
	/// Returns whether the texture is using a premultiplied alpha material.
	/// </summary>

	public override bool premultipliedAlpha { get { return mAtlas != null && mAtlas.premultipliedAlpha; } }

	/// <summary>
	/// Sprite within the atlas used to draw this widget.
	/// </summary>

	public UISpriteData GetAtlasSprite ()
	{
		// The cache is trusted only while mSpriteSet is true.
		if (!mSpriteSet) mSprite = null;

		if (mSprite == null && mAtlas != null)
		{
			if (!string.IsNullOrEmpty(mSpriteName))
			{
				UISpriteData sp = mAtlas.GetSprite(mSpriteName);
				// A name missing from the atlas returns null without trying the first-sprite
				// fallback.
				if (sp == null) return null;
				SetAtlasSprite(sp);
			}

			// Reached when no name is set: the first atlas sprite is taken and its name stored.
			if (mSprite == null && mAtlas.spriteList.Count > 0)
			{
				UISpriteData sp = mAtlas.spriteList[0];
				if (sp == null) return null;
				SetAtlasSprite(sp);

				if (mSprite == null)
				{
					Debug.LogError(mAtlas.name + " seems to have a null sprite!");
					return null;
				}
				mSpriteName = mSprite.name;
			}
		}
		return mSprite;
	}

	/// <summary>
	/// Sets the sprite directly, bypassing the atlas lookup step.
	/// </summary>

	protected void SetAtlasSprite (UISpriteData sp)
	{
		mChanged = true;
		mSpriteSet = true;
		if (sp != null)
		{
			mSprite = sp;
			mSpriteName = mSprite.name;
		}
		else
		{
			// With null, the name falls back to the previously cached sprite's name before the
			// cache is cleared.
			mSpriteName = (mSprite != null) ? mSprite.name : "";
			mSprite = sp;
		}
	}

	/// <summary>
	/// Make this sprite pixel-perfect.
	/// </summary>

	public override void MakePixelPerfect ()
	{
		if (!isValid) return;
		base.MakePixelPerfect();
		if (mType == Type.Tiled) return;

		UISpriteData sp = GetAtlasSprite();
		if (sp == null) return;

		Texture tex = mainTexture;
		if (tex == null) return;

		if (mType == Type.Simple || mType == Type.Filled || !sp.hasBorder)
		{
			if (tex != null)
			{
				// Sprite size plus padding, scaled and rounded up to an even number: 37 pixels at
				// pixelSize 1 becomes 38. Sliced or advanced sprites that have a border keep the
				// size set by the base class.
				int w = Mathf.RoundToInt(pixelSize * (sp.width + sp.paddingLeft + sp.paddingRight));
				int h = Mathf.RoundToInt(pixelSize * (sp.height + sp.paddingTop + sp.paddingBottom));

				if ((w & 1) == 1) ++w;
				if ((h & 1) == 1) ++h;

				width = w;
				height = h;
			}
		}
	}

	protected override void OnInit ()
	{
		// Converts the serialized flag once: a false mFillCenter becomes an invisible center, and
		// the flag is set to true so later inits skip the step.
		if (!mFillCenter)
		{
			mFillCenter = true;
			centerType = UIBasicSprite.AdvancedType.Invisible;
		}
		base.OnInit();
	}

	protected override void OnUpdate ()
	{
		base.OnUpdate();
		// Drops the cached sprite after any change but leaves mChanged set, so the next OnFill
		// looks the sprite up by name again.
		if (mChanged || !mSpriteSet)
		{
			mSpriteSet = true;
			mSprite = null;
			mChanged = true;
		}
	}

	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		Texture tex = mainTexture;
		if (tex == null) return;

		if(null == mSprite)
		{
			// Looks the sprite up by name only; unlike GetAtlasSprite there is no fallback to the
			// first sprite, so a missing name draws nothing.
			mSprite = atlas.GetSprite( spriteName );
		}

		if ( null == mSprite ) 
		{
			return;
		}

		Rect outer = new Rect(mSprite.x, mSprite.y, mSprite.width, mSprite.height);
		// The inner rectangle is the outer one shrunk by the four borders, which gives the slice
		// area for sliced drawing.
		Rect inner = new Rect(mSprite.x + mSprite.borderLeft, mSprite.y + mSprite.borderTop,
		mSprite.width - mSprite.borderLeft - mSprite.borderRight,
		mSprite.height - mSprite.borderBottom - mSprite.borderTop);

		outer = NGUIMath.ConvertToTexCoords(outer, tex.width, tex.height);
		inner = NGUIMath.ConvertToTexCoords(inner, tex.width, tex.height);

		// Vertex count before filling, passed to onPostFill so it can find the vertices just
		// added.
		int offset = verts.size;
		
		Fill( verts, uvs, cols, outer, inner );

		if (onPostFill != null)
			onPostFill( this, offset, verts, uvs, cols );
	}
	//================================= End UISprite
	
	
	//================================= Begin UIToggle
	/// <summary>
	/// Number of states.
	/// </summary>	
	public int Count
	{
		get
		{
			return StateNames.Count;
		}
	}
	
	
	/// <summary>
	/// Setting it applies that state immediately.
	/// </summary>
	public int defaultState
	{
		get
		{
			return mDefaultState;
		}
		set
		{
			mDefaultState = value;
			SetToggleState( mDefaultState );
		}
	}
	/// <summary>
	/// Current state index; it is -1 after SetToggleState is given a name that is not in the list.
	/// </summary>
	public int StateNum
	{
		get
		{
			return curStateIndex;
		}
	}
	public List<string> StateNames = new List<string>( );
	
	
	protected int 		mDefaultState = 0;
	protected int 		curStateIndex = 0;
	
	
	[SerializeField][HideInInspector]
	bool mFillCenter = true;

	protected override void Awake()
	{
		// Applied before base.Awake so the sprite name is already in place when the widget
		// initializes.
		SetToggleState( defaultState );

		base.Awake( );
	}
	
	/// <summary>
	/// Switch to the next state, wrapping around after the last one.
	/// </summary>	
	public void ToggleState()
	{
		// Wraps around: with three states, index 2 moves to 3 % 3 = 0.
		SetToggleState(curStateIndex + 1);
	}
	
	public void DefaultState()
	{
		SetToggleState( defaultState );
	}
	
	public string GetStateName(int index)
	{
		// Out-of-range indices return an empty string instead of throwing.
		if ( index < 0 || index >= Count )
		{
			return string.Empty;
		}
		
		return StateNames[index];
	}
	
	
	public void SetToggleState( int index )
	{
		// With no states, the current index and sprite stay as they are.
		if( 0 == Count )
		{
			return;
		}
		
		// The C# remainder keeps the sign, so negative results clamp to 0: -4 % 3 is -1, which
		// gives state 0.
		curStateIndex 	= Mathf.Max( 0, (index % Count) );
		
		spriteName 		= StateNames[ curStateIndex ];
	}
	
	
	public void SetToggleState( string spritename )
	{			
		// A name that is not in the list sets the index to -1 and leaves the sprite unchanged.
		curStateIndex = StateNames.FindIndex(rhs => { return rhs == spritename; });
		
		if( -1 == curStateIndex )
		{
			return;
		}
		
		spriteName = StateNames [curStateIndex];
	}

	public bool Has( string spritename )
	{
		return StateNames.FindIndex(rhs => { return rhs == spritename; }) != -1;
	}

	/// <summary>
	/// Orders by GameObject name, so it can serve as a List.Sort comparison.
	/// </summary>
	public static int SortByName (UIStateToggle a, UIStateToggle b) { return string.Compare(a.name, b.name); }

	//================================= End UIToggle
	
}
