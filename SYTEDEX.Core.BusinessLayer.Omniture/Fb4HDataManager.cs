using System.Collections.Generic;

namespace BluetoothLE.Core.BusinessLayer.Fb4H
{
    public class Fb4HDataManager : IFb4HDataManager
    {
        /// <summary>
        /// Summaries by their date string, as Fb4HUtils.GetDateString gives it.
        /// </summary>
        public Dictionary<string, Fb4HSummary> Summaries = new Dictionary<string, Fb4HSummary>();

        /// <summary>
        /// Returns null for a day without a summary.
        /// </summary>
        public Fb4HSummary GetFb4HSummary(string date)
        {
            Fb4HSummary summary;
            Summaries.TryGetValue(date, out summary);
            return summary;
        }
    }
}
