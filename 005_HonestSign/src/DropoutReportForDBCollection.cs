/*
 * Keeps an in-memory list of dropout report records mirrored against a LiteDB file, and opens the
 * database anew for each operation. Reports are matched by ReportId, not by Id. Add inserts a
 * record with an unknown ReportId and overwrites one with a known ReportId, Update only overwrites
 * known ones, and Remove deletes. Reading Items reloads the whole list from the file first, so
 * changes written through other instances show up there.
 */
using DevExpress.Utils.Extensions;
using LiteDB;
using System.Collections.Generic;
using System.Linq;

namespace HonestSign
{
   public class DropoutReportForDBCollection
    {
        /// <summary>
        /// The same list instance is returned by Items and is cleared and refilled on each reload,
        /// so callers holding it see its contents change.
        /// </summary>
        private List<DropoutReportForDB> m_dropoutReportForDBs;
        private string m_dbpath;

        public DropoutReportForDBCollection(string dbpath) 
        {
            m_dropoutReportForDBs = new List<DropoutReportForDB>();
            m_dbpath = dbpath;

            LoadFromDB();
        }

        public List<DropoutReportForDB> Items
        {
            get
            {
                // Every read of Items costs a full database read.
                LoadFromDB();
                return m_dropoutReportForDBs;
            }
        }
        
        private void LoadFromDB()
        {
            m_dropoutReportForDBs.Clear();

            using (var db = new LiteDatabase(m_dbpath))
            {
                var results = db.GetCollection<DropoutReportForDB>().FindAll();

                results.ForEach(x =>
                {
                    m_dropoutReportForDBs.Add(x);
                });
            }
        }

        public void Add(DropoutReportForDB dropoutReportForDB)
        {
            // The lookup uses the cache as of the last load, so a ReportId stored since then by
            // another instance is not found and gets inserted again.
            var report = m_dropoutReportForDBs.FirstOrDefault(x => x.ReportId == dropoutReportForDB.ReportId);

            if (report == null)
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    var collection = db.GetCollection<DropoutReportForDB>();
                    collection.Insert(dropoutReportForDB);
                    m_dropoutReportForDBs.Add(dropoutReportForDB);
                }
            }
            else
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    var collection = db.GetCollection<DropoutReportForDB>();
                    // Update uses Id, so the stored report's Id is carried over to the new object
                    // first.
                    dropoutReportForDB.Id = report.Id;
                    collection.Update(dropoutReportForDB);

                    // The new object takes the old one's place at the same index, so the list
                    // order is kept.
                    var index = m_dropoutReportForDBs.IndexOf(report);
                    m_dropoutReportForDBs[index] = dropoutReportForDB;
                }
            }
        }
        public void Remove(DropoutReportForDB dropoutReportForDB)
        {
            var report = m_dropoutReportForDBs.FirstOrDefault(x => x.ReportId == dropoutReportForDB.ReportId);

            if (report != null)
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    var collection = db.GetCollection<DropoutReportForDB>();
                    collection.Delete(dropoutReportForDB.Id);
                    m_dropoutReportForDBs.Remove(report);
                }
            }
        }

        public void Update(DropoutReportForDB dropoutReportForDB)
        {
            var report = m_dropoutReportForDBs.FirstOrDefault(x => x.ReportId== dropoutReportForDB.ReportId);

            if (report != null)
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    var collection = db.GetCollection<DropoutReportForDB>();
                    // As in Add, the stored Id is copied over before writing; when the ReportId is
                    // unknown, neither the file nor the list changes.
                    dropoutReportForDB.Id = report.Id;
                    collection.Update(dropoutReportForDB);

                    var index = m_dropoutReportForDBs.IndexOf(report);
                    m_dropoutReportForDBs[index] = dropoutReportForDB;
                }
            }
        }
    }
}
