/*
 * Keeps a running speed sum and count; Average divides them, and Clear resets the count to one.
 */
using UnityEngine;

public class SpeedContainer 
{
	public  float speedTotal = 0.0f;
	public  float speedCount = 0.0f;


	public float Average
	{
		get
		{
			return  speedTotal / speedCount;
		}
       
	}

	internal void Clear()
	{
		speedCount = 1.0f;
		speedTotal = 0.0f;
	}




}
