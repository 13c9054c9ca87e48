/*
 * Persists daily records of goods put into circulation in a LiteDB file, with an in-memory mirror.
 * Items reloads the whole list from the file on each read. Add, Remove and Update look up the
 * cached record by Identifier, which is kept out of the JSON, then change the file and the list
 * together. A database handle is opened and disposed inside each operation.
 */
using Melvania.Logs;
using DevExpress.Utils.Extensions;
using LiteDB;
using System.Collections.Generic;
using System.Linq;

namespace HonestSign.Models
{
    public class PuttingIntoCirculationCollection
    {
        /// <summary>
        /// The same list instance is returned by Items and rebuilt there on each read, so outside
        /// references see it cleared and refilled.
        /// </summary>
        private List<PuttingIntoCirculation> m_puttingIntoCirculations;
        private string m_dbpath;


        public PuttingIntoCirculationCollection(string dbpath)
        {
            m_puttingIntoCirculations = new List<PuttingIntoCirculation>();
            m_dbpath = dbpath;
            // Loads once at construction so that Add, Remove and Update have a cache to match
            // against even before Items is read.
            LoadFromDB();
        }

        public List<PuttingIntoCirculation> Items
        {
            get
            {
                LoadFromDB();
                return m_puttingIntoCirculations;
            }
        }

        private void LoadFromDB()
        {
            m_puttingIntoCirculations.Clear();
            using (var db = new LiteDatabase(m_dbpath))
            {
                db.GetCollection<PuttingIntoCirculation>().FindAll().ForEach(x => m_puttingIntoCirculations.Add(x));
            }
        }

        public void Add(PuttingIntoCirculation puttingIntoCirculation)
        {
            // Identifier decides insert or replace. Two records whose Identifier is null match
            // each other, so a second one with a null Identifier replaces the first instead of
            // being added.
            var _e = m_puttingIntoCirculations.FirstOrDefault(x => x.Identifier == puttingIntoCirculation.Identifier);
            if (_e == null)
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    db.GetCollection<PuttingIntoCirculation>().Insert(puttingIntoCirculation);
                    m_puttingIntoCirculations.Add(puttingIntoCirculation);
                }
            }
            else
            {
                // The stored Id is copied before the write because LiteDB finds the record to
                // overwrite by its Id.
                puttingIntoCirculation.Id = _e.Id;
                using (var db = new LiteDatabase(m_dbpath))
                {
                    db.GetCollection<PuttingIntoCirculation>().Update(puttingIntoCirculation);
                    var index = m_puttingIntoCirculations.IndexOf(_e);
                    // Putting the new object in the old slot keeps the list order and stops the
                    // cache from holding two entries for one Identifier.
                    m_puttingIntoCirculations[index] = puttingIntoCirculation;
                }
            }
        }

        public void Remove(PuttingIntoCirculation puttingIntoCirculation)
        {
            // Nothing happens when no cached record has this Identifier.
            var _e = m_puttingIntoCirculations.FirstOrDefault(x => x.Identifier == puttingIntoCirculation.Identifier);
            if (_e != null)
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    db.GetCollection<PuttingIntoCirculation>().Delete(puttingIntoCirculation.Id);
                    m_puttingIntoCirculations.Remove(_e);
                }
            }
        }

        public void Update(PuttingIntoCirculation puttingIntoCirculation)
        {
            // Unlike Add, an unknown Identifier is ignored here rather than inserted.
            var _e = m_puttingIntoCirculations.FirstOrDefault(x => x.Identifier == puttingIntoCirculation.Identifier);
            if (_e != null)
            {
                puttingIntoCirculation.Id = _e.Id;
                using (var db = new LiteDatabase(m_dbpath))
                {
                    db.GetCollection<PuttingIntoCirculation>().Update(puttingIntoCirculation);
                    var index = m_puttingIntoCirculations.IndexOf(_e);
                    m_puttingIntoCirculations[index] = puttingIntoCirculation;
                }
            }
        }
    }
}
