/*
 * Persists marking-code orders in a LiteDB file and mirrors them in an in-memory list. Reading
 * Items reloads the list from the file, while Add, Remove and Update find the cached entry by
 * OrderId, write to the file, then patch the list in place. Each call opens and disposes its own
 * database handle, so no connection stays open between calls.
 */
using DevExpress.Utils.Extensions;
using LiteDB;
using System.Collections.Generic;
using System.Linq;

namespace HonestSign.Models
{
    public class MarkingCodesOrderCollection
    {
        /// <summary>
        /// Cache of stored orders. Items returns this same instance, so a caller holding it sees it
        /// cleared and refilled on every later read of Items.
        /// </summary>
        private List<MarkingCodesOrder> m_markingCodesOrders;
        private string m_dbpath;

        public MarkingCodesOrderCollection(string dbpath)
        {
            m_markingCodesOrders = new List<MarkingCodesOrder>();
            m_dbpath = dbpath;
            LoadFromDB();
        }

        public List<MarkingCodesOrder> Items
        {
            get
            {
                // Reloading on every get means any in-memory change to the list is replaced by
                // what the file currently holds.
                LoadFromDB();
                return m_markingCodesOrders;
            }
        }

        private void LoadFromDB()
        {
            m_markingCodesOrders.Clear();
            using (var db = new LiteDatabase(m_dbpath))
            {
                // GetCollection without a name derives it from the type, so every
                // MarkingCodesOrder record shares one collection in the file.
                db.GetCollection<MarkingCodesOrder>().FindAll().ForEach(x => m_markingCodesOrders.Add(x));
            }
        }

        public void Add(MarkingCodesOrder markingCodesOrder)
        {
            // OrderId alone decides insert or replace. The check runs against the cache as of the
            // last load or change, not against the file.
            var _e = m_markingCodesOrders.FirstOrDefault(x => x.OrderId == markingCodesOrder.OrderId);
            if (_e == null)
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    db.GetCollection<MarkingCodesOrder>().Insert(markingCodesOrder);
                    m_markingCodesOrders.Add(markingCodesOrder);
                }
            }
            else
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    // LiteDB updates by document key, so the incoming order takes the stored Id.
                    // For example, if the cached order "A" has Id g1, a new object for "A" gets
                    // g1, overwrites that record and takes its list slot.
                    markingCodesOrder.Id = _e.Id;
                    db.GetCollection<MarkingCodesOrder>().Update(markingCodesOrder);
                    var index = m_markingCodesOrders.IndexOf(_e);
                    m_markingCodesOrders[index] = markingCodesOrder;
                }
            }
        }

        public void Remove(MarkingCodesOrder markingCodesOrder)
        {
            var _e = m_markingCodesOrders.FirstOrDefault(x => x.OrderId == markingCodesOrder.OrderId);
            if (_e != null)
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    db.GetCollection<MarkingCodesOrder>().Delete(markingCodesOrder.Id);
                    m_markingCodesOrders.Remove(_e);
                }
            }
        }

        public void Update(MarkingCodesOrder markingCodesOrder)
        {
            // Unlike Add, an OrderId with no cached match is ignored rather than inserted.
            var _e = m_markingCodesOrders.FirstOrDefault(x => x.OrderId == markingCodesOrder.OrderId);
            if (_e != null)
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    markingCodesOrder.Id = _e.Id;
                    db.GetCollection<MarkingCodesOrder>().Update(markingCodesOrder);
                    var index = m_markingCodesOrders.IndexOf(_e);
                    m_markingCodesOrders[index] = markingCodesOrder;
                }
            }
        }
    }
}
