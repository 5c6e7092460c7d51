/*
 * Static conversions used across the game: an int/bool mapping for PlayerPrefs storage and three
 * display spellings for each event name. Each event switch throws for any EventEnum value outside
 * its ten cases.
 */
using System;
using UnityEngine;
using Common.InGame;

public class HelperMethod
{
	public HelperMethod() 
	{
	}

	/// <summary>
	/// Any nonzero int reads as true, so 2 or -1 give true. BoolToInt writes only 1 or 0, so a
	/// saved bool comes back unchanged.
	/// </summary>
	public static bool IntToBool(int value) { return value == 0 ? false : true; }
	public static int BoolToInt(bool value) { return value ? 1 : 0; }

	
	public static string EventEnumToString(EventEnum theEvent)
	{
		switch (theEvent)
		{
		case EventEnum.Highjump: return "HIGH JUMP";
		case EventEnum.Discus: return "DISCUS";
		case EventEnum.Longjump: return "LONG JUMP";
		case EventEnum.HundredMetres: return "100m";
		case EventEnum.Javelin: return "JAVELIN";
		case EventEnum.FifteenHundred: return "1500m";
		case EventEnum.Shotput: return "SHOT PUT";
		case EventEnum.FourHundredMetres: return "400m";
		case EventEnum.Polevault: return "POLE VAULT";
		case EventEnum.Hurdles: return "HURDLES";
		default: throw new Exception("Highscores not set up for this event");				
		}		
	}

	/// <summary>
	/// Shorter names carry trailing spaces, so DISCUS gets three. Text placed after the name then
	/// starts at a steadier position when drawn in a monospaced font.
	/// </summary>
	public static string EventEnumToStringPadded(EventEnum theEvent)
	{
		switch (theEvent)
		{
		case EventEnum.Highjump: return "HIGH JUMP";
		case EventEnum.Discus: return "DISCUS   ";
		case EventEnum.Longjump: return "LONG JUMP";
		case EventEnum.HundredMetres: return "100m     ";
		case EventEnum.Javelin: return "JAVELIN  ";
		case EventEnum.FifteenHundred: return "1500m    ";
		case EventEnum.Shotput: return "Shot Put ";
		case EventEnum.FourHundredMetres: return "400m     ";
		case EventEnum.Polevault: return "POLE VAULT";
		case EventEnum.Hurdles: return "HURDLES   ";
		default: throw new Exception("Highscores not set up for this event");
		}
	}

	/// <summary>
	/// Title-case spellings; the distance events keep the same "100m", "400m" and "1500m" forms as
	/// the upper-case version.
	/// </summary>
	public static string EventEnumToStringLowerCase(EventEnum theEvent)
	{
		switch (theEvent)
		{
		case EventEnum.Highjump: return "High Jump";
		case EventEnum.Discus: return "Discus";
		case EventEnum.Longjump: return "Long Jump";
		case EventEnum.HundredMetres: return "100m";
		case EventEnum.Javelin: return "Javelin";
		case EventEnum.FifteenHundred: return "1500m";
		case EventEnum.Shotput: return "Shot Put";
		case EventEnum.FourHundredMetres:return "400m";
		case EventEnum.Polevault: return "Pole Vault";
		case EventEnum.Hurdles: return "Hurdles";
		default: throw new Exception("Highscores not set up for this event");
		}
	}
}
