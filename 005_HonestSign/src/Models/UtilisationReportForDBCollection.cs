/*
 * Stores utilisation report results in a LiteDB file and keeps a list copy for lookups. Items
 * rebuilds that list from the file on each read. Add, Remove and Update locate the cached report
 * by ReportId and then write to the file before adjusting the list. No database handle outlives a
 * single call.
 */
using DevExpress.Utils.Extensions;
using LiteDB;
using System.Collections.Generic;
using System.Linq;

namespace HonestSign.Models
{
    /// <summary>
    /// Результат формирования отчета ОСВ
    /// </summary>
    public class UtilisationReportForDBCollection
    {
        /// <summary>
        /// Shared with callers through Items. A read of Items clears this instance and reloads it,
        /// so earlier references see the refreshed contents.
        /// </summary>
        private List<UtilisationReportForDB> m_utilisationReportForDBs;
        private string m_dbpath;

        public UtilisationReportForDBCollection(string dbpath)
        {
            m_utilisationReportForDBs = new List<UtilisationReportForDB>();
            m_dbpath = dbpath;
            // The first load happens here so that the ReportId lookups work before anyone reads
            // Items.
            LoadFromDB();
        }

        public List<UtilisationReportForDB> Items
        {
            get
            {
                // Any unsaved change made through the returned list is lost here, because the list
                // is refilled from the file.
                LoadFromDB();
                return m_utilisationReportForDBs;
            }
        }

        private void LoadFromDB()
        {
            m_utilisationReportForDBs.Clear();
            using (var db = new LiteDatabase(m_dbpath))
            {
                // GetCollection without a name uses the type name, so every UtilisationReportForDB
                // record lands in the same collection.
                db.GetCollection<UtilisationReportForDB>().FindAll().ForEach(x => m_utilisationReportForDBs.Add(x));
            }
        }

        /// <summary>
        /// ReportId decides between insert and replace. LiteDB matches Update by Id, so a
        /// replacement takes the Id of the stored record. A null ReportId matches any cached
        /// report that also has a null ReportId.
        /// </summary>
        public void Add(UtilisationReportForDB utilisationReportForDB)
        {
            var _e = m_utilisationReportForDBs.FirstOrDefault(x => x.ReportId == utilisationReportForDB.ReportId);
            if (_e == null)
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    db.GetCollection<UtilisationReportForDB>().Insert(utilisationReportForDB);
                    m_utilisationReportForDBs.Add(utilisationReportForDB);
                }
            }
            else
            {
                utilisationReportForDB.Id = _e.Id;
                using (var db = new LiteDatabase(m_dbpath))
                {
                    db.GetCollection<UtilisationReportForDB>().Update(utilisationReportForDB);
                    var index = m_utilisationReportForDBs.IndexOf(_e);
                    // For example, if the cached report "R1" has Id g1, the incoming "R1" gets g1,
                    // overwrites that record and takes the same list position.
                    m_utilisationReportForDBs[index] = utilisationReportForDB;
                }
            }
        }

        public void Remove(UtilisationReportForDB utilisationReportForDB)
        {
            // If no cached report has this ReportId, neither the file nor the list changes.
            var _e = m_utilisationReportForDBs.FirstOrDefault(x => x.ReportId == utilisationReportForDB.ReportId);
            if (_e != null)
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    db.GetCollection<UtilisationReportForDB>().Delete(utilisationReportForDB.Id);
                    m_utilisationReportForDBs.Remove(_e);
                }
            }
        }

        public void Update(UtilisationReportForDB utilisationReportForDB)
        {
            // Matching follows the same ReportId rule as Add, but a report with no match is
            // ignored rather than inserted.
            var _e = m_utilisationReportForDBs.FirstOrDefault(x => x.ReportId == utilisationReportForDB.ReportId);
            if (_e != null)
            {
                // The stored Id is needed because LiteDB picks the record to overwrite by Id.
                utilisationReportForDB.Id = _e.Id;
                using (var db = new LiteDatabase(m_dbpath))
                {
                    db.GetCollection<UtilisationReportForDB>().Update(utilisationReportForDB);
                    var index = m_utilisationReportForDBs.IndexOf(_e);
                    m_utilisationReportForDBs[index] = utilisationReportForDB;
                }
            }
        }

    }
}
