/*
 * Polls a scale over a byte stream on a background thread and keeps the latest decoded reading.
 * SetStream stops any running thread, clears the reading and, for a non-null stream, starts a new
 * thread with a 200 ms read timeout. Each cycle writes a fixed six-byte request, reads a reply
 * that must start with 0xFF, 0x01, 0xC2, and treats the reply as finished when a read times out.
 * Weight, decimal places, sign and stability are then decoded from fixed byte positions. Any
 * failure in a cycle sets the reading to null.
 */
using System;
using System.Threading;
using Melvania.Logs;

namespace Melvania.ScaleLib.ScalePlugins.Tenso_M
{
    public class Scale : Melvania.ScaleLib.Scale.IScale
    {
        readonly object m_sync = new object();
        readonly object m_threadLock = new object();

        Melvania.ScaleLib.Scale.WeightInfo m_weightInfo;

        Thread m_thread;
        /// <summary>
        /// Set by SetStream so the poll loop ends at its next check.
        /// </summary>
        bool m_terminating;
        System.IO.Stream m_source;

        public static Guid Guid { get { return new Guid("{4D811B6C-5333-4AB5-A7B6-724C2BAB610A}"); } }

        public Guid Id { get { return Scale.Guid; } }

        public string GetFriendlyName()
        {
            return "Тензо-М";
        }

        /// <summary>
        /// Returns a copy, or null while no valid reply has been decoded.
        /// </summary>
        public Melvania.ScaleLib.Scale.WeightInfo GetWeightInfo()
        {
            return (Melvania.ScaleLib.Scale.WeightInfo)m_weightInfo?.Clone();
        }

        public void SetStream(System.IO.Stream stream)
        {
            // Закрываемся
            if (m_thread != null)
            {
                m_terminating = true;
                // Disposing the stream first makes a blocked read or write in the poll thread
                // fail.
                m_source.Dispose();
                try
                {
                    if (m_thread.IsAlive)
                        m_thread.Abort();
                }
                catch (Exception ex) { Logger.Error(ex.Message); }
            }
            lock (m_sync)
            {
                m_weightInfo = null;
            }

            // Открываемся
            if (stream != null)
            {
                m_source = stream;
                // This timeout also decides where a reply frame ends; see the read loop in
                // ThreadProc.
                m_source.ReadTimeout = 200;
                m_thread = new Thread(ThreadProc);
                m_terminating = false;
                m_thread.Start();
            }
        }

        private void ThreadProc()
        {
            Logger.Trace(string.Format("{0} plugin. Thread started", GetFriendlyName()));
            // A single instance is reused; each cycle publishes a copy of it, so a published object
            // is never mutated.
            Melvania.ScaleLib.Scale.WeightInfo weightInfo = new Melvania.ScaleLib.Scale.WeightInfo();
            while (!m_terminating)
            {
                lock (m_threadLock)
                {
                    try
                    {
                        byte[] command = new byte[] { 0xFF, 0x1, 0xC2, 0x8A, 0xFF, 0xFF };
                        // A failed write clears the reading and the loop retries at once, with no
                        // pause.
                        m_source.Write(command, 0, command.Length);
                        m_source.Flush();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                        Logger.Info("Write");
                        lock (m_sync)
                        {
                            m_weightInfo = null;
                        }
                        continue;
                    }

                    try
                    {
                        var received = new System.Collections.Generic.List<byte>();
                        bool completed = false;
                        int read = m_source.ReadByte();
                        if (read == -1)
                        {
                            // The device closed the connection, so no reply can come on this stream.
                            lock (m_sync)
                            {
                                m_weightInfo = null;
                            }
                            break;
                        }
                        received.Add((byte)read);
                        // A header byte that does not match leaves completed false, which ends in
                        // a FormatException and a cleared reading.
                        if (read == 0xff)
                        {
                            read = m_source.ReadByte();
                            received.Add((byte)read);
                            if (read == 1)
                            {
                                read = m_source.ReadByte();
                                received.Add((byte)read);
                                if (read == 0xC2)
                                {
                                    try
                                    {
                                        while (true)
                                        {
                                            read = m_source.ReadByte();
                                            // End of stream inside the frame also leaves completed
                                            // false.
                                            if (read == -1)
                                                break;
                                            received.Add((byte)read);
                                        }
                                    }
                                    catch (Exception ex) when (ex is TimeoutException || ex is System.IO.IOException)
                                    {
                                        // The frame counts as complete only when a read times out
                                        // (over TCP the timeout comes as IOException), so each
                                        // cycle takes at least 200 ms.
                                        completed = true;
                                    }
                                }
                            }
                        }

                        if (!completed)
                            throw new FormatException("bad request");
                        var resp = received.ToArray();

                        // Bytes 5, 4 and 3, most significant first, are written as two hex digits
                        // each and read back as a decimal number. Example: 0x00, 0x12, 0x34 give
                        // "001234", which is 1234. A byte holding a digit A to F makes Convert
                        // throw a FormatException, and a frame shorter than 7 bytes fails on the
                        // index; both clear the reading.
                        decimal weight = Convert.ToDecimal(string.Format("{0:X2}{1:X2}{2:X2}", resp[5], resp[4], resp[3]));

                        // Bit 0x08 of byte 6 marks the reading as stable.
                        if ((resp[6] & 8) == 8)
                            weightInfo.StableState = Melvania.ScaleLib.Scale.StableState.Stable;
                        else
                            weightInfo.StableState = Melvania.ScaleLib.Scale.StableState.Unstable;

                        // The low three bits of byte 6 give the number of decimal places: with
                        // 1234 above, a value of 3 gives 1.234 kg.
                        int point = resp[6] & 7;

                        switch (point)
                        {
                            case (0x7): weight /= 10000000; break;
                            case (0x6): weight /= 1000000; break;
                            case (0x5): weight /= 100000; break;
                            case (0x4): weight /= 10000; break;
                            case (0x3): weight /= 1000; break;
                            case (0x2): weight /= 100; break;
                            case (0x1): weight /= 10; break;
                            case (0x0): break;
                        }

                        // Bit 0x80 of byte 6 makes the weight negative.
                        if ((resp[6] & 0x80) == 0x80)
                            weight *= decimal.MinusOne;
                        weightInfo.Weight = weight;

                        weightInfo.WeightUnit = Melvania.ScaleLib.Scale.WeightUnit.kg;

                        lock (m_sync)
                        {
                            // WeightType is never assigned in this loop, so it stays Unknown from
                            // the constructor.
                            m_weightInfo = (Melvania.ScaleLib.Scale.WeightInfo)weightInfo.Clone();
                        }
                    }
                    catch (TimeoutException ex)
                    {
                        // A timeout before the 0xC2 header byte arrives lands here and clears the
                        // reading.
                        Logger.Error(string.Format("{0} plugin. Timeout. {1}", GetFriendlyName(), ex.ToString()));
                        lock (m_sync)
                        {
                            m_weightInfo = null;
                        }
                        continue;
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                        Logger.Info("Read");
                        lock (m_sync)
                        {
                            m_weightInfo = null;
                        }
                        continue;
                    }
                }
            }
        }
    }
}
