/*
 * Polls a scale over a byte stream on its own background thread and keeps the latest reading for
 * callers. SetStream stops any running poll thread, clears the reading and, for a non-null stream,
 * starts a new thread on it. Each cycle sends 0x05 and expects 0x15, sends a fixed request frame
 * and expects 0x06, then reads a framed reply and answers it with 0x06. The thread writes
 * m_weightInfo under m_sync and GetWeightInfo copies it under the same lock; a failed step sets it
 * to null.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace Melvania.ScaleLib.ScalePlugins.ShtrihPrint
{
    public class Scale : Melvania.ScaleLib.Scale.IScale
    {
        Stream m_stream;
        bool m_terminating;
        object m_sync = new object();
        /// <summary>
        /// Latest reading, or null while no valid reply has been decoded.
        /// </summary>
        Melvania.ScaleLib.Scale.WeightInfo m_weightInfo;
        Thread m_thread;

        public Guid Id { get { return new Guid("{A1067379-AE4F-4805-878F-15FB5C2DFD37}"); } }

        /// <summary>
        /// Reads 100-byte blocks until a read returns fewer bytes, then waits one second before
        /// polling goes on; each read is bounded by the 1000 ms ReadTimeout set in SetStream.
        /// </summary>
        private void DiscardBuffer(Stream stream)
        {
            byte[] buffer = new byte[100];
            while (stream.Read(buffer, 0, buffer.Length) == buffer.Length) { }
            Thread.Sleep(1000);
        }

        private void ReadBuffer(Stream stream, byte[] buffer)
        {
            // A zero-length read means the stream has ended and is reported as an exception.
            for (int i = 0; i != buffer.Length; )
            {
                int read = stream.Read(buffer, i, buffer.Length - i);
                if (read == 0)
                    throw new EndOfStreamException();
                i += read;
            }
        }

        /// <summary>
        /// A frame is a 0x02 start byte, a length byte n and n + 1 more bytes, which are returned
        /// without the first two; any other first byte flushes input and yields null. Example:
        /// length 8 gives the 9-byte array the poll loop decodes. A length read of -1 at end of
        /// stream gives an empty array.
        /// </summary>
        private byte[] ReadCommand(Stream stream)
        {
            if (stream.ReadByte() != 0x02)
            {
                DiscardBuffer(stream);
                return null;
            }
            byte[] buffer = new byte[stream.ReadByte() + 1];
            ReadBuffer(stream, buffer);
            return buffer;
        }

        private void ThreadProc()
        {
            byte[] command = { 2, 5, 58, 48, 48, 51, 48, 60 };
            while (!m_terminating)
            {
                try
                {
                    m_stream.WriteByte(0x05);
                    int res = m_stream.ReadByte();
                    // Any reply other than 0x15 clears the reading, then one frame is read with
                    // ReadCommand and answered with 0x06 before the cycle starts over.
                    if (res != 0x15)
                    {
                        lock (m_sync)
                        {
                            m_weightInfo = null;
                        }
                        Melvania.Logs.Logger.Trace(string.Format("Readed 0x{0:X2} while expected {1}.", res, 0x15));
                        ReadCommand(m_stream);
                        m_stream.WriteByte(0x06);
                        continue;
                    }

                    m_stream.Write(command, 0, command.Length);

                    res = m_stream.ReadByte();
                    if (res != 0x06)
                    {
                        lock (m_sync)
                        {
                            m_weightInfo = null;
                        }
                        Melvania.Logs.Logger.Trace(string.Format("Readed 0x{0:X2} while expected {1}.", res, 0x06));
                        DiscardBuffer(m_stream);
                        continue;
                    }

                    byte[] respCommand = ReadCommand(m_stream);
                    if (respCommand == null)
                    {
                        lock (m_sync)
                        {
                            m_weightInfo = null;
                        }
                        Melvania.Logs.Logger.Trace(string.Format("ReadCommand returns null"));
                        DiscardBuffer(m_stream);
                        continue;
                    }
                    // The reply is acknowledged before its contents are checked, so even a
                    // rejected frame gets 0x06.
                    m_stream.WriteByte(0x06);
                    if (respCommand.Length == 9)
                    {
                        if (respCommand[0] == 0x3A)
                        {
                            // Bytes 3 and 4 form a signed 16-bit value in the machine's byte
                            // order, divided by 1000 to give kilograms, so the range is -32.768 to
                            // 32.767 kg. Example: on a little-endian machine 0xD2, 0x04 give 1234,
                            // stored as 1.234 kg. Bit 0x10 of byte 2 marks the reading stable.
                            short value = BitConverter.ToInt16(respCommand, 3);
                            bool isStable = (respCommand[2] & 0x10) == 0x10;
                            Melvania.ScaleLib.Scale.WeightInfo weightInfo = new Melvania.ScaleLib.Scale.WeightInfo()
                            {
                                StableState = isStable ? Melvania.ScaleLib.Scale.StableState.Stable : Melvania.ScaleLib.Scale.StableState.Unstable,
                                Weight = (decimal)(value / 1000.0f),
                                WeightType = Melvania.ScaleLib.Scale.WeightType.Unknown,
                                WeightUnit = Melvania.ScaleLib.Scale.WeightUnit.kg,
                            };
                            lock (m_sync)
                            {
                                m_weightInfo = weightInfo;
                            }
                        }
                        else
                        {
                            lock (m_sync)
                            {
                                m_weightInfo = null;
                            }
                            Melvania.Logs.Logger.Trace(string.Format("Unexpected command code 0x{0:X2}", respCommand[0]));
                        }
                    }
                    else
                    {
                        lock (m_sync)
                        {
                            m_weightInfo = null;
                        }
                        Melvania.Logs.Logger.Trace(string.Format("Unexpected command lenght 0x{0:X2}", respCommand.Length));
                    }

                    // Only cycles that reach frame decoding pause here; the earlier continue paths
                    // skip it.
                    Thread.Sleep(200);
                }
                catch (TimeoutException)
                {
                    // A timeout only logs and keeps the previous reading.
                    Melvania.Logs.Logger.Trace(string.Format("Timeout reading data"));
                }
                catch (EndOfStreamException)
                {
                    // The device closed the connection, so no reply can come on this stream.
                    lock (m_sync)
                    {
                        m_weightInfo = null;
                    }
                    break;
                }
                catch (Exception ex)
                {
                    // Other errors, such as reads failing after SetStream disposes the stream, are
                    // logged and the loop checks m_terminating again.
                    Melvania.Logs.Logger.Trace("Exception while reading data. " + ex.GetType().Name + " - " + ex.Message);
                }
            }
        }

        public string GetFriendlyName()
        {
            return "Штрих-ПРИНТ v1.3";
        }

        public Melvania.ScaleLib.Scale.WeightInfo GetWeightInfo()
        {
            lock (m_sync)
            {
                // Null while no reading is held.
                return (Melvania.ScaleLib.Scale.WeightInfo)m_weightInfo?.Clone();
            }
        }

        public void SetStream(Stream stream)
        {
            // Disposing the old stream makes a read blocked in the poll thread fail so it can see
            // m_terminating; it gets five seconds to finish.
            if (m_thread != null)
            {
                // Закрываемся
                m_terminating = true;
                m_stream.Dispose();
                try
                {
                    if (!m_thread.Join(5000))
                        m_thread.Abort();
                }
                catch (Exception ex) { Melvania.Logs.Logger.Error(Melvania.Logs.Logger.FormatException(ex)); }
            }
            // Cleared even when no new stream follows, so SetStream(null), as ScaleControl.Dispose
            // calls it, leaves GetWeightInfo returning null.
            lock (m_sync)
            {
                m_weightInfo = null;
            }

            // Открываемся
            if (stream != null)
            {
                m_stream = stream;
                // Bounds every blocking read in the poll thread, including those in DiscardBuffer.
                m_stream.ReadTimeout = 1000;
                m_thread = new Thread(ThreadProc);
                m_thread.Name = "ShtrihPrint scale";
                m_terminating = false;
                m_thread.Start();
            }
        }
    }
}
