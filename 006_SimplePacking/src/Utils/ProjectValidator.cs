/*
 * Checks a packing project for problems and returns them as issue records for display. Each
 * private check reads one part of the project: the Products table for missing or unknown product
 * types, duplicate identifiers and empty image columns; the counters and the Logs table for
 * formulas with errors; and label templates for bad formulas and empty images. The checks are lazy
 * sequences, so none of them runs until Validate copies it into its list.
 */
using System;
using Common;
using Common.Label;
using Common.Labels;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using NCalc;

namespace SimplePacking.Utils
{
	public static class ProjectValidator
	{
		/// <summary>
		/// DBNull becomes a fixed placeholder text, a null reference becomes an empty string, and
		/// any other value uses its ToString.
		/// </summary>
		private static string IdToStr(object obj)
		{
			if (obj == DBNull.Value)
				return "Идентификатор не указан";

			return obj?.ToString() ?? string.Empty;
		}

		/// <summary>
		/// Labels a product row as its name followed by its identifier in parentheses, e.g. Widget
		/// (42).
		/// </summary>
		private static string RowToString(DataRow row)
		{
			return string.Format("{0} ({1})", row["Name"], IdToStr(row["Identifier"]));
		}

		private static IEnumerable<IIssue> ValidateProductWithoutProductType(Project project)
		{
			return project.DataSet.Tables["Products"].Rows
				.OfType<DataRow>()
				.Where(row => row["IdProductType"] == DBNull.Value)
				.Select(row => new MissedFieldValueIssue { Table = "Номенклатура", MissedField = "Тип номенклатуры", Row = RowToString(row) });
		}

		/// <summary>
		/// Collects the ids of existing product types, then flags each product whose non-null type
		/// id is not among them; it reuses the missing-type record, so a dangling reference is
		/// reported the same way as an absent one.
		/// </summary>
		private static IEnumerable<IIssue> ValidateProductWithInvalidProductType(Project project)
		{
			var productTypes = project.DataSet.Tables["ProductTypes"].Rows
				.OfType<DataRow>()
				.Where(row => row["Id"] != DBNull.Value)
				.Select(row => (int)row["Id"])
				.ToHashSet();

			return project.DataSet.Tables["Products"].Rows
				.OfType<DataRow>()
				.Where(row => row["IdProductType"] != DBNull.Value)
				.Where(row => !productTypes.Contains((int)row["IdProductType"]))
				.Select(row => new MissedFieldValueIssue { Table = "Номенклатура", MissedField = "Тип номенклатуры", Row = RowToString(row) });
		}

		/// <summary>
		/// Only non-empty identifiers are checked. Example: products A and B that both have
		/// identifier 7 form one group of two, giving one issue with Identifier 7 and Rows A (7),B
		/// (7); a unique identifier gives nothing.
		/// </summary>
		private static IEnumerable<IIssue> ValidateProductIdentifiers(Project project)
		{
			var rows = project.DataSet.Tables["Products"].Rows
				.OfType<DataRow>()
				.Where(row => row["Identifier"] != DBNull.Value)
				.Where(row => !string.IsNullOrEmpty((string)row["Identifier"]))
				.Select(row => new { Row = RowToString(row), Identifier = IdToStr(row["Identifier"]) })
				.ToArray();

			foreach (var group in rows.GroupBy(x => x.Identifier, x => x.Row))
			{
				var groupRows = group.ToList();
				if (groupRows.Count > 1)
					yield return new DuplicatedIdentifiersIssue { Identifier = group.Key, Rows = string.Join(",", groupRows) };
			}
		}

