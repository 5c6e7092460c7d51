/*
 * Builds three aligned text columns for a pentathlon summary: event names, player one scores and
 * player two scores. Each column has a header line, five rows and a final total line, so the
 * columns match row by row.
 */
using System;
using UnityEngine;


    public class ScoreStringFormatter
    {
        internal static string CreatePentathlonSummaryStringEvents()
        {
            var s = string.Empty;

            var events = GameModeSingleton.Instance.EventList;

            s += "    Event";
            // EventList needs at least five entries, or the indexing throws.
            for (var i = 0; i < 5; i++)
            {
                s += Environment.NewLine;
                s += string.Format("{0}. {1}", i + 1, HelperMethod.EventEnumToString(events[i]));
            }
            s += Environment.NewLine;
            s += "    Total";


            return s;
        }

        public static string CreatePentathlonSummaryStringPlayerOne()
        {
            var s = string.Empty;
            var results = GameModeSingleton.Instance.PentathlonScoresPlayerOne;
            s += "Player 1";

            float total = 0f;
            for (var i = 0; i < 5; i++)
            {

                // Missing scores show as "-" and add 0 to the total. For example, results {800,
                // 650} give 800, 650, -, -, - with a total of 1450.
                var score = results.Count > i ? results[i].ToString() : "-";
                total += results.Count > i ? results[i] : 0;
                s += Environment.NewLine;
                s += string.Format("{0}", score);
            }
            s += Environment.NewLine;
            s += string.Format("{0}", total);
            return s;
         }
        
        public static string CreatePentathlonSummaryStringPlayerTwo()
        {

            var s = string.Empty;

            var results = GameModeSingleton.Instance.PentathlonScoresPlayerTwo;




            s += "Player 2";


            float total = 0f;
            for (var i = 0; i < 5; i++)
            {

                // Unfilled rows are handled the same way as for player one.
                var score = results.Count > i ? results[i].ToString() : "-";
                total += results.Count > i ? results[i] : 0;
                s += Environment.NewLine;
                s += string.Format("{0}", score);

            }
            s += Environment.NewLine;
            s += string.Format("{0}", total);
            return s;

            

        }
    }
