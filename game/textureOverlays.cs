/*
 * Builds 360 cached 50x50 pie textures, one per whole degree, for other scripts to read through
 * the static temp. Each texture is maskColor except a transparent wedge that starts at twelve
 * o'clock and sweeps clockwise by the index angle. Overlay 0 is fully masked, and maskColor is
 * read only when the textures are built.
 */
using UnityEngine;

public class textureOverlays : MonoBehaviour {
	/// <summary>
	/// Assigned in Start, so it is null until this component's Start has run.
	/// </summary>
	public static textureOverlays temp;
	public Color maskColor;
	public Texture2D[] overlays = new Texture2D[360];
	void Start () {
		temp= this;
		// The index equals the angle, so callers pick a wedge directly by degree from 0 to 359.
		for(int i=0; i<360; i++)
		{
			overlays[i] = createTexture(i);
		}
	}
	
	//draw a pie chart overlay for objects

	Texture2D createTexture(int angle)
	{
		Color newColor = new Color(0.0f,0.0f,0.0f,0.0f);
		Texture2D newTexture= new Texture2D(50,50,TextureFormat.ARGB32,false);
		for(int x=0; x<50; x++)
		{
			for(int y =0; y<50;y++)
			{
				// Below 90 degrees, only the top-right quadrant can be transparent. It is split by
				// a line through the centre at (25,25).
				if(angle<90)
				{
					if(x<25 || y<25)
					{
						newTexture.SetPixel(x,y,maskColor);				
					}else
						if(angle==0)
						{
							newTexture.SetPixel(x,y,maskColor);	
						}else
					{ 
						// The line has slope tan(90-angle). For angle=45 that slope is 1, so intercept is 0
						// and the split runs along y=x.
						float tanB=Mathf.Tan((90-angle)*Mathf.Deg2Rad);
						float intercept = 25 - 25*tanB;
						float lineY = tanB*x +intercept;
						if(y<lineY)
						{
							newTexture.SetPixel(x,y,maskColor);	
						}else
						{
							newTexture.SetPixel(x,y,newColor);
						}
					}
				}else
				if(angle<180)
				{
					// From 90 to 179 degrees the top-right quadrant is fully open. For angle 135
					// the line is y = 50 - x, so at x = 40 the pixels with y below 10 stay masked.
					if(x<25)
					{
						newTexture.SetPixel(x,y,maskColor);
						
					}else
						if(x>=25 && y>25)
						{
						newTexture.SetPixel(x,y,newColor);
						}else
							if(angle==90)
							{
							newTexture.SetPixel(x,y,maskColor);
							}else
							{
							float tanB=Mathf.Tan((90-angle)*Mathf.Deg2Rad);
							float intercept = 25 - 25*tanB;
							float lineY = tanB*x +intercept;
							if(y<lineY)
							{
							newTexture.SetPixel(x,y,maskColor);	
							}else
							{
							newTexture.SetPixel(x,y,newColor);
							}
						}
				}else
				if(angle<270)
						{	
							// From 180 to 269 degrees the whole right half is open, and the
							// bottom-left quadrant is split. Here the pixels below the line become
							// transparent, because the wedge now grows on that side.
							if(x<25 && y>25)
							{
							newTexture.SetPixel(x,y,maskColor);
							}else
							if(x>=25)
							{
							newTexture.SetPixel(x,y,newColor);
							}else
							if(angle==180)
							{
							newTexture.SetPixel(x,y,maskColor);
							}else
							{
							float tanB=Mathf.Tan((90-angle)*Mathf.Deg2Rad);
							float intercept = 25 - 25*tanB;
							float lineY = tanB*x +intercept;
							if(y<lineY)
							{
							newTexture.SetPixel(x,y,newColor);	
							}else
							{
							newTexture.SetPixel(x,y,maskColor);
							}
						}
				}else
				if(x>=25 || y<25)
							{
							// From 270 degrees on, the right and bottom halves are open, and only
							// the top-left quadrant is split.
							newTexture.SetPixel(x,y,newColor);
							}else
							if(angle==270)
							{
							newTexture.SetPixel(x,y,maskColor);
							}else
							{
							float tanB=Mathf.Tan((90-angle)*Mathf.Deg2Rad);
							float intercept = 25 - 25*tanB;
							float lineY = tanB*x +intercept;
							if(y<lineY)
							{
							newTexture.SetPixel(x,y,newColor);	
							}else
							{
							newTexture.SetPixel(x,y,maskColor);
							}
						}
			}
		}
		newTexture.Apply();
		return newTexture;
	}
}
