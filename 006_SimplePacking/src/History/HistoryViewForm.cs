/*
 * Mirrors the history in a list box of Entry wrappers. Items are appended as they arrive, removed
 * by reference and selected as current, and each row's text is built by Describe from the item's
 * concrete type. Because a close by the user only hides the window, the same window and its list
 * can be shown again.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SimplePacking.History
{
	/// <summary>
	/// Lists the history entries in the order they were recorded and marks the current one (the last
	/// applied). Closing only hides the window, since the HistoryManager keeps feeding it.
	/// </summary>
	public class HistoryViewForm : XtraForm
	{
		/// <summary>
		/// Holds Entry wrappers rather than the items, so each row's text comes from Describe.
		/// </summary>
		private readonly ListBox listBox_History;

		public HistoryViewForm()
		{
			Text = "История изменений";
			Size = new Size(420, 480);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			listBox_History = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
			Controls.Add(listBox_History);
		}

		public void AddHistoryItem(HistoryItem historyItem)
		{
			listBox_History.Items.Add(new Entry(historyItem));
		}

		public void Remove(HistoryItem historyItem)
		{
			// Searched from the end, where the newest entries are, and only the first match is
			// removed.
			for (int i = listBox_History.Items.Count - 1; i >= 0; i--)
			{
				if (((Entry)listBox_History.Items[i]).Item == historyItem)
				{
					listBox_History.Items.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Null (nothing applied) clears the mark.
		/// </summary>
		public void SetCurrent(HistoryItem historyItem)
		{
			// Cleared first, so an item that is not in the list leaves nothing selected.
			listBox_History.SelectedIndex = -1;
			for (int i = 0; i < listBox_History.Items.Count; i++)
			{
				if (((Entry)listBox_History.Items[i]).Item == historyItem)
				{
					listBox_History.SelectedIndex = i;
					return;
				}
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Only a close by the user is turned into hiding; any other close reason closes the
			// form.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
			base.OnFormClosing(e);
		}

		private class Entry
		{
			public Entry(HistoryItem item)
			{
				Item = item;
			}

			public HistoryItem Item { get; }

			public override string ToString() => Describe(Item);
		}

		private static string Describe(HistoryItem item)
		{
			switch (item)
			{
				case PropertyChangedHistory p:
					return $"{p.Source.GetType().Name}.{p.PropertyName}: {p.BeforeValue} → {p.AfterValue}";
				case CollectionChangedHistory c:
					// Any action other than Add is shown as a removal; the objects are listed by
					// their type names.
					return $"{(c.Action == CollectionChangeAction.Add ? "Добавлено" : "Удалено")}: {string.Join(", ", System.Linq.Enumerable.Select(c.Objects, x => x.GetType().Name))}";
				case RowAddedHistory r:
					return $"Строка добавлена: {r.Table.TableName}";
				case RowDeletedHistory r:
					return $"Строка удалена: {r.Table.TableName}";
				case CollectionHistoryItem g:
					return $"Группа изменений ({g.Items.Count})";
				default:
					return item.GetType().Name;
			}
		}
	}
}
