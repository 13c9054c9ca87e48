/*
 * Turns the project's product table into a grid of buttons and also listens to a USB device whose
 * reads are product identifiers. Both paths end in ProductChangeEvent with the product's DataRow.
 * The grid is built once in the constructor, so rows added to the table later get no key. After
 * construction this control owns the scanner: DeInit unsubscribes from it and disposes it, and
 * must be called when the control is no longer used.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Bs.UsbScanner;
using Common;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// PLU keyboard: a key per product (the first twelve of the project). A key pressed here or a
    /// product identifier sent by the USB PLU keyboard selects the product.
    /// </summary>
    public class PLUKeyboardControl : UserControl
    {
        /// <summary>
        /// With 3 columns and 4 rows, at most 12 products get a key; any other product can only be
        /// chosen through the USB device.
        /// </summary>
        private const int Columns = 3;
        private const int Rows = 4;

        private readonly Project m_project;
        private USBScanner m_usbScanner;

        public event Action<DataRow> ProductChangeEvent;

        public PLUKeyboardControl(Project project, USBScanner usbScanner)
        {
            m_project = project;
            m_usbScanner = usbScanner;
            Size = new Size(330, 220);

            // Take keeps table order, so the keys follow the row order of Products, not the names.
            var products = m_project.DataSet.Tables["Products"].Rows.OfType<DataRow>().Take(Columns * Rows).ToList();
            for (int i = 0; i < products.Count; i++)
            {
                var product = products[i];
                var button = new Button
                {
                    Text = (string)product["Name"],
                    Tag = product,
                    Location = new Point((i % Columns) * 110, (i / Columns) * 55),
                    Size = new Size(105, 50)
                };
                // product is a new local on each pass, so every handler raises its own row.
                button.Click += (s, e) => ProductChangeEvent?.Invoke(product);
                Controls.Add(button);
            }

            if (m_usbScanner != null)
                m_usbScanner.OnReadBarcode += UsbScanner_OnReadBarcode;
        }

        private void UsbScanner_OnReadBarcode(string data)
        {
            // The cell is compared with the read string through Equals, and the first matching row
            // wins; an unknown identifier is ignored.
            var product = m_project.DataSet.Tables["Products"].AsEnumerable()
                .FirstOrDefault(x => x["Identifier"].Equals(data));
            if (product == null)
                return;

            // Reads can arrive off the UI thread, so the event is marshalled there; subscribers
            // always run on the UI thread.
            if (InvokeRequired)
                Invoke(new Action(() => ProductChangeEvent?.Invoke(product)));
            else
                ProductChangeEvent?.Invoke(product);
        }

        /// <summary>
        /// Releases the USB keyboard.
        /// </summary>
        public void DeInit()
        {
            // A second call does nothing, because the field is null after the first.
            if (m_usbScanner == null)
                return;
            m_usbScanner.OnReadBarcode -= UsbScanner_OnReadBarcode;
            m_usbScanner.Dispose();
            m_usbScanner = null;
        }
    }
}
