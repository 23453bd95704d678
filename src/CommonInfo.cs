/*
 * Holds shared game settings and helpers. Public static tuning values, two shared StringBuilders
 * and a callback list can be read or changed by any code. Beside them are stateless utilities that
 * load a saved screenshot PNG into a texture, resize a texture with a box filter, evaluate a point
 * on a cubic Bezier curve and search a transform hierarchy by name. The helpers share no state
 * with each other or with the fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.IO;

public class CommonInfo
{
    public static StringBuilder SB1 = new StringBuilder();
    public static StringBuilder SB2 = new StringBuilder();  
    
    public static List<Action> Callback_List = new List<Action>();


	public static int BASE_SCREEN_HEIGHT = 1280;

	public static int FOOTHOLD_CREATE_COUNT = 30;
	public static int HOMINGCOIN_CREATE_COUNT = 20;
	public static float LEFT_POSITION = -240;
	public static float RIGHT_POSITION = 240;

	public static float SlowValue = 0.7f;
	public static float NormalValue = 1.0f;
	public static float FastValue = 1.2f;

	public static float MinusPoint = 2.0f;
	public static int DummyNum = 4;
	public static int MAX_COLON_NUM = 9;
	public static int MIN_COLON_NUM = 4;

	public static int INSANE_Gold = 30;
	public static int PERFECT_Gold = 20;
	public static int GREAT_Gold = 15;	
	public static int GOOD_Gold = 10;
	public static int BAD_Gold = 0;

	#region PopUpSetting
	public static double INCOME2TIME = 240.0;
	public static double INCOME5TIME = 2.0;
	public static int COMPANY_AD = 5;
	public static int POPUP_RATE_TIME = 5;
	#endregion

	#region Admob Setting
	public static int ADMOB_BANNER_INGAME_END = 3;
	public static int ADMOB_INTERSTITAIL_INGAME_START = 7;
	public static int ADMOB_INTERSTITAIL_INGAME_END = 2;
	#endregion

	public static int INAPP_MEMBERSHIP_COUNT = 7;
	public static int INCOME5_POPUPTIME = 10;

    /// <summary>
    /// Reads ScreenShot.png from Application.persistentDataPath; File.ReadAllBytes throws if the
    /// file is absent, so the screenshot must exist before this is called.
    /// </summary>
    public static Texture2D LoadPNG()
    {
        string fileName = "ScreenShot.png";

        var filePath = fileName;
        filePath = System.IO.Path.Combine(Application.persistentDataPath, fileName);


        byte[] bytes;
        bytes = File.ReadAllBytes(filePath);
               
        // LoadImage resizes the texture to the decoded image, so the starting 1x1 size does not
        // limit the result.
        Texture2D aTexture2D = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        aTexture2D.filterMode = FilterMode.Point;
        aTexture2D.LoadImage(bytes);

        return aTexture2D;
    }

	/// <summary>
	/// Box-filter resize: each output pixel is the average of the block of source pixels it covers,
	/// read from mip level 0.
	/// </summary>
	public static Texture2D ResizeTexture(Texture2D pSource, float pScale)
	{
		Color[] aPix = pSource.GetPixels(0);

		Vector2 aSource = new Vector2(pSource.width, pSource.height);

		float aWidth  = (Mathf.RoundToInt(pSource.width  * pScale));
		float aHeight = (Mathf.RoundToInt(pSource.height * pScale));						

		Texture2D aNewTexture = new Texture2D((int)aWidth, (int)aHeight, TextureFormat.ARGB32, false);
		
		int aLen = (int)aWidth * (int)aHeight;
		Color[] aNewPix = new Color[aLen];

		// Source pixels per output pixel; for example, width 100 at scale 0.5 gives 50 outputs and
		// a size of 2, so output column 0 centres at source x 1.0 and averages columns 0 and 1.
		Vector2 aPixelSize = new Vector2(aSource.x / aWidth, aSource.y / aHeight);

		Vector2 aPixNormalized = new Vector2();
		
		for (int i = 0; i < aLen; ++i)
		{			
			// Splits the row-major index: i divided by the float width and floored gives the row,
			// and the remainder gives the column.
			float aX = i % aWidth;
			float aY = Mathf.Floor(i / aWidth);

			aPixNormalized.x = (aX + 0.5f) / aWidth * aSource.x;
			aPixNormalized.y = (aY + 0.5f) / aHeight * aSource.y;

			//Average colors
			int aStartX = (int)Mathf.Max(Mathf.Floor(aPixNormalized.x - aPixelSize.x * 0.5f), 0);
			// The window is clamped to the source edges.
			int aEndX   = (int)Mathf.Min(Mathf.Ceil(aPixNormalized.x + aPixelSize.x * 0.5f), aSource.x);

			int aStartY = (int)Mathf.Max(Mathf.Floor(aPixNormalized.y - aPixelSize.y * 0.5f), 0);
			int aEndY   = (int)Mathf.Min(Mathf.Ceil(aPixNormalized.y + aPixelSize.y * 0.5f), aSource.y);

			Vector4 c = new Vector4();
			Color blurPix = new Color();
			float aSample = 0;
			// x walks rows and y walks columns, matching the row-major index x * width + y.
			for (int x = aStartY; x < aEndY; ++x)
			{
				for (int y = aStartX; y < aEndX; ++y)
				{
					blurPix += aPix[(int)(x * aSource.x + y)];
					aSample += 1;
				}
			}

			aNewPix[i] = blurPix / aSample;
		}     
		
		aNewTexture.SetPixels(aNewPix);
		aNewTexture.Apply();

		return aNewTexture;
	}

	/// <summary>
	/// Cubic Bezier in Bernstein form: c4 is (1-t)^3, c3 is (1-t)^2, c2 is t^2 and t2 is t^3, so
	/// t=0 returns p0 and t=1 returns p3.
	/// </summary>
	public static Vector3 GetPointOnBezierCurve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		//Coefficient
		float c = (1 - t);
		float c2 = t * t;
		float c3 = c * c;
		float c4 = c3 * c;
		float t2 = c2 * t;

		var temp = c4 * p0 + 3f * c3 * t * p1 + 3f * c * c2* p2 + t2 * p3;
		return temp;
	}

	/// <summary>
	/// Depth-first search: Transform.Find checks the direct children first, then each child's
	/// subtree is searched in order; returns the first match or null.
	/// </summary>
	public static Transform FindChildRecursive( Transform root, string name )
    {
        // first check the direct children
        Transform aResult = root.Find( name );

        // if not found, check the root's children
        if( aResult == null )
        {
            foreach( Transform aChild in root )
            {
                aResult = FindChildRecursive( aChild, name );

                // if found, done
                if( aResult != null ) return aResult;
            }
        }

        // return whatever was found
        return aResult;
    }
}
