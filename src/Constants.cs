/// <summary>
/// Holds project-wide constants: a 1024x768 reference screen with its halves (512 and 384), the
/// selector button size, and the x offset that centres such a button, (1024 - 438) / 2 = 293. The
/// stroke limits run from 60 up to 768, which equals the screen height, alongside a threshold of 36
/// for negative touch responses. The remaining strings are storage keys: a saved-game flag and, for
/// each event, one key for score values and one for score strings. These keys and the mode-change
/// delay are static fields, not const, so code can reassign them at run time.
/// </summary>
public class Constants{
	public const	int		ScreenWidth				= 1024;
	public const	int		ScreenWidthHalf			= 512;

	public const	int		ScreenHeight			= 768;
	public const	int		ScreenHeightHalf		= 384;

	public const	float		selectorButtonHeight	= 156;
	public const	float		selectorButtonWidth		= 438;
	public const	float		XPositionForButtonInMiddle = 293;

	public const float StrokeLengthMinimum = 60;
	public const float StrokeLengthMaximum = 768;
	public const float ThresholdForNegativeTouchResponses = 36;


	public static string SavedGameIsPresent = "SavedGameIsPresent";

	public static string highjumpScoreValuesKey = "HighjumpScoreValues";
	public static string highjumpScoreStringKey = "HighjumpScoreStrings";

	public static string discusScoreValuesKey = "DiscusScoreValues";
	public static string discusScoreStringKey = "DiscusScoreStrings";
	
	public static string LongjumpScoreValuesKey = "LongjumpScoreValues";
	public static string LongjumpScoreStringKey = "LongjumpScoreStrings";
	
	public static string HundredMetresScoreValuesKey = "HundredMetresScoreValues";
	public static string HundredMetresScoreStringKey = "HundredMetresScoreStrings";
	
	public static string JavelinScoreValuesKey = "JavelinScoreValues";
	public static string JavelinScoreStringKey = "JavelinScoreStrings";
	
	public static string FifteenHundredScoreValuesKey = "FifteenHundredScoreValues";
	public static string FifteenHundredScoreStringKey = "FifteenHundredScoreStrings";
	
	public static string FourHundredScoreValuesKey = "FourHundredScoreValues";
	public static string FourHundredScoreStringKey = "FourHundredScoreStrings";

	public static string shotputScoreValuesKey = "ShotputScoreValues";
	public static string shotputScoreStringKey = "ShotputScoreStrings";

	public static string HurdlesScoreValuesKey = "HurdlesScoreValues";
	public static string HurdlesScoreStringKey = "HurdlesScoreStrings";

	public static string PolevaultScoreValuesKey = "PolevaultScoreValues";
	public static string PolevaultScoreStringKey = "PolevaultScoreStrings";

	public static float JustChangedModeDelay = 0.5f;
}
