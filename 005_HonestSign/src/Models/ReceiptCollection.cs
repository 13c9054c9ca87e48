/*
 * Persists withdrawal-from-circulation receipts in a LiteDB file and caches them in a list. Items
 * reloads the cache from the file on every read. Add either inserts or replaces, while Remove and
 * Update act only on a receipt already in the cache. Every operation opens and disposes its own
 * database handle.
 */
using DevExpress.Utils.Extensions;
using LiteDB;
using System.Collections.Generic;
using System.Linq;

namespace HonestSign.Models
{
    public class ReceiptCollection
    {
        /// <summary>
        /// The list instance handed out by Items. Each read of Items clears it and refills it from
        /// the file.
        /// </summary>
        private List<Receipt> m_receipts;
        private string m_dbpath;

        public ReceiptCollection(string dbpath)
        {
            m_receipts = new List<Receipt>();
            m_dbpath = dbpath;
            // Fills the cache up front, because the Add, Remove and Update lookups read only the
            // list and never query the file.
            LoadFromDB();
        }

        public List<Receipt> Items
        {
            get
            {
                LoadFromDB();
                return m_receipts;
            }
        }

        private void LoadFromDB()
        {
            m_receipts.Clear();
            using (var db = new LiteDatabase(m_dbpath))
            {
                // All Receipt records sit in one collection whose name LiteDB derives from the
                // type.
                db.GetCollection<Receipt>().FindAll().ForEach(x => m_receipts.Add(x));
            }
        }

        /// <summary>
        /// Matching is by Identifier, which only code in this assembly can set. The replacement
        /// takes the stored Id, because LiteDB updates by Id.
        /// </summary>
        public void Add(Receipt receipt)
        {
            var _e = m_receipts.FirstOrDefault(x => x.Identifier == receipt.Identifier);
            if (_e == null)
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    db.GetCollection<Receipt>().Insert(receipt);
                    m_receipts.Add(receipt);
                }
            }
            else
            {
                receipt.Id = _e.Id;
                using (var db = new LiteDatabase(m_dbpath))
                {
                    db.GetCollection<Receipt>().Update(receipt);
                    var index = m_receipts.IndexOf(_e);
                    // Replacing the list slot keeps the cached order and avoids a duplicate entry
                    // for the same Identifier.
                    m_receipts[index] = receipt;
                }
            }
        }

        public void Remove(Receipt receipt)
        {
            // A receipt whose Identifier is not cached is skipped, and the file is not touched.
            var _e = m_receipts.FirstOrDefault(x => x.Identifier == receipt.Identifier);
            if (_e != null)
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    db.GetCollection<Receipt>().Delete(receipt.Id);
                    m_receipts.Remove(_e);
                }
            }
        }

        public void Update(Receipt receipt)
        {
            // A missing Identifier makes this a no-op, whereas Add would insert the receipt.
            var _e = m_receipts.FirstOrDefault(x => x.Identifier == receipt.Identifier);
            if (_e != null)
            {
                receipt.Id = _e.Id;
                using (var db = new LiteDatabase(m_dbpath))
                {
                    db.GetCollection<Receipt>().Update(receipt);
                    var index = m_receipts.IndexOf(_e);
                    m_receipts[index] = receipt;
                }
            }
        }
    }
}
