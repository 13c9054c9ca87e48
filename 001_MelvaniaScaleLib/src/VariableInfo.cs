using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvania.ScaleLib
{
    /// <summary>
    /// Информация о переменной. ABN-AP11
    /// </summary>
    class VariableInfo
    {
        /// <summary>
        /// Индекс первого байта значения в переменной
        /// </summary>
        internal const int SourceStartIndex = 6;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="startIndex">Смещение</param>
        /// <param name="length">Длина (байт)</param>
        /// <param name="vartype">Тип переменной</param>
        internal VariableInfo(int startIndex, int length, Type vartype)
        {
            // Offsets are relative to the value area, which starts SourceStartIndex bytes into the
            // source buffer.
            if (startIndex < 0)
                throw new ArgumentException("startIndex");

            if (length < 0)
                throw new ArgumentException("length");

            StartIndex = startIndex;
            Length = length;
            VarType = vartype ?? throw new ArgumentNullException("vartype");
        }

        /// <summary>
        /// Смещение
        /// </summary>
        internal int StartIndex { get; private set; }

        /// <summary>
        /// Длина
        /// </summary>
        internal int Length { get; private set; }

        /// <summary>
        /// Тип
        /// </summary>
        internal Type VarType { get; private set; }

        /// <summary>
        /// Получить VS полезное значение
        /// </summary>
        internal byte[] GetValueInVs(byte[] source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            List<byte> buffer = new List<byte>();
            // Reads bytes [StartIndex+6, StartIndex+6+Length); a source shorter than that throws
            // IndexOutOfRangeException. Length 0 gives an empty array.
            for (int i = StartIndex + SourceStartIndex; i < StartIndex + SourceStartIndex + Length; i++)
                buffer.Add(source[i]);
            return buffer.ToArray();
        }

        /// <summary>
        /// Получить значение
        /// </summary>
        internal object GetValue(byte[] source)
        {
            // Only DateTime is decoded as a date; every other VarType falls through to the integer
            // decoding.
            if (VarType == typeof(DateTime))
                return GetDate(GetValueInVs(source));
            return GetInt(GetValueInVs(source));
        }

        /// <summary>
        /// Преобразовать VS-сообщение в дату
        /// </summary>
        internal static DateTime GetDate(byte[] source)
        {
            // Код года YY отсчитывается от 2000 года.
            Logs.Logger.Trace("YEAR: {0}, MON: {1}, DAY: {2}, HOUR: {3}, MIN:{4}, SEC:{5}", 2000 + source[0], source[1] + 1, source[2] + 1, source[3], source[4], source[5]);
            // Month and day are sent zero-based, hence the +1; the year byte is an offset from
            // 2000. Needs at least six bytes, and out-of-range fields make the DateTime
            // constructor throw.
            return new DateTime(2000 + source[0], source[1] + 1, source[2] + 1, source[3], source[4], source[5]);
        }

        /// <summary>
        /// Преобразовать VS-сообщение в целое число
        /// </summary>
        internal static int GetInt(byte[] source)
        {
            // Each byte is weighted by 16^i, not 256^i, so bytes {0x03, 0x02} give 3 + 2*16 = 35.
            // An empty array gives 0.
            int result = 0;
            for (int i = 0; i < source.Length; i++)
                result += source[i] * (int)Math.Pow(0x10, i);
            return result;
        }
    }
}
