// Stand-in for the marking-code service: runs the server on 127.0.0.1 until Enter is pressed.
using System;

namespace HonestSignServer
{
    static class Program
    {
        /// <summary>Arguments: [port] [omsId]; prints the address to put into the HonestSign.Server* settings and the OMS id.</summary>
        static void Main(string[] args)
        {
            using (var server = new MarkingServer(args.Length > 0 ? int.Parse(args[0]) : 0, args.Length > 1 ? args[1] : null))
            {
                Console.WriteLine("{0} omsId={1}", server.Address, server.OmsId);
                Console.ReadLine();
            }
        }
    }
}
