/*
 * Simulates a scale without touching any device. SetStream disposes the running timer and clears
 * the reading under m_sync. For a non-null stream it then starts a thread-pool timer that fires at
 * once and then every m_periodMs; the stream itself is never read. OnTick replaces the reading
 * under the same lock. GetWeightInfo returns Clone of the reading under that lock, or null before
 * the first tick and after SetStream(null).
 */
using System;
using System.IO;
using System.Threading;

namespace Melvania.ScaleLib.ScalePlugins.Emulator
{
    /// <summary>
    /// Эмулятор весов: устройство не нужно, поток не читается. Каждые 3 секунды на пустую платформу
    /// кладётся груз случайной массы (0.1 - 5 кг), затем снимается.
    /// </summary>
    public class Scale : Melvania.ScaleLib.Scale.IScale
    {
        const int m_periodMs = 3000;

        readonly object m_sync = new object();
        readonly Random m_random = new Random();

        Melvania.ScaleLib.Scale.WeightInfo m_weightInfo;
        Timer m_timer;

        public static Guid EmulatorId { get { return new Guid("{b0d6a421-6ba4-4df4-9c22-a8b468f587ca}"); } }

        public Guid Id { get { return Scale.EmulatorId; } }

        public string GetFriendlyName()
        {
            return "Эмулятор весов";
        }

        public Melvania.ScaleLib.Scale.WeightInfo GetWeightInfo()
        {
            lock (m_sync)
            {
                return (Melvania.ScaleLib.Scale.WeightInfo)m_weightInfo?.Clone();
            }
        }

        public void SetStream(Stream stream)
        {
            // Закрываемся
            m_timer?.Dispose();
            m_timer = null;
            lock (m_sync)
            {
                m_weightInfo = null;
            }

            // Открываемся
            if (stream != null)
                m_timer = new Timer(OnTick, null, 0, m_periodMs);
        }

        private void OnTick(object state)
        {
            lock (m_sync)
            {
                // A null or non-zero reading becomes 0, and a zero reading becomes Next(100, 5000)
                // / 1000, so ticks alternate between empty and loaded. For example, 2345 gives
                // 2.345 kg; since the upper bound is exclusive, loads run from 0.100 to 4.999 kg.
                decimal weight = m_weightInfo == null || m_weightInfo.Weight != 0m ? 0m : m_random.Next(100, 5000) / 1000m;
                m_weightInfo = new Melvania.ScaleLib.Scale.WeightInfo(weight, Melvania.ScaleLib.Scale.StableState.Stable)
                {
                    WeightType = Melvania.ScaleLib.Scale.WeightType.Gross,
                    WeightUnit = Melvania.ScaleLib.Scale.WeightUnit.kg,
                };
            }
        }
    }
}
