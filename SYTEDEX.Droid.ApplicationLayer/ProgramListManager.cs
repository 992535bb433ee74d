namespace SYTEDEX.Droid.UILayer
{
    public class ProgramListManager
    {
        /// <summary>
        /// The name resources of the programs, by program name label.
        /// </summary>
        private static readonly int[] ProgramNameResources =
        {
            Resource.String.ProgramNameUniversal,
            Resource.String.ProgramNameNoisyEnvironment,
            Resource.String.ProgramNameMusic
        };

        public int GetNameResource(int programNameLabel)
        {
            return ProgramNameResources[programNameLabel];
        }
    }
}
