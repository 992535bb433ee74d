/*
 * Holds the current program, null until set, and its sound balance value.
 */
using Foundation.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.BusinessLayer.Communication
{
    public class HiStatus : IHiStatus
    {
        public Program CurrentProgram { get; set; }

        public int CurrentSoundBalanceValue { get; set; }
    }
}
