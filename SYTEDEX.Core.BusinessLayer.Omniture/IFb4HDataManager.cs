/*
 * Looks up an Fb4H summary by its yyyy-MM-dd date string.
 */
namespace BluetoothLE.Core.BusinessLayer.Fb4H
{
    public interface IFb4HDataManager
    {
        Fb4HSummary GetFb4HSummary(string date);
    }
}
