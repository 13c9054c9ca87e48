/*
 * Holds the operator's pallets, each with boxes of portions, and persists them to an XML file. As
 * with boxes on a pallet, the last pallet is the working one: ClosePalett closes it and appends a
 * fresh pallet, and CancelClosePalett drops a trailing open pallet and reopens the previous one.
 * Save writes nested Pallets, Pallet, Boxes, Box, Portions and Portion elements with IsClosed,
 * Name and weight attributes, and Load reads that layout back, appending to the pallets already
 * held. Load errors are logged and offer to delete the file; Save errors are only logged.
 */
using DevExpress.XtraEditors;

using Microsoft.Extensions.Logging;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// Класс реализующий состояние работы оператора
    /// </summary>
    public class WorkStatus
    {
        private readonly ILogger _logger;
        private Common.Project m_project;
        /// <summary>
        /// Holds every pallet, empty ones included; the last is the working pallet. Pallets hides
        /// pallets that have no box with portions.
        /// </summary>
        private List<Pallet> m_pallets = new List<Pallet>();

        /// <summary>
        /// Конструктор класса реализующего состояние работы оператора
        /// </summary>
        /// <param name="project"></param>
        /// <param name="logger"></param>
        public WorkStatus(Common.Project project, ILogger<WorkStatus> logger)
        {
            this.m_project = project;
            _logger = logger;
        }

        /// <summary>
        /// Таблица с паллетами
        /// </summary>
        [DisplayName("Паллеты")]
        public List<Pallet> Pallets { get { return m_pallets.Where(x => x.Boxes.Count > 0).ToList(); } }

        /// <summary>
        /// Текущая паллета
        /// </summary>
        public Pallet CurrentPallet
        {
            get
            {
                // Only an empty list gets a new pallet. Unlike Pallet.CurrentBox, a closed last
                // pallet is still returned as it is.
                if (m_pallets.Count == 0)
                {
                    m_pallets.Add(new Pallet(m_project));
                }

                return m_pallets.Last();
            }
        }

        /// <summary>
        /// Mirrors Pallet.CancelCloseBox: an open last pallet is dropped along with its boxes, then
        /// the previous one is reopened. Last throws if nothing remains.
        /// </summary>
        internal void CancelClosePalett()
        {
            var pallet = m_pallets.Last();
            if (!pallet.IsClosed)
            {
                m_pallets.Remove(pallet);
            }

            pallet = m_pallets.Last();
            pallet.IsClosed = false;
        }

        /// <summary>
        /// Closing triggers the pallet's tare lookup, then a new open pallet is appended even if
        /// the list was empty.
        /// </summary>
        internal void ClosePalett()
        {
            if (m_pallets.Count > 0)
            {
                m_pallets.Last().IsClosed = true;
            }

            m_pallets.Add(new Pallet(m_project));
        }

        /// <summary>
        /// Appends the file's pallets to those already held; a missing file leaves the state
        /// untouched.
        /// </summary>
        internal void Load(string fileName)
        {
            try
            {
                if (!File.Exists(fileName))
                {
                    return;
                }

                using (XmlReader xmlReader = XmlReader.Create(fileName))
                {
                    // Without a Pallets element under the root, nothing is added and no error is
                    // raised.
                    XElement xElement = XDocument.Load(xmlReader).Root.Element("Pallets");
                    if (xElement != null)
                    {
                        foreach (var elementPallet in xElement.Elements("Pallet"))
                        {
                            var pallet = new Pallet(m_project);
                            // Setting IsClosed to true here looks up the tare from the project's
                            // current selection, because Save writes no tare weights to the file.
                            pallet.IsClosed = bool.Parse(elementPallet.Attribute("IsClosed").Value);

                            var elementBoxes = elementPallet.Element("Boxes");
                            if (elementBoxes != null)
                            {
                                foreach (var elementBox in elementBoxes.Elements("Box"))
                                {
                                    var box = new Box(m_project);
                                    box.IsClosed = bool.Parse(elementBox.Attribute("IsClosed").Value);

                                    var elementPortions = elementBox.Element("Portions");
                                    if (elementPortions != null)
                                    {
                                        foreach (var elementPortion in elementPortions.Elements("Portion"))
                                        {
                                            var name = elementPortion.Attribute("Name").Value;
                                            // Weights are read with the invariant culture,
                                            // matching the culture-independent text that
                                            // XAttribute writes, so 1.5 stays 1.5 under a
                                            // comma-decimal locale.
                                            var gw = decimal.Parse(elementPortion.Attribute("GrossWeight").Value, CultureInfo.InvariantCulture);
                                            var nw = decimal.Parse(elementPortion.Attribute("NetWeight").Value, CultureInfo.InvariantCulture);
                                            var portion = new Portion(name, gw, nw);
                                            box.AddPortion(portion);
                                        }
                                    }

                                    pallet.AddBox(box);
                                }
                            }

                            // Pallets are appended one at a time, so those already read stay in
                            // the list if a later element throws.
                            m_pallets.Add(pallet);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Couldn't load work status");
                // Any failure, such as a missing attribute or an unparsable value, lands here.
                // Answering Yes deletes the file, so the next load finds no file and adds nothing.
                if (XtraMessageBox.Show("Файл с данными для упаковочного листа поврежден. Удалить его и создать новый?", "Упаковочный лист", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                }
            }
        }

        internal void RemovePallet()
        {
            // Drops the last pallet; Last throws when there are none.
            m_pallets.Remove(m_pallets.Last());
        }

        /// <summary>
        /// Rebuilds the whole XML tree from memory and overwrites the file.
        /// </summary>
        internal void Save(string fileName)
        {
            try
            {
                var xElement = new XElement("WorkStatus");

                var elementPallets = new XElement("Pallets");
                m_pallets.ForEach(
                   x =>
                   {
                       var elementPallet = new XElement("Pallet");
                       var attrIsClosed = new XAttribute("IsClosed", x.IsClosed);
                       elementPallet.Add(attrIsClosed);

                       var elementBoxes = new XElement("Boxes");
                       // Boxes skips boxes without portions, so the empty working box is never
                       // written.
                       x.Boxes.ForEach(
                           y =>
                           {
                               var elementBox = new XElement("Box");
                               var attrIsClosedbox = new XAttribute("IsClosed", y.IsClosed);
                               elementBox.Add(attrIsClosedbox);

                               // Portions are collected through Products, so they are written
                               // grouped by name: portions added as A, B, A are saved as A, A, B.
                               var portions1 = new List<Portion>();
                               y.Products.ForEach(product =>
                                   {
                                       portions1.AddRange(product.Portions);
                                   });

                               var elementPortions = new XElement("Portions");
                               portions1.ForEach(
                                   q =>
                                   {
                                       var elementPortion = new XElement("Portion");
                                       var attrName = new XAttribute("Name", q.Name);
                                       elementPortion.Add(attrName);

                                       var attrGw = new XAttribute("GrossWeight", q.GrossWeight);
                                       elementPortion.Add(attrGw);

                                       var attrNw = new XAttribute("NetWeight", q.NetWeight);
                                       elementPortion.Add(attrNw);

                                       elementPortions.Add(elementPortion);
                                   });
                               elementBox.Add(elementPortions);
                               elementBoxes.Add(elementBox);
                           });
                       elementPallet.Add(elementBoxes);
                       elementPallets.Add(elementPallet);
                   });
                xElement.Add(elementPallets);
                
                xElement.Save(fileName);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Couldn't save work status");
            }
        }
    }
}
