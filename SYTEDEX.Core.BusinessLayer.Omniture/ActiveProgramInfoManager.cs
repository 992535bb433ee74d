/*
 * Holds the latest ActiveProgramInfo for each ear side in a public dictionary that callers fill
 * directly. GetLatestActiveProgramInfo returns that same dictionary, not a copy, so later changes
 * show through it.
 */
using System.Collections.Generic;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using Foundation.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.BusinessLayer.DBManager
{
    public class ActiveProgramInfoManager : IActiveProgramInfoManager
    {
        public Dictionary<EnumEarSide, ActiveProgramInfo> LatestActiveProgramInfo = new Dictionary<EnumEarSide, ActiveProgramInfo>();

        public Dictionary<EnumEarSide, ActiveProgramInfo> GetLatestActiveProgramInfo()
        {
            return LatestActiveProgramInfo;
        }
    }
}
