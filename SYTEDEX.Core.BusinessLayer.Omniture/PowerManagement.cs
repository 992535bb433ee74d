/*
 * Holds a low battery code, which BleUtilities turns into minutes for codes 0 to 2.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo
{
    public class PowerManagement
    {
        public int LowBatteryInterval { get; set; }
    }
}
