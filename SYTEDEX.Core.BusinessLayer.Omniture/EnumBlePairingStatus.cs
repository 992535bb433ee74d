/*
 * Outcomes of a pairing attempt. Success is the default value.
 */
namespace BluetoothLE.Core.BusinessLayer.Communication
{
    public enum EnumBlePairingStatus
    {
        Success,
        Failure,
        Timeout
    }
}
