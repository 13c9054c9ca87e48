/*
 * Contract for a control that is given a HonestSign instance and a project.
 */
using Common;
using HonestSign;

namespace HonestSign.Controls
{
    public interface IHonestSign
    {
        void AttachHonestSign(HonestSign honestSign, Common.Project project);
    }
}
