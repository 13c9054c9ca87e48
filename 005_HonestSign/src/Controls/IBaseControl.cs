/*
 * Layers control contracts: each control can be initialized and deinitialized, project controls
 * also receive a Project, and HonestSign controls also receive a HonestSign.
 */
using Common;

namespace HonestSign.Controls
{
    public interface IBaseControl
    {
        void Initialize();
        void Deinitialize();
    }

    public interface IProjectBaseControl : IBaseControl
    {
        void AttachProject(Project project);
    }

    public interface IHonestSignControl : IProjectBaseControl, IBaseControl {
        void AttachHonestSign(HonestSign honestSign);
    }
}
