/*
 * An age gate that asks for a year of birth and accepts it when the implied age (current year
 * minus entered year) falls inside a band. In mixed audience mode the band starts at MinAge, and a
 * passing year is saved and the advertising underage status is refreshed. Otherwise the band
 * starts at AdultAge.
 */
using System;

namespace TelraTia.AgeGates.Challenges
{
    public class BirthYearChallenge : AgeGateChallenge
    {
        public const string NAME = "BIRTH_YEAR";

        private static class LocalizationKeys
        {
            public const string TITLE = "AGEGATE_YOB";
        }

        private const int YEAR_STRING_LENGTH = 4;

        private int m_MinAge;
        public int MinAge
        {
            get { return m_MinAge; }
            set { m_MinAge = value; }
        }

        private int m_AdultAge = 14;
        public int AdultAge
        {
            get { return m_AdultAge; }
            set { m_AdultAge = value; }
        }

        private int m_MaxAge = 114;
        public int MaxAge
        {
            get { return m_MaxAge; }
            set { m_MaxAge = value; }
        }

        private bool m_MixedAudienceChallenge;
        public bool MixedAudienceChallenge
        {
            get { return m_MixedAudienceChallenge; }
            set { m_MixedAudienceChallenge = value; }
        }

        public override void Attempt(string value, Action<eResponse> responseCallback)
        {
            // Input that is not exactly four characters is ignored: no callback is made and no
            // attempt is counted.
            if (!string.IsNullOrEmpty(value) &&
                value.Length == YEAR_STRING_LENGTH)
            {
                base.Attempt(value, responseCallback);
            }
        }

        public override void Reset()
        {
            m_Title = GetLocalizedString(LocalizationKeys.TITLE);
        }

        public override bool IsValidResponse(string input)
        {
            int currentYear = DateTime.Now.Year;
            // Attempt has already required four characters, but int.Parse throws on text that is
            // not a number.
            int year = int.Parse(input);
            // A year 20 below the current one gives 20, which passes in both modes with the
            // defaults (MinAge 0, AdultAge 14, MaxAge 114). A future year gives a negative value.
            int diff = currentYear - year;
            bool result;

            if (m_MixedAudienceChallenge)
            {
                result = diff >= m_MinAge &&
                        diff <= m_MaxAge;

                if (result)
                {
                    SaveManager.Instance.Save("BIRTHYEAR", year);
                    AdvertisementHelper.UpdateUnderageStatus();
                }
            }
            else
            {
                result = diff >= m_AdultAge &&
                        diff <= m_MaxAge;
            }

            return result;
        }
    }
}
