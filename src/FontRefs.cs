/*
 * Holds font references set on the component and picks a smaller or equal variant of a base font
 * according to the current screen height. Only five base fonts are remapped, and any other font
 * passes through unchanged.
 */
using Boo.Lang;
using System;
using UnityEngine;

[Serializable]
public class FontRefs : MonoBehaviour
{
	/// <summary>
	/// Public fields on this serializable component hold the font assets. Only the fontBasic fields
	/// take part in GetProperFont.
	/// </summary>
	public Font fontVerySmall480;

	public Font fontSmall480;

	public Font fontBiggerSmall480;

	public Font fontSemiMedium480;

	public Font fontMedium480;

	public Font fontLarge480;

	public Font fontSmall960;

	public Font fontBiggerSmall960;

	public Font fontSemiMedium960;

	public Font fontMedium960;

	public Font fontLarge960;

	public Font fontSmall1024;

	public Font fontBiggerSmall1024;

	public Font fontSemiMedium1024;

	public Font fontMedium1024;

	public Font fontLarge1024;

	public Font fontBasic9;

	public Font fontBasic10;

	public Font fontBasic11;

	public Font fontBasic12;

	public Font fontBasic14;

	public Font fontBasic16;

	public Font fontBasic18;

	public Font fontBasic20;

	public Font fontBasic21;

	public Font fontBasic22;

	public Font fontBasic25;

	public Font fontBasic32;

	public Font fontBasic34;

	public Font fontBasic36;

	public Font fontBasic45;

	public virtual void Update()
	{
	}

	/// <summary>
	/// Compares the argument by reference against five base fonts. It then walks the height
	/// thresholds 768, 640, 600 and 320 from the top, and the first threshold reached decides the
	/// result. For example, fontBasic20 at height 700 fails the 768 check, passes 640, and returns
	/// fontBasic18. At 768 the same base gives fontBasic21, which is larger than the base.
	/// </summary>
	public virtual Font GetProperFont(Font fontUsedAtBase)
	{
		if (fontUsedAtBase == fontBasic18)
		{
			if (Screen.height >= 768)
			{
				return fontBasic18;
			}
			if (Screen.height >= 640)
			{
				return fontBasic16;
			}
			if (Screen.height >= 600)
			{
				return fontBasic16;
			}
			// Below 320 none of the checks in a branch pass, so control falls through to the final
			// return and the base font is used unscaled.
			if (Screen.height >= 320)
			{
				return fontBasic10;
			}
		}
		else if (fontUsedAtBase == fontBasic20)
		{
			if (Screen.height >= 768)
			{
				return fontBasic21;
			}
			if (Screen.height >= 640)
			{
				return fontBasic18;
			}
			if (Screen.height >= 600)
			{
				return fontBasic16;
			}
			if (Screen.height >= 320)
			{
				return fontBasic12;
			}
		}
		else if (fontUsedAtBase == fontBasic22)
		{
			if (Screen.height >= 768)
			{
				return fontBasic22;
			}
			if (Screen.height >= 640)
			{
				return fontBasic20;
			}
			if (Screen.height >= 600)
			{
				return fontBasic20;
			}
			if (Screen.height >= 320)
			{
				return fontBasic12;
			}
		}
		else if (fontUsedAtBase == fontBasic25)
		{
			if (Screen.height >= 768)
			{
				return fontBasic25;
			}
			if (Screen.height >= 640)
			{
				return fontBasic22;
			}
			if (Screen.height >= 600)
			{
				return fontBasic22;
			}
			if (Screen.height >= 320)
			{
				return fontBasic14;
			}
		}
		else if (fontUsedAtBase == fontBasic45)
		{
			if (Screen.height >= 768)
			{
				return fontBasic45;
			}
			if (Screen.height >= 640)
			{
				return fontBasic36;
			}
			if (Screen.height >= 600)
			{
				return fontBasic34;
			}
			if (Screen.height >= 320)
			{
				return fontBasic20;
			}
		}
		// Reached for unrecognised fonts and for heights under 320.
		return fontUsedAtBase;
	}

	public virtual void Main()
	{
	}
}
