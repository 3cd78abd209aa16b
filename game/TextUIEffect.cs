/*
 * Draws a vertical color gradient across a UI graphic's vertices. The lowest vertex gets
 * bottomColor and the highest gets topColor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TextUIEffect : BaseVertexEffect
{
	[SerializeField]
	private Color32 topColor=Color.white;
	[SerializeField]
	private Color32 bottomColor=Color.black;

	public override void ModifyVertices(List<UIVertex> vertexList)
	{
		if(!IsActive())
		{
			return;
		}
		
		int count=vertexList.Count;
		
		if(count>0)
		{
			float bottomY,toY;
			
			bottomY=vertexList[0].position.y;
			
			toY=vertexList[0].position.y;
			
			// The first vertex seeds both the minimum and the maximum, so one comparison per
			// vertex is enough.
			for(int i=1;i<count;i++)
			{
				float y=vertexList[i].position.y;
				
				if(y>toY)
				{
					toY=y;
				}
				else if(y<bottomY)
				{
					bottomY=y;
				}
			}
			
			float backOff=toY-bottomY;
			
			for(int i=0;i<count;i++)
			{
				UIVertex uiVertex=vertexList[i];
				// Example: with bottomY 0 and toY 20, a vertex at y 10 gets the midpoint color.
				uiVertex.color=Color32.Lerp(bottomColor,topColor,(uiVertex.position.y-bottomY)/backOff);
				vertexList[i]=uiVertex;
			}
		}
	}

}
