using System.Collections.Generic;
using System;
namespace IncomeAnalyzer
{
    /// <summary>
    /// Source of a time interval. This can be an aggregated value or bar in a chart.
    /// </summary>
    public interface ITimeIntervalSource
    {
        /// <summary>
        /// Each tuple pairs two strings describing one interval of the current view.
        /// </summary>
        List<Tuple<string, string>> GetTimeIntervals();

        /// <summary>
        /// Empties the shown content; UpdateContent is needed to fill it again.
        /// </summary>
        void Clear();

        /// <summary>
        /// Rebuilds the content for the interval now selected, and is called after stepping.
        /// </summary>
        void UpdateContent();

        /// <summary>
        /// Moves the view back one step. Ex. that moves the view one year back.
        /// </summary>
        void ShowPreviousInterval();

        /// <summary>
        /// Moves the view forward one step. Ex. that moves the view one year ahead.
        /// </summary>
        void ShowNextInterval();
    }
}
