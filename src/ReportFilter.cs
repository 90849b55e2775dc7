/*
 * Carries the user's report choices as a read-only bundle: time intervals as string pairs, whether
 * empty categories show, and the sort order, all fixed by the constructor.
 */
using System;
using System.Collections.Generic;

namespace IncomeAnalyzer
{
    public class ReportFilter
    {
        /// <summary>
        /// The getter hands back this same list, so changes made through it reach every holder of
        /// the filter.
        /// </summary>
        private List<Tuple<string,string>> timeIntervals;
        private bool showEmptyCategories;
        private OrderBy orderByValue = OrderBy.Date;
        public ReportFilter( List<Tuple<string, string>> timeIntervals, bool showEmptyCategories, OrderBy orderByValue)
        {
            this.timeIntervals = timeIntervals;
            this.showEmptyCategories = showEmptyCategories;
            this.orderByValue = orderByValue;
        }

        public List<Tuple<string, string>> TimeIntervals
        {
            get { return timeIntervals; }
        }

        public bool ShowEmptyCategories
        {
            get { return showEmptyCategories; }
        }

        public OrderBy OrderByValue
        {
            get { return orderByValue; }
        }

    }
}
