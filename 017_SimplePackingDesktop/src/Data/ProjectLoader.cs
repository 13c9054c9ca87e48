/*
 * Loads project.xml from the current project directory into a new Project using the shared fonts
 * service, then refreshes that service once loading finishes.
 */
using Common;
using Common.Utils;
using System.IO;

namespace SimplePackingDesktop.Data
{
    public class ProjectLoader
    {
        public static Project LoadProject() 
        {
            string fileName = Path.Combine(Utils.CurrentProjectDir, "project.xml");
            Project res = new Project();
            res.Load(fileName, Program.FontsService);
            Program.FontsService.Refresh();
            return res;
        }
    }
}
