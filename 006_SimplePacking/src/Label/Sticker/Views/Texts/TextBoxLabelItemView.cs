/*
 * Holds resize bookkeeping and a word-wrapping helper for a text box label item. BeginResize opens
 * a history macro and blocks the size bindings; EndResize unblocks and refreshes them and then
 * closes the macro, so the two must be called in pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Common;
using Common.Label;
using ZXing;

namespace SimplePacking.Label.Sticker.Views.Texts
{
    public class TextBoxLabelItemView
    {
        private readonly List<TwoWayPropertyBinding> m_sizeBindings = new List<TwoWayPropertyBinding>();

        public TextBoxLabelItemView(Project project, TextBoxLabelItem textBoxLabelItem)
        {
        }

        public void BeginResize()
        {
            FluentMainForm.HistoryManager.BeginMacro();
            m_sizeBindings.ForEach(x => x.Block = true);
        }

        public void EndResize()
        {
            m_sizeBindings.ForEach(x => x.Block = false);
            m_sizeBindings.ForEach(x => x.RefreshSource());
            FluentMainForm.HistoryManager.EndMacro();
        }

        [Browsable(false)]
        public int MinWidth
        {
            get
            {
                return 10;
            }
        }

        /// <summary>
        /// Splits on single spaces and packs words into lines, starting a new line when the current
        /// line plus the next word and a space would exceed maxLengthString. Each line keeps its
        /// trailing space and ends with \r\n: "ab cd ef" with a limit of 6 gives "ab cd \r\n" and
        /// "ef \r\n". Null or empty input gives a list holding one empty string.
        /// </summary>
        public List<string> IQSplitter(string inputString, int maxLengthString)
        {
            var resArr = new List<string>();

            if (string.IsNullOrEmpty(inputString))
            {
                resArr.Add(string.Empty);
                return resArr;
            }
                
            string[] strArray = inputString.Split(' ');
            int i = 0;
             
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            
            do
            {
                if (result.Length + strArray[i].Length + 1 > maxLengthString)
                {
                    resArr.Add(result.ToString() +"\r\n" );
                    result.Remove(0, result.Length);
                }

                result.Append(strArray[i]);
                result.Append(" ");
                i++;
            }
            while (i != strArray.Length);
            resArr.Add(result.ToString() + "\r\n");
            return resArr;
        }
    }
}
