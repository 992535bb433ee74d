/*
 * Plain settable holder for a Crc and a Hi name per side, plus the VcDecoupled flag.
 */
namespace Foundation.Core.BusinessLayer.DataStructures
{
    public class ConfigFile
    {
        public int CrcLeft { get; set; }

        public int CrcRight { get; set; }

        public bool VcDecoupled { get; set; }

        public string HiNameLeft { get; set; }

        public string HiNameRight { get; set; }
    }
}
