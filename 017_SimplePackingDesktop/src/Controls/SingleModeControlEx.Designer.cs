using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Melvania.Logs;
using Common;
using Common.Events;
using Common.Label.PrintHelper;
using Common.ScanDecode;
using Common.Services.Extensions;
using DevExpress.DataProcessing.InMemoryDataProcessor;
using DevExpress.XtraBars.Helpers;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraLayout;
using DevExpress.XtraReports.UI;
using HonestSign;
using HonestSign.Controls;
using HonestSign.Services;
using HonestSign.Storage.Entities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SimplePacking.FormsHelper;
using SimplePacking.Global;
using SimplePacking.Model.Common.DtoExt;
using SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor;
using SimplePacking.View.OperatorWorkplace.Impl.Activation;
using SimplePackingDesktop.Controls.MasterCodes;

namespace SimplePackingDesktop.Controls;

public partial class SingleModeControlEx : XtraUserControl, IHonestSignControl
{
	private void sbttnOperatorLeft_Click(object sender, EventArgs e)
	{
		int selectedIndex = cbOperators.SelectedIndex;
		selectedIndex--;
		if (selectedIndex >= 0)
		{
			cbOperators.SelectedIndex = selectedIndex;
		}
	}

	private void sbttnOperatorRight_Click(object sender, EventArgs e)
	{
		int selectedIndex = cbOperators.SelectedIndex;
		selectedIndex++;
		if (selectedIndex <= cbOperators.Properties.Items.Count - 1)
		{
			cbOperators.SelectedIndex = selectedIndex;
		}
	}

	private void cbProducts_SelectedIndexChanged(object sender, EventArgs e)
	{
		m_project.SelectedPortionTara = null;
		m_project.SelectedProduct = ((CommonItemComboBoxItem)cbProducts.SelectedItem).DataRow;
		UpdateTaraLabel();
		UpdateNomenclatureVariables();
	}

	private void UpdateTaraLabel()
	{
		if (InvokeRequired)
		{
			Invoke(new Action(UpdateTaraLabel));
			return;
		}
		m_project.SelectedTara = GetSelectedTara();
		decimal num = ((m_project.SelectedTara == null) ? default(decimal) : ((decimal)m_project.SelectedTara["Weight"]));
		string arg = ((m_project.SelectedTara == null) ? string.Empty : ((string)m_project.SelectedTara["Name"]));
		layoutControlItem_Tara.Text = $"ТАРА {arg}";
		lcTare.Text = $"{num}";
	}

