namespace TelraTia.AgeGates.Challenges
{
    /// <summary>
    /// The birth-year gate of a game for a mixed audience: any age from MinAge to MaxAge passes,
    /// and the accepted year is saved and sets the player's under-age status for ads.
    /// </summary>
    public class MixedAudienceChallenge : BirthYearChallenge
    {
        public MixedAudienceChallenge()
        {
            base.MixedAudienceChallenge = true;
        }
    }
}
