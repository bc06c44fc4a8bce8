/*
 * Contract with a single parameterless Init method returning nothing.
 */
namespace Tellenex.Xam.Controls.Interfaces
{
    public interface IConfigService
    {
        void Init();
    }
}
