/*
 * Read side of the per-ear-side ActiveProgramInfo store, as handed to OmnitureTracker, keyed by
 * EnumEarSide.
 */
using System.Collections.Generic;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using Foundation.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.BusinessLayer.DBManager
{
    public interface IActiveProgramInfoManager
    {
        Dictionary<EnumEarSide, ActiveProgramInfo> GetLatestActiveProgramInfo();
    }
}
