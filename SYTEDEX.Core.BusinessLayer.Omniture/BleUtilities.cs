namespace BluetoothLE.Core.BusinessLayer.Utilities
{
    public class BleUtilities
    {
        /// <summary>
        /// Maps the instrument's low battery code to its warning interval in minutes, or -1 for an
        /// unknown code.
        /// </summary>
        public int GetLowBatteryIntervalValue(int lowBatteryInterval)
        {
            switch (lowBatteryInterval)
            {
                case 0:
                    return 15;
                case 1:
                    return 30;
                case 2:
                    return 60;
                default:
                    return -1;
            }
        }
    }
}
