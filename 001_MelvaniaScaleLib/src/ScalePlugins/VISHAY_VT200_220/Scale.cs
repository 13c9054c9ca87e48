/*
 * Reads ASCII text lines from a scale on a background thread and keeps the heaviest valid reading
 * found on the latest line. SetStream stops any running thread, clears the reading and, for a
 * non-null stream, starts a new thread on a StreamReader over it. A line holds up to two
 * space-separated 8-character fields, each a status character, a sign character and a
 * six-character number. The thread stores its result under m_sync and GetWeightInfo returns a copy
 * under the same lock; a line that cannot be used sets the reading to null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace Melvania.ScaleLib.ScalePlugins.VISHAY_VT200_220
{
    public class Scale : Melvania.ScaleLib.Scale.IScale
    {
        object m_sync = new object();

        Melvania.ScaleLib.Scale.WeightInfo m_weightInfo;

        StreamReader m_source;
        Thread m_thread;
        bool m_terminating;

        public static Guid Guid { get { return new Guid("{02a5f431-4156-4470-91c4-4f6c9caad462}"); } }

        public Guid Id { get { return Scale.Guid; } }

        public string GetFriendlyName()
        {
            return "VISHAY VT200/220";
        }

        public Melvania.ScaleLib.Scale.WeightInfo GetWeightInfo()
        {
            lock (m_sync)
            {
                return (Melvania.ScaleLib.Scale.WeightInfo)m_weightInfo?.Clone();
            }
        }

        /// <summary>
        /// Largest number of space-separated fields accepted in one line; more makes the line
        /// invalid.
        /// </summary>
        const int m_maxLinesCount = 2;

        public void SetStream(Stream stream)
        {
            // Закрываемся
            if (m_thread != null)
            {
                m_terminating = true;
                // Disposing the reader also disposes the stream under it, so a read blocked in the
                // poll thread fails and the thread can end before Join.
                m_source.Dispose();
                try
                {
                    if (m_thread.IsAlive)
                        m_thread.Abort();
                }
                catch (Exception) { }
                m_thread.Join();
            }
            lock (m_sync)
            {
                m_weightInfo = null;
            }

            // Открываемся
            if (stream != null)
            {
                m_source = new StreamReader(stream, System.Text.Encoding.ASCII);
                m_source.BaseStream.WriteTimeout = 200;
                // With this timeout a quiet device makes ReadLine raise TimeoutException, which
                // the loop only logs.
                m_source.BaseStream.ReadTimeout = 200;
                m_thread = new Thread(ThreadProc);
                m_terminating = false;
                m_thread.Start();
            }
        }

        private void ThreadProc()
        {
            Thread.CurrentThread.Name = this.GetFriendlyName();
            NumberFormatInfo provider = new NumberFormatInfo() { NumberDecimalSeparator = "." };
            while (!m_terminating)
            {
                string line = string.Empty;
                try
                {
                    // ReadLine returns null at end of stream, which clears the weight and ends
                    // the loop.
                    line = m_source.ReadLine();
                    if (line == null)
                    {
                        lock (m_sync)
                        {
                            m_weightInfo = null;
                        }
                        break;
                    }
                }
                catch (TimeoutException)
                {
                    // A timeout keeps the previous reading and the next line is read.
                    Melvania.Logs.Logger.Trace("Timeout");
                    continue;
                }
                catch (Exception ex)
                {
                    // Any other read error ends the thread and leaves the last reading in place
                    // until SetStream clears it.
                    Melvania.Logs.Logger.Trace(ex.Message);
                    break;
                }


                try
                {
                    if (string.IsNullOrEmpty(line))
                        throw new FormatException("Line is empty!");
                    string[] lines = line.Split(new char[] { ' ' });
                    if (lines.Length > m_maxLinesCount)
                        throw new FormatException(string.Format("Got {0} lines. (MAX: {1})", lines.Length, m_maxLinesCount));

                    var info = new List<Melvania.ScaleLib.Scale.WeightInfo>();

                    for (int i = 0; i < lines.Length; i++)
                    {
                        // A field of another length is skipped with a warning when the line has
                        // two fields, but makes a one-field line invalid.
                        if (lines[i].Length != 8)
                        {
                            if (lines.Length != 1)
                                Melvania.Logs.Logger.Warning("Line №{0} has format '{1}' and cant be used like weight info", i, lines[i]);
                            else
                                throw new FormatException(string.Format("Line №{0} has format '{1}' and cant be used like weight info", i, lines[i]));
                        }
                        else
                        {
                            Melvania.ScaleLib.Scale.WeightInfo weightInfo = new Melvania.ScaleLib.Scale.WeightInfo();
                            // The first character is a status byte: bit 0x02 means net, otherwise
                            // gross, and bit 0x10 means stable. Example: field "2-01.250" has
                            // status 0x32, so it is net and stable, and characters 2 to 7 give
                            // 1.250, negated by the '-' to -1.250 kg.
                            byte lineFirstByte = System.Text.Encoding.ASCII.GetBytes(lines[i])[0];
                            if ((lineFirstByte & 0x2) == 0x2)
                                weightInfo.WeightType = Melvania.ScaleLib.Scale.WeightType.Net;
                            else
                                weightInfo.WeightType = Melvania.ScaleLib.Scale.WeightType.Gross;

                            if ((lineFirstByte & 0x10) == 0x10)
                                weightInfo.StableState = Melvania.ScaleLib.Scale.StableState.Stable;
                            else
                                weightInfo.StableState = Melvania.ScaleLib.Scale.StableState.Unstable;

                            string strW = lines[i].Substring(2, 6);
                            decimal weight;
                            // Only digits and a '.' decimal point parse here; a field that fails
                            // is skipped with a warning.
                            if (!decimal.TryParse(strW, NumberStyles.AllowDecimalPoint, provider, out weight))
                            {
                                Melvania.Logs.Logger.Warning("Line №{0} '{1}' has invalid weight '{2}' and cant be used like weight info", i, lines[i], strW);
                            }
                            else
                            {
                                if (lines[i][1] == '-')
                                    weight *= decimal.MinusOne;
                                weightInfo.Weight = weight;
                                weightInfo.WeightUnit = Melvania.ScaleLib.Scale.WeightUnit.kg;
                                info.Add(weightInfo);
                            }
                        }
                    }

                    // The field with the largest weight wins, the first one on a tie; if no field
                    // parsed, maxW stays null and so does the reading.
                    Melvania.ScaleLib.Scale.WeightInfo maxW = null;
                    int i1 = 0;
                    foreach (var item in info)
                    {
                        i1++;
                        if (maxW == null)
                            maxW = item;
                        else
                        {
                            if (maxW.Weight < item.Weight)
                                maxW = item;
                        }
                    }

                    lock (m_sync)
                    {
                        m_weightInfo = maxW;
                    }
                }
                catch (Exception ex)
                {
                    // Empty lines and any format error clear the reading, and the loop goes on
                    // with the next line.
                    Melvania.Logs.Logger.Trace(ex.Message);
                    lock (m_sync)
                    {
                        m_weightInfo = null;
                    }
                }
            }
        }
    }
}
