using System.IO;
using System.Xml.Serialization;
using Common.Utils;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// Settings of the packing slips (templates, printer, copies, automatic printing on closing),
    /// kept in workstatus_settings.xml under SPDDir.
    /// </summary>
    public class WorkStatusSettings
    {
        private static WorkStatusSettings mS_instance;

        public static string FileName => Path.Combine(Utils.SPDDir, "workstatus_settings.xml");

        /// <summary>
        /// Loaded from the file on first access; without a file every setting has its default.
        /// </summary>
        public static WorkStatusSettings Instance => mS_instance ?? (mS_instance = Load());

        public string BoxPackingListTemplate { get; set; }

        public string PalletPackingListTemplate { get; set; }

        public string PrinterName { get; set; }

        public bool IsAutomaticallyPrintsAPackingSlipOnTheBox { get; set; }

        public bool IsAutomaticallyPrintsAPackingSlipOnThePallet { get; set; }

        public int CountCopiesOnTheBox { get; set; } = 1;

        public int CountCopiesOnThePallet { get; set; } = 1;

        private static WorkStatusSettings Load()
        {
            if (!File.Exists(FileName))
                return new WorkStatusSettings();
            using (var stream = File.OpenRead(FileName))
                return (WorkStatusSettings)new XmlSerializer(typeof(WorkStatusSettings)).Deserialize(stream);
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            using (var stream = File.Create(FileName))
                new XmlSerializer(typeof(WorkStatusSettings)).Serialize(stream, this);
        }
    }
}
