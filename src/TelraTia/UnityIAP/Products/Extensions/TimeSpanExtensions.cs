/*
 * Converts a TimeSpan to whole months or years by dividing its total days by an average month or
 * year length and truncating toward zero.
 */
using System;

namespace TelraTia.UnityIAP.Products.Extensions
{
    public static class TimeSpanExtensions
    {
        private const float AVERAGE_DAYS_PER_MONTH = 30.4368749f;
        private const float AVERAGE_DAYS_PER_YEAR = 365.242493f;

        public static int GetTotalMonths(this TimeSpan timeSpan)
        {
            // For example, 61 days gives about 2.004 months, which truncates to 2, while 60 days
            // gives 1.
            int totalMonths =(int)(timeSpan.TotalDays / 30.4368743896484);
            
            return totalMonths;
            
        }

        public static int GetTotalYears( this TimeSpan timeSpan)
        {
            int totalYears = (int)(timeSpan.TotalDays / 365.242492675781);

            return totalYears;
        }
    }
}
