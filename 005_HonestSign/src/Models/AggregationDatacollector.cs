/*
 * Records labelled items into a pallet, box and portion tree and keeps it in a LiteDB file, one
 * document per pallet in the "pallets" collection. The constructor loads every pallet ordered by
 * DateTime, and from then on the last pallet and its last box count as current. AttachProject must
 * be called before AddIfFound, which reads the selected product and its counter and appends a
 * portion to the current box, creating an open pallet or box when none is open. CloseBox and
 * ClosePallet stamp the last box or pallet with the aggregation barcode's value and mark it
 * closed, and the Cancel methods step those changes back. Each change rewrites the whole pallet
 * document.
 */
using Common.Labels;
using DevExpress.XtraDiagram;
using DevExpress.XtraLayout;
using LiteDB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace HonestSign.Models
{
    public class AggregationDataCollector
    {
        /// <summary>
        /// Simatic контекст
        /// </summary>
        private Common.Project? m_project;

        /// <summary>
        /// Имя файла с данными агрегации
        /// </summary>
        private readonly string m_aggregationDataFileName;

        /// <summary>
        /// Список паллет с агрегирующими данными
        /// </summary>
        private List<AggregationPallet>? m_pallets;

        /// <summary>
        /// Паллеты
        /// </summary>
        [DisplayName("Паллеты")]
        public List<AggregationPallet> Pallets
        {
            get
            {
                // Returns the live list, so callers see pallets added by CurrentBox or removed by
                // Delete and CancelPortion without reloading.
                return m_pallets;
            }
        }

        public AggregationDataCollector(string aggregationDataFileName)
        {
            m_aggregationDataFileName = aggregationDataFileName;

            // Loading here makes Pallets non-null from the start, while the project stays null
            // until AttachProject.
            Load();
        }

        /// <summary>
        /// Привязать Simatic контекст
        /// </summary>
        public void AttachProject(Common.Project project)
        {
            // Calling this again switches the project that later AddIfFound calls read.
            m_project = project;
        }

        /// <summary>
        /// Добавить агрегацию при обнаружении
        /// готового кода маркировки и достаточного счетчика
        /// </summary>
        public void AddIfFound(Common.Label.LabelTemplate2024 labelTemplate)
        {
            // Nothing is recorded when no project is attached; the call throws instead.
            if (m_project == null)
                throw new ArgumentNullException("Project is not attached");

            var labelBarcodeItems = labelTemplate.Items.Where(x => x is Common.Labels.BarcodeLabel).ToList();

            // Only barcode items whose Formula contains "CRPTGET" count; with none, the method
            // returns without any change.
            labelBarcodeItems = labelBarcodeItems.Where(x => ((Common.Labels.BarcodeLabel)x).Formula.Contains("CRPTGET")).ToList();

            if (labelBarcodeItems != null && labelBarcodeItems.Count > 0)
            {
                // The product's Id column must be castable to int, because it indexes
                // RuntimeProductCounters.
                var selectedProductId = (int)m_project.SelectedProduct["Id"];
                var counters = m_project.RuntimeProductCounters[selectedProductId];

                if (counters != null && counters.Count > 0)
                {
                    // The sequence number comes from the counter named "СчетчикЧЗ"; without that
                    // counter no portion is added.
                    var chzCounter = counters.FirstOrDefault(x => x.Name == "СчетчикЧЗ");

                    if (chzCounter != null)
                    {
                        // Only the first matching barcode's Value becomes the portion's code, even
                        // when several match.
                        string tp = ((Common.Labels.BarcodeLabel)labelBarcodeItems[0]).Value;
                        decimal sequenceNumber = chzCounter.Value;

                        // A product table without a GTIN column records nothing.
                        if (m_project.SelectedProduct.Table.Columns.Contains("GTIN"))
                        {
                            var gtinValue = m_project.SelectedProduct["GTIN"];
                            string gtin = string.Empty;

                            // The GTIN may be stored as text or as a decimal, and any other type
                            // leaves it empty. For example, a decimal value of 46012345 becomes
                            // "46012345".
                            if (gtinValue is string)
                            {
                                gtin = (string)m_project.SelectedProduct["GTIN"];
                            }
                            else if (gtinValue is decimal)
                            {
                                gtin = Convert.ToDecimal(gtinValue).ToString();
                            }

                            var agregationPortion = new AggregationPortion();
                            agregationPortion.DateTime = DateTime.Now;
                            agregationPortion.TP = tp;
                            agregationPortion.GTIN = gtin;
                            agregationPortion.Name = (string)m_project.SelectedProduct["Name"];
                            // IsWeight is true when the code contains the group separator
                            // character followed by "3103".
                            agregationPortion.IsWeight = tp.Contains("\u001D3103");
                            // The cast truncates the counter value toward zero, so 12.7 becomes
                            // 12.
                            agregationPortion.SequenceNumber = (int)sequenceNumber;

                            // CurrentBox may insert a new pallet or update one before returning,
                            // so m_pallets holds at least one pallet by the next line.
                            CurrentBox.AggregationPortions.Add(agregationPortion);

                            // The box belongs to the last pallet, and boxes and portions are
                            // stored nested inside the pallet document, so saving that pallet
                            // writes the new portion.
                            var currentPallet = m_pallets!.Last();
                            UpdatePallet(currentPallet);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Вставить паллету
        /// </summary>
        private void InsertPallet(AggregationPallet aggregationPallet)
        {
            // Each call opens and disposes its own database connection, so no file handle is held
            // between operations.
            using (var db = new LiteDatabase(m_aggregationDataFileName))
            {
                var col = db.GetCollection<AggregationPallet>("pallets");

                // Insert is used only for a newly created pallet; every later change goes through
                // UpdatePallet, which matches on Id.
                col.Insert(aggregationPallet);
            }
        }

        /// <summary>
        /// Обновить паллету
        /// </summary>
        private void UpdatePallet(AggregationPallet aggregationPallet)
        {
            using (var db = new LiteDatabase(m_aggregationDataFileName))
            {
                var col = db.GetCollection<AggregationPallet>("pallets");

                // Update replaces the whole pallet document, nested boxes and portions included.
                col.Update(aggregationPallet);
            }
        }

        /// <summary>
        /// Текущая коробка
        /// </summary>
        private AggregationBox CurrentBox
        {
            get
            {
                // The getter has side effects: it creates and saves an open pallet when there is
                // none or the last one is closed, then adds an open box when that pallet has none
                // or its last box is closed. For example, with one closed pallet, a call inserts a
                // second pallet, adds a box to it, saves it again and returns that empty box.
                if (m_pallets.Count == 0)
                {
                    var aggregationPallet = new AggregationPallet();
                    aggregationPallet.TPIC = "Незакрытая паллета";
                    aggregationPallet.DateTime = DateTime.Now;

                    m_pallets.Add(aggregationPallet);

                    InsertPallet(aggregationPallet);
                }

                var currentPallet = m_pallets.Last();

                // A closed pallet is never reopened here; a new pallet is started after it
                // instead.
                if (currentPallet.IsClosed)
                {
                    currentPallet = new AggregationPallet();
                    currentPallet.TPIC = "Незакрытая паллета";
                    currentPallet.DateTime = DateTime.Now;

                    m_pallets.Add(currentPallet);

                    InsertPallet(currentPallet);
                }

                if (currentPallet.AggregationBoxes.Count == 0)
                {
                    var aggregationBox = new AggregationBox();
                    aggregationBox.TPIC = "Незакрытая коробка";
                    aggregationBox.DateTime = DateTime.Now;

                    currentPallet.AggregationBoxes.Add(aggregationBox);
                    UpdatePallet(currentPallet);
                }

                var currentBox = currentPallet.AggregationBoxes.Last();

                if (currentBox.IsClosed)
                {
                    currentBox = new AggregationBox();
                    currentBox.TPIC = "Незакрытая коробка";
                    currentBox.DateTime = DateTime.Now;

                    currentPallet.AggregationBoxes.Add(currentBox);
                    UpdatePallet(currentPallet);
                }

                return currentBox;
            }
        }

        /// <summary>
        /// Загрузить данные агрегации
        /// </summary>
        private void Load()
        {
            if (m_pallets == null)
            {
                m_pallets = new List<AggregationPallet>();
            }

            // Load clears and refills the same list instance, so a reference obtained from Pallets
            // stays valid.
            m_pallets!.Clear();

            using (var db = new LiteDatabase(m_aggregationDataFileName))
            {
                var col = db.GetCollection<AggregationPallet>("pallets");

                // The DateTime ordering decides which pallet counts as current after a reload, and
                // the close and cancel steps reset DateTime to the current time.
                m_pallets.AddRange(col.FindAll().OrderBy(x => x.DateTime));
            }
        }

        /// <summary>
        /// Отменить порцию
        /// </summary>
        public void CancelPortion()
        {
            // Undoes one step at the tail of the tree. It removes the last portion of the last box
            // if there is one, otherwise that empty box, otherwise the empty last pallet from the
            // in-memory list. IsClosed is not checked at any level.
            if (m_pallets.Count > 0)
            {
                var currentPallet = m_pallets.Last();

                if (currentPallet.AggregationBoxes.Count > 0)
                {
                    var currentBox = currentPallet.AggregationBoxes.Last();

                    if (currentBox.AggregationPortions.Count > 0)
                    {
                        var aggregationPortion = currentBox.AggregationPortions.Last();

                        currentBox.AggregationPortions.Remove(aggregationPortion);
                    }
                    else
                    {
                        currentPallet.AggregationBoxes.Remove(currentBox);
                    }
                }
                else
                {
                    m_pallets.Remove(currentPallet);
                }

                UpdatePallet(currentPallet);
            }
        }

        /// <summary>
        /// Отменить закрытие коробки
        /// </summary>
        public void CancelCloseBox()
        {
            if (m_pallets.Count > 0)
            {
                var currentPallet = m_pallets.Last();

                if (currentPallet.AggregationBoxes.Count > 0)
                {
                    var currentBox = currentPallet.AggregationBoxes.Last();

                    if (currentBox != null)
                    {
                        // Only a closed last box is reopened; its code is replaced by the open-box
                        // text, so a later CloseBox has to assign the code again.
                        if (currentBox.IsClosed)
                        {
                            currentBox.IsClosed = false;
                            currentBox.TPIC = "Незакрытая коробка";
                            currentBox.DateTime = DateTime.Now;

                            UpdatePallet(currentPallet);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Отменить закрытие паллеты
        /// </summary>
        public void CancelClosePallet()
        {
            if (m_pallets.Count > 0)
            {
                var currentPallet = m_pallets.Last();

                // Reopening works the same way as for a box: the pallet's code is replaced by the
                // open-pallet text and its time is reset.
                if (currentPallet.IsClosed)
                {
                    currentPallet.IsClosed = false;
                    currentPallet.TPIC = "Незакрытая паллета";
                    currentPallet.DateTime = DateTime.Now;

                    UpdatePallet(currentPallet);
                }
            }
        }


        /// <summary>
        /// Закрыть коробку
        /// </summary>
        public void CloseBox(Common.Label.LabelTemplate2024 labelTemplate)
        {
            if (m_pallets.Count > 0)
            {
                var currentPallet = m_pallets.Last();

                if (currentPallet.AggregationBoxes.Count > 0)
                {
                    var currentBox = currentPallet.AggregationBoxes.Last();

                    // Only the last box of the last pallet can be closed, and an already closed
                    // box is left alone, so a repeated call does not overwrite its code.
                    if (currentBox.IsClosed == false)
                    {
                        currentBox.TPIC = GetTPIC(labelTemplate);
                        currentBox.DateTime = DateTime.Now;
                        currentBox.IsClosed = true;

                        UpdatePallet(currentPallet);
                    }
                }
            }
        }

        /// <summary>
        /// Получить ТПИЦ коробки
        /// </summary>
        private string GetTPIC(Common.Label.LabelTemplate2024 labelTemplate)
        {
            // The first barcode item flagged IsUsedForAggregation supplies the code; when there is
            // none, an empty string is returned and the box or pallet is closed with an empty
            // code.
            var labelBarcodeItem = labelTemplate.Items.FirstOrDefault(x => x is Common.Labels.BarcodeLabel && ((Common.Labels.BarcodeLabel)x).IsUsedForAggregation);

            if (labelBarcodeItem != null)
            {
                return ((Common.Labels.BarcodeLabel)labelBarcodeItem).Value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Закрыть паллету
        /// </summary>
        public void ClosePallet(Common.Label.LabelTemplate2024 labelTemplate)
        {
            if (m_pallets.Count > 0)
            {
                var currentPallet = m_pallets.Last();

                // The pallet is closed whether or not its last box is closed.
                if (currentPallet.IsClosed == false)
                {
                    currentPallet.TPIC = GetTPIC(labelTemplate);
                    currentPallet.DateTime = DateTime.Now;
                    currentPallet.IsClosed = true;

                    UpdatePallet(currentPallet);
                }

            }
        }

        /// <summary>
        /// Удалить из LiteDB дму паллету
        /// </summary>
        internal void Delete(AggregationPallet pallet)
        {
            using (var db = new LiteDatabase(m_aggregationDataFileName))
            {
                var col = db.GetCollection<AggregationPallet>("pallets");

                // The Guid is wrapped in a BsonValue to match the key under which LiteDB stores
                // the pallet's Id.
                var id = new BsonValue(pallet.Id);

                col.Delete(id);

                // The pallet is removed from the in-memory list by reference.
                m_pallets.Remove(pallet);
            }
        }
    }
}
