/*
 * Holds a dropout reason as an API value and a display name, both set only by the constructor.
 * ToString returns the display name, so a list control shows it while ApiName stays available for
 * requests.
 */
using System;

namespace HonestSign
{
    [Serializable]
    public class DropoutReason
    {
        /// <summary>
        /// Готовый к публикации API
        /// </summary>
        public string ApiName { get; private set; }

        /// <summary>
        /// Отображаемое имя
        /// </summary>
        public string FrendlyName { get; private set; }

        public DropoutReason(string apiName, string frendlyName)
        {
            ApiName = apiName;
            FrendlyName = frendlyName;
        }

        public override string ToString()
        {
            return FrendlyName;
        }
    }
}
