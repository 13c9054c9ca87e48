/*
 * Exception carrying the printing State that failed, as Printer.PrintAsync does with
 * State.NoPrinter, optionally with a message.
 */
using System;

namespace SimplePackingDesktop
{
    public class PrintException : Exception
    {
        public readonly State PrintState;

        public PrintException(State printState)
        {
            PrintState = printState;
        }

        public PrintException(State printState, string message): base(message) 
        {
            PrintState = printState;
        }
    }
}
