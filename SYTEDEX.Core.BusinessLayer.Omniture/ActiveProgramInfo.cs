namespace BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo
{
    /// <summary>
    /// State of one ear side's active program. The manager keys these by EnumEarSide.
    /// </summary>
    public class ActiveProgramInfo
    {
        public PowerManagement PowerManagement { get; set; }

        public UserControl UserControl { get; set; }
    }
}
