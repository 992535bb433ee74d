/*
 * Holds the firmware revision string, which is null until a caller sets it.
 */
namespace BluetoothLE.Core.BusinessLayer.Manager
{
    public class DeviceInformationManager : IDeviceInformationManager
    {
        public string FirmwareRevision { get; set; }
    }
}
