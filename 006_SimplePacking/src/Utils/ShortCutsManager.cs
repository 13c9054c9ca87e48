/*
 * Holds the registered shortcuts and runs every one whose keys equal the pressed key data, for
 * both preview key-down and key events. A flag blocks re-entry, so a key event raised while an
 * action is running returns false and runs nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SimplePacking.Utils
{
	public class ShortCutsManager
	{
		public ShortCutsManager()
		{
			ShortCuts = new List<ShortCut>();
		}
		public ShortCutsManager RegisterShortCut(ShortCut shortCut)
		{
			ShortCuts.Add(shortCut);
			return this;
		}

		internal bool Process(PreviewKeyDownEventArgs e)
		{
			if(m_processing)
				return false;

			m_processing = true;
			try
			{
				// Matches are copied to a list first, so an action that registers a new shortcut
				// does not disturb the iteration.
				ShortCuts
					.Where(sc => sc.Keys == e.KeyData)
					.ToList()
					.ForEach(sc => sc.Action.Invoke());

				return ShortCuts.Any(x => x.Keys == e.KeyData);
			}
			finally
			{
				m_processing = false;
			}
		}

		internal bool Process(KeyEventArgs e)
		{
			if (m_processing)
				return false;

			m_processing = true;
			try
			{
				ShortCuts
					.Where(sc => sc.Keys == e.KeyData)
					.ToList()
					.ForEach(sc => sc.Action.Invoke());

				return ShortCuts.Any(x => x.Keys == e.KeyData);
			}
			finally
			{
				m_processing = false;
			}
		}


		public readonly List<ShortCut> ShortCuts;
		private bool m_processing;
	}

}
