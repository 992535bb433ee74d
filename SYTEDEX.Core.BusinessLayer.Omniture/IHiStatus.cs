/*
 * Get-only view of the current program and its sound balance value.
 */
using Foundation.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.BusinessLayer.Communication
{
    public interface IHiStatus
    {
        Program CurrentProgram { get; }

        int CurrentSoundBalanceValue { get; }
    }
}
