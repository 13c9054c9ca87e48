/*
 * Names an installed printer and its horizontal resolution, as read from WMI's Win32_Printer class
 * by GetInstalledPrinters. Equals compares by name only, and ToString shows the name.
 */
using System.Management;

namespace SimplePackingDesktop
{
    public class SPPrinter
    {
        public string Name { get; private set; }

        public int DPI { get; private set; }

        public SPPrinter(string name, int dpi)
        {
            Name = name;
            DPI = dpi;
        }

        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            return obj is SPPrinter printer && Name.Equals(printer.Name);
        }

        public static List<SPPrinter> GetInstalledPrinters()
        {
            List<SPPrinter> printers = new List<SPPrinter>();
            // Returns one ManagementObject per installed printer, and Name and
            // HorizontalResolution are read from each.
            string query = "SELECT * from Win32_Printer";
            ManagementScope scope = new ManagementScope(ManagementPath.DefaultPath);
            SelectQuery selectQuery = new SelectQuery(query);
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, selectQuery))
            {
                using (ManagementObjectCollection collection = searcher.Get())
                {
                    foreach (ManagementObject item in collection)
                    {
                        string name = (string)item.Properties["Name"].Value;
                        // Convert.ToInt32 turns a null resolution into 0, so such a printer gets
                        // DPI 0.
                        int dpi = Convert.ToInt32(item.Properties["HorizontalResolution"].Value);
                        SPPrinter printer = new SPPrinter(name, dpi);
                        printers.Add(printer);
                    }
                }
            }
            return printers;
        }

        public override int GetHashCode()
        {
            int hashCode = -1929297274;
            // Combines the name and DPI hashes with a fixed seed and multiplier. Overflow wraps
            // because C# arithmetic is unchecked by default.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
            hashCode = hashCode * -1521134295 + DPI.GetHashCode();
            return hashCode;
        }
    }
}
