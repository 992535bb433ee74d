/*
 * Get-only view of the firmware revision string.
 */
namespace BluetoothLE.Core.BusinessLayer.Manager
{
    public interface IDeviceInformationManager
    {
        string FirmwareRevision { get; }
    }
}
