/*
 * Pairs a key combination with the action to run when it is pressed.
 */
using System;
using System.Windows.Forms;

namespace SimplePacking.Utils
{
	public class ShortCut
	{
		
		public readonly Keys Keys;
		public readonly Action Action;

		public ShortCut(Keys keys, Action action)
		{
			Keys = keys;
			Action = action;
		}
	}

}
