/*
 * Holds fixed GUI layout rectangles and position helpers in one screen coordinate space. Some
 * rectangles are computed during static initialisation with GetCenterPosX and GetTextPosY, which
 * read Constants.ScreenWidthHalf at that moment.
 */
using UnityEngine;

namespace iPadCommon
{
    public class ResConstants
    {
        public static Rect PlayerNameText = new Rect(914f, -3f, 50f, 15f);
        public static Rect EventNameText = new Rect(497, 18, 20, 30);

        public static Rect DistanceStringText = new Rect(929f, 75f, 50, 15);
        public static Rect DistanceStringTextLeft = new Rect(864f, 75f, 50, 15);

        public static float SummaryPauseBackgroundYval = 144;
        public static float SummaryPauseBackgroundWidth = 381.27f;
        public static float SummaryPauseBackgroundHeight = 381.6f;

        /// <summary>
        /// This uses the same y, width and height as the three SummaryPauseBackground fields, with
        /// the offset as x.
        /// </summary>
        public static Rect GetSummaryPauseBackground(float Offset)
        {
            return new Rect(Offset, 144, 381.27f, 381.6f);
        }

        public static Rect SummaryPlayerOneText = new Rect(120, 0, 100, 50);
        public static Rect SummaryPlayerOneTotal = new Rect(140, 310, 120, 30);

        public static Rect SummaryPlayerTwoText = new Rect(120, 0, 100, 50);
        public static Rect SummaryPlayerTwoTotal = new Rect(140, 310, 120, 30);

        public static Rect TutorialPictureTouchToContinue =  new Rect(668f, 100f, 258f,137f);
        public static Rect TutorialPictureSwipeStart = new Rect(ResConstants.GetCenterPosX(526f), 200f, 526f, 107f);
        public static Rect TutorialPicturesSwipeToRun = new Rect(800f, 100f, 107f, 517f); 

        /// <summary>
        /// Rows are stacked 60 apart: i=0 gives y 50 and i=2 gives y 170.
        /// </summary>
        public static Rect GetJumpouterLights(int i)
        {
            return new Rect(25f, 50 + 60 * i, 32f, 32f);
        }

        public static Rect GetRedGreenLights(int i)
        {
            // The 14-pixel light sits centred inside the 32-pixel frame, inset by (32-14)/2 = 9.
            // That makes x 25+9 = 34 and y 50+9 = 59 for i=0.
            return new Rect(34f, 59 + 60 * i, 14f, 14f);
        }

        public static Rect GetStringLights(int i)
        {
            return new Rect(130f, 42 + 60 * i, 100f, 30f);
        }

        public static Rect TutorialTextSwipeStart = new Rect(ResConstants.GetCenterPosX(328f), ResConstants.GetTextPosY(68f), 328f, 68f);
        public static Rect TutorialTextSwipeStartCountdown = new Rect(ResConstants.GetCenterPosX(442f), ResConstants.GetTextPosY(68f), 442f, 68f);
        public static Rect TutorialTextSwipeToRun = new Rect(ResConstants.GetCenterPosX(292f), ResConstants.GetTextPosY(107f), 292f, 107f);

        /// <summary>
        /// The text's bottom edge sits at 668, so a height of 68 gives y 600. The discus and
        /// shotput variant uses 718 instead.
        /// </summary>
        public static float GetTextPosY(float heightOfText) { return 668 - heightOfText; }
        public static float GetTextPosYDiscusShotput(float heightOfText) { return 718 - heightOfText; }

        /// <summary>
        /// A width of 328 gives x equal to half the screen width minus 164.
        /// </summary>
        public static float GetCenterPosX(float width) { return Constants.ScreenWidthHalf - width * 0.5f; }
        public static float GetCenterPosY(float height) { return Constants.ScreenHeightHalf - height * 0.5f; }

    }

}
