/*
 * Immutable pair of a detected scale and the serial port it answered on; the port is null for
 * network detection.
 */
using Melvania.ScaleLib.Scale;

namespace SimplePacking.Model.OperatorWorkplace.Services.Scales
{
    public class ScalesDetectionResult
    {
        public string SerialPort { get; }
        public IScale Scale { get; }

        public ScalesDetectionResult(string serialPort, IScale scale)
        {
            SerialPort = serialPort;
            Scale = scale;
        }
    }
}