		private static IEnumerable<IIssue> ValidateFormulasInDbAndCounters(Project project)
		{
			var productCounters = project.ProductCounters
				.Where(x => x.FormulaHasErrors)
				.Select(x => new BadFormulaIssue { Error = x.FormulaError, ObjectName = x.Name, ObjectType = "Счетчики/Номенклатура" });
			var boxCounters = project.BoxCounters
				.Where(x => x.FormulaHasErrors)
				.Select(x => new BadFormulaIssue { Error = x.FormulaError, ObjectName = x.Name, ObjectType = "Счетчики/Ящик" });
			var containerCounters = project.ContainterCounters
				.Where(x => x.FormulaHasErrors)
				.Select(x => new BadFormulaIssue { Error = x.FormulaError, ObjectName = x.Name, ObjectType = "Счетчики/Паллет" });
			var operatorCounters = project.OperatorCounters
				.Where(x => x.FormulaHasErrors)
				.Select(x => new BadFormulaIssue { Error = x.FormulaError, ObjectName = x.Name, ObjectType = "Счетчики/Оператор" });
			var onDemandCounters = project.UserCounters
				.Where(x => x.FormulaHasErrors)
				.Select(x => new BadFormulaIssue { Error = x.FormulaError, ObjectName = x.Name, ObjectType = "Счетчики/По запросу" });
			// Log entries keep no error state of their own, so each Value is parsed here with
			// NCalc, and the Header names the entry in the issue.
			var logs = project.DataSet.Tables["Logs"].Rows
				.OfType<DataRow>()
				.Select(x => new { Row = x["Header"]?.ToString(), Formula = new Expression(x["Value"]?.ToString()) })
				.Where(x => x.Formula.HasErrors())
				.Select(x => new BadFormulaIssue { Error = x.Formula.Error, ObjectType = "Журнал", ObjectName = x.Row });

			return productCounters
				.Concat(boxCounters)
				.Concat(containerCounters)
				.Concat(operatorCounters)
				.Concat(onDemandCounters)
				.Concat(logs);
		}

		private static IEnumerable<IIssue> ValidateFormulasInLabels(Project project)
		{
			foreach (var label in project.Templates.SelectMany(x => x.LabelTemplate2024s))
			{
				// The items of a 2024 label are diagram items; text, barcode and image items hold a formula.
				foreach (var item in label.Items)
				{
					// Only text, barcode and image items carry a formula; for any other item type
					// this chain yields null and the item is skipped.
					var formula = (item as TextBoxLabel)?.Formula ?? (item as BarcodeLabel)?.Formula ?? (item as ImageLabel)?.Formula;
					var expression = string.IsNullOrEmpty(formula) ? null : new Expression(formula);
					if (expression?.HasErrors() ?? false)
						yield return new BadFormulaIssue
						{
							Error = expression.Error,
							ObjectType = "Шаблон этикетки/" + label.FriendlyName,
							ObjectName = string.Format("{0} (X={1}, Y={2})", item.GetType().Name, item.X, item.Y)
						};
				}
			}
		}

		private static IEnumerable<IIssue> ValidateImagesOnLabelTemplates(Project project)
		{
			foreach (var label in project.Templates.SelectMany(x => x.LabelTemplate2024s))
			{
				foreach (var item in label.Items.OfType<ImageLabel>())
				{
					// Only empty image data is checked; the content of non-empty data is not
					// validated.
					if (item.Image == null || item.Image.Length == 0)
						yield return new ImageLabelItemIsEmptyIssue
						{
							LabelTemplateName = label.FriendlyName,
							LabelItemName = string.Format("Изображение (X={0}, Y={1})", item.X, item.Y)
						};
				}
			}
		}

		private static IEnumerable<IIssue> ValidateImagesInProducts(Project project)
		{
			var products = project.DataSet.Tables["Products"];
			// Image columns are found by a column name containing SPImageField_, and the column
			// caption becomes the field name shown in the issue.
			var imagesFields = products.Columns
				.OfType<DataColumn>()
				.Where(x => x.ColumnName.Contains("SPImageField_"))
				.ToArray();

			// Each empty image cell yields its own issue, so a row with two empty image columns
			// gives two issues; a zero-length byte array counts as empty, just like DBNull.
			return products.Rows
				.OfType<DataRow>()
				.SelectMany(row => imagesFields
					.Where(imageField => row[imageField] == DBNull.Value || ((byte[])row[imageField]).Length == 0)
					.Select(imageField => new MissedFieldValueIssue { Table = "Номенклатура", MissedField = imageField.Caption, Row = RowToString(row) }));
		}

		/// <summary>
		/// The issues appear in the order the checks run, and the list is empty when nothing is
		/// found.
		/// </summary>
		public static List<IIssue> Validate(Project project)
		{
			var list = new List<IIssue>();
			list.AddRange(ValidateProductWithoutProductType(project));
			list.AddRange(ValidateProductWithInvalidProductType(project));
			list.AddRange(ValidateProductIdentifiers(project));
			list.AddRange(ValidateFormulasInDbAndCounters(project));
			list.AddRange(ValidateFormulasInLabels(project));
			list.AddRange(ValidateImagesOnLabelTemplates(project));
			list.AddRange(ValidateImagesInProducts(project));
			
			return list;
		}
	} 

}
