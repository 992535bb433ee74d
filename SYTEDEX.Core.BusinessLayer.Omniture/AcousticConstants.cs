namespace Acoustic.Core.BusinessLayer.ToneGeneration
{
    public static class AcousticConstants
    {
        /// <summary>
        /// The broadcast gains, low, medium and high.
        /// </summary>
        public static readonly float[] GainArray = { 0.25f, 0.5f, 1.0f };
    }
}
