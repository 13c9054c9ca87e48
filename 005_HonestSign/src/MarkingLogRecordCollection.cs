/*
 * Keeps a log of marking records in a LiteDB file, mirrored by an observable in-memory list. The
 * constructor reads every stored record once. After that, Add, Remove and Update look the record
 * up in the list by its decoded code, then change the database before the list, so bound views
 * follow each change. Each call opens the database file by path and closes it before returning.
 */
using System;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

using System.ComponentModel;
using LiteDB;

namespace HonestSign
{
    public class MarkingLogRecordCollection
    {
        /// <summary>
        /// Bound views see changes to this list; it holds the records loaded at construction plus
        /// those changed through this class.
        /// </summary>
        private ObservableCollection<MarkingLogRecord> m_markingLogRecords;
        public ObservableCollection<MarkingLogRecord> Items => m_markingLogRecords;

        private String m_dbpath;

        public MarkingLogRecordCollection(String honestSignDatabasePath)
        {
            m_dbpath = honestSignDatabasePath;

            m_markingLogRecords = new ObservableCollection<MarkingLogRecord>();

            // Reads every stored record; a file with no records gives an empty list.
            using(var db = new LiteDatabase(m_dbpath))
            {
                var col = db.GetCollection<MarkingLogRecord>();

                foreach(var item in col.FindAll())
                {
                    m_markingLogRecords.Add(item);
                }
            }
        }

        public void Add(MarkingLogRecord markingLogRecord)
        {
            // A record whose code is already listed is ignored without error, so each code is
            // logged once; the check decodes CodeBase64 of every listed record.
            var exists = m_markingLogRecords.FirstOrDefault(x => x.Code == markingLogRecord.Code);

            if (exists == null)
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    var col = db.GetCollection<MarkingLogRecord>();

                    col.Insert(markingLogRecord);

                    m_markingLogRecords.Add(markingLogRecord);
                }
            }
        }
        public void Remove(MarkingLogRecord markingLogRecord)
        {
            var exists = m_markingLogRecords.FirstOrDefault(x => x.Code == markingLogRecord.Code);

            if (exists != null)
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    var col = db.GetCollection<MarkingLogRecord>();

                    // The database row is chosen by the passed record's Id, while the list entry
                    // is chosen by code.
                    col.Delete(markingLogRecord.Id);

                    m_markingLogRecords.Remove(exists);
                }
            }
        }
        public void Update(MarkingLogRecord markingLogRecord)
        {
            var exists = m_markingLogRecords.FirstOrDefault(x => x.Code == markingLogRecord.Code);

            if (exists != null)
            {
                using (var db = new LiteDatabase(m_dbpath))
                {
                    var col = db.GetCollection<MarkingLogRecord>();

                    col.Update(markingLogRecord);

                    // Assigning by index keeps the record's position and raises a replace
                    // notification rather than a remove followed by an add.
                    var i = m_markingLogRecords.IndexOf(exists);
                    m_markingLogRecords[i] = markingLogRecord;
                }
            }
        }
    }

    public class MarkingLogRecord
    {
        public Guid Id { get; set; }

        /// <summary>
        /// XML serialization writes only DateTimeTicks; this property rebuilds the DateTime from
        /// those ticks.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [DisplayName("Дата и время")]
        public DateTime DateTime { get { return new DateTime(DateTimeTicks); } set { DateTimeTicks = value.Ticks; } }
        public long DateTimeTicks { get; set; }

        /// <summary>
        /// The code is kept as Base64 of its UTF-8 bytes: "AB" becomes bytes 41 42 and CodeBase64
        /// "QUI=", and the getter reverses this on each read.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [DisplayName("Код")]
        public string Code
        {
            get
            {
                var bytes = System.Convert.FromBase64String(CodeBase64);
                return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }
            set
            {
                var bytes = Encoding.UTF8.GetBytes(value);
                CodeBase64 = System.Convert.ToBase64String(bytes);
            }
        }
        public string CodeBase64 { get; set; }

        [DisplayName("Порядковый номер")]
        public int SequenceNumber { get; set; }

        public string GTIN { get; set; }

        [DisplayName("Весовой товар")]
        public bool IsWeight { get; set; } = false;
    }
}