	private void cbOperators_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (cbOperators.SelectedItem != null)
		{
			m_project.SelectedOperator = ((CommonItemComboBoxItem)cbOperators.SelectedItem).DataRow;
			UpdateOperatorVariables();
			m_stateSaver?.SaveState();
		}
	}

	private void imageSlider1_DoubleClick(object sender, EventArgs e)
	{
		Image? currentImage = ((ImageSlider)sender).CurrentImage;
		if (currentImage != null)
		{
			using LabelPreviewForm labelPreviewForm = new LabelPreviewForm();
			double num = labelPreviewForm.Width;
			double num2 = labelPreviewForm.Height;
			if (currentImage.Size.Width > currentImage.Size.Height)
			{
				num = num2 * ((double)currentImage.Size.Width / (double)currentImage.Size.Height);
				labelPreviewForm.Width = Convert.ToInt32(num);
			}
			else if (currentImage.Size.Height > currentImage.Size.Width)
			{
				num2 = num * ((double)currentImage.Size.Height / (double)currentImage.Size.Width);
				labelPreviewForm.Height = Convert.ToInt32(num2);
			}
			labelPreviewForm.Image = currentImage;
			labelPreviewForm.ShowDialog();
		}
	}

	private void sbttnWorkStatus_Click(object sender, EventArgs e)
	{
		using (WorkStatusForm workStatusForm = new WorkStatusForm(m_workStatus, _loggerFactory))
		{
			workStatusForm.ShowDialog();
		}
	}

	private void cbProductType_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (cbProductType.SelectedItem != null)
		{
			int productTypeId = ((CommonItemComboBoxItem)cbProductType.SelectedItem).Id;
			cbProducts.Properties.Items.Clear();
			m_products = (from x in m_project.DataSet.Tables["Products"].Rows.OfType<DataRow>()
				where (int)x["IdProductType"] == productTypeId
				select new CommonItemComboBoxItem
				{
					Id = (int)x["Id"],
					Name = (string)x["Name"],
					DataRow = x
				} into x
				orderby x.Name
				select x).ToArray();
			DevExpress.XtraEditors.Controls.ComboBoxItemCollection items = cbProducts.Properties.Items;
			CommonItemComboBoxItem[] source = m_products;
			items.AddRange(source.ToArray());
			cbProducts.SelectedItem = m_products.First();
			cbTemplates.Properties.Items.Clear();
			if (!m_project.DataSet.Tables.Contains(Project.TemplatesTableName))
			{
				XtraMessageBox.Show("У выбранного типа номенклатуры нет привязанных шаблонов этикетки", "Маркировка", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			List<DataRow> source2 = m_project.DataSet.Tables[Project.TemplatesTableName].Rows.OfType<DataRow>().Where((DataRow x) => (int)x[Project.TemplatesTable_IdProductTypeFieldName] == productTypeId).ToList();
			if (source2.Count == 0)
			{
				XtraMessageBox.Show("У типа номенклатуры нет привязанных шаблонов этикетки", "Маркировка", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			source2.ForEach(delegate(DataRow x)
			{
				Common.Label.Template? template = m_project.Templates.FirstOrDefault((Common.Label.Template y) => y.Name == (string)x["Name"]);
				if (template != null)
				{
					cbTemplates.Properties.Items.Add(template);
				}
			});
			if (cbTemplates.Properties.Items.Count != 0)
			{
				cbTemplates.SelectedIndex = 0;
			}
		}
	}

	private void simpleButton1_Click(object sender, EventArgs e)
	{
		int selectedIndex = cbProductType.SelectedIndex;
		selectedIndex--;
		if (selectedIndex >= 0)
		{
			cbProductType.SelectedIndex = selectedIndex;
		}
	}

	private void simpleButton2_Click(object sender, EventArgs e)
	{
		int selectedIndex = cbProductType.SelectedIndex;
		selectedIndex++;
		if (selectedIndex <= cbProductType.Properties.Items.Count - 1)
		{
			cbProductType.SelectedIndex = selectedIndex;
		}
	}

	private void simpleButton5_Click(object sender, EventArgs e)
	{
		int selectedIndex = cbTemplates.SelectedIndex;
		selectedIndex--;
		if (selectedIndex >= 0)
		{
			cbTemplates.SelectedIndex = selectedIndex;
		}
	}

	private void simpleButton6_Click(object sender, EventArgs e)
	{
		int selectedIndex = cbTemplates.SelectedIndex;
		selectedIndex++;
		if (selectedIndex <= cbTemplates.Properties.Items.Count - 1)
		{
			cbTemplates.SelectedIndex = selectedIndex;
		}
	}

	private void lcTare_Click(object sender, EventArgs e)
	{
		if (!m_isTareFromScale)
		{
			DataRow? dataRow = m_project.DataSet.Tables["Containers"].AsEnumerable().FirstOrDefault((DataRow x) => (int)x["Id"] == 13022025);
			if (dataRow == null)
			{
				dataRow = m_project.DataSet.Tables["Containers"].NewRow();
				dataRow["Id"] = 13022025;
				dataRow["Name"] = "с весов";
				m_project.DataSet.Tables["Containers"].Rows.Add(dataRow);
			}
			if (_weightProcessor?.Weight != null)
			{
				decimal weight = _weightProcessor.Weight.Weight;
				dataRow["Weight"] = weight;
				m_project.SelectedPortionTara = dataRow;
				UpdateTaraLabel();
			}
			m_isTareFromScale = true;
		}
		else
		{
			m_project.SelectedPortionTara = m_project.DataSet.Tables["Containers"].AsEnumerable().FirstOrDefault((DataRow x) => (int)x["Id"] == (int)m_project.SelectedProduct["IdContainerPortion"]);
			UpdateTaraLabel();
			m_isTareFromScale = false;
		}
	}

	public void AttachHonestSign(HonestSign.HonestSign honestSign)
	{
		m_honestSign = honestSign;
	}

	private void checkButton_PrintOnPortion_CheckedChanged_1(object sender, EventArgs e)
	{
		Settings.Instance.IsPrintPortionLabel = checkButton_PrintOnPortion.Checked;
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
}
