/*
 * One side's Vc position, tinnitus Vc and IntelliZoom values, held in ActiveProgramInfo.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo
{
    public class UserControl
    {
        public int CurrentVcPosition { get; set; }

        public int TinnitusVc { get; set; }

        public int IntelliZoom { get; set; }
    }
}
