/*
 * Contract with a single method returning the device model as a string.
 */
namespace LanneVan.Interfaces
{
    public interface iDeviceModel
    {
        string GetDevicModel();
    }
}
