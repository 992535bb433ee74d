/*
 * A program's Vc and tinnitus values for each side, its sound control shape, and a name label that
 * indexes ProgramListManager's name resources.
 */
namespace Foundation.Core.BusinessLayer.DataStructures
{
    public class Program
    {
        public int VcValueLeft { get; set; }

        public int VcValueRight { get; set; }

        public int TinnitusValueLeft { get; set; }

        public int TinnitusValueRight { get; set; }

        public int SoundControlShape { get; set; }

        public int ProgramNameLabel { get; set; }
    }
}
