/*
 * Holds fixed label strings: four screen tracking names, two outcome texts for a bonding attempt,
 * and a shared preference tag.
 */
namespace SYTEDEX.Core.BusinessLayer.Omniture
{
    public class OmnitureScreenKeys
    {
        /// <summary>
        /// These are instance fields rather than constants, so a caller must create an object to
        /// read them.
        /// </summary>
        public string VoiceActivityTrackingString = "Activity Pattern";
        public string SoundExposureTrackingString = "Sound Exposure";
        public string UsageTimeTrackingString = "Usage Time";
        public string HearingLogTrackingString = "MyHearing Log";
        public string HiBondingAttemptSuccess = "successful";
        public string HiBondingAttemptFailed = "not successful";
        public string CrcSharedPreferenceTag = "CRC";
    }
}
