/*
 * Hosts a label editor: a diagram canvas shows the items of one LabelTemplate2024, toolbar buttons
 * add text, barcode, image, symbol and shape items, and a context menu and keys cut, copy, paste,
 * delete and restack them. AttactProject must run first; it wires project events, builds the
 * CommonProperties shown in the lower grid and fills the template lookup. Choosing a Template
 * fills the subtemplate combo, and choosing a subtemplate sets LabelTemplate, which loads its
 * items onto the canvas. Edits go into LabelTemplate.Items, and LabelItemsCollectionChanged
 * mirrors them onto the diagram. Product, operator, tara and item property changes all end in
 * FieldsRecalc, which redraws every item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Policy;
using System.Windows.Forms;
using WelriLia.Controls;
using Common;
using Common.Fonts;
using Common.Formula.FormulaEditor;
using Common.Label;
using Common.Labels;
using DevExpress.Data.Filtering;
using DevExpress.Diagram.Core;
using DevExpress.Utils.Extensions;
using DevExpress.XtraBars;
using DevExpress.XtraDiagram;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraPrinting;
using DevExpress.XtraVerticalGrid;

namespace WelriLia
{
	public partial class LabelEditorControl : XtraUserControl
	{
		/// <summary>
		/// Zoom as a factor, moved in steps of 0.25 by the mouse wheel and mapped to
		/// CommonProperties.ZoomFactorEnum; 1 is 100%.
		/// </summary>
		private float m_zoomFactor = 1f;

		private Project m_project;

		/// <summary>
		/// The subtemplate being edited. Its Items collection is the source of truth, and the
		/// diagram holds the same item objects.
		/// </summary>
		private LabelTemplate2024 m_labelTemplate;

		/// <summary>
		/// In-process clipboard of binary-serialized items, separate from the system clipboard.
		/// Copy and cut append to it, and Paste empties it once it has used every entry.
		/// </summary>
		private ObservableCollection<ClipboardItem> m_clipboard;

		/// <summary>
		/// Shown in propertyGridControl1. It also carries the zoom and the label width and height,
		/// and it is replaced on every AttactProject.
		/// </summary>
		private CommonProperties m_commonProperties;

	    private IFontsService m_fontService;

        private SvgSymbolsService m_svgSymbolsService;

		/// <summary>
		/// Template last chosen in the top lookup. The LabelTemplate setter checks new subtemplates
		/// against it, and projectObserver1 filters by it.
		/// </summary>
		private Template m_currentTemplate;

		public DiagramControl DiagramControl
		{
			get
			{
				return diagramControl;
			}
		}

		/// <summary>
		/// Highlight mode for the canvas. It is switched off before a label change and before a
		/// project save, and paused while Copy serializes items.
		/// </summary>
		public Backlight Backlight { get; set; }

		/// <summary>
		/// Set by Copy when it pauses the backlight, so that it can switch the backlight back on
		/// afterwards.
		/// </summary>
		private bool m_IfTheBacklightWasOn;

		public LabelEditorControl()
		{
			InitializeComponent();
			m_clipboard = new ObservableCollection<ClipboardItem>();
			diagramControl.SelectionChanged += DiagramControl_SelectionChanged;
			// Zero page margin, so the page is exactly the label size computed from Width and
			// Height.
			diagramControl.OptionsView.PageMargin = new Padding(0);
			diagramControl.KeyDown += DiagramControl_KeyDown;
			diagramControl.MouseDoubleClick += DiagramControl_MouseDoubleClick;
			// Buttons[0] is the combo drop-down. Indices 1 to 3 are the add, edit and delete glyph
			// buttons, in the order InitializeComponent adds them.
			repositoryItemSearchLookUpEdit_Templates.Buttons[1].Click += LabelEditorControl_AddClick;
			repositoryItemSearchLookUpEdit_Templates.Buttons[2].Click += LabelEditorControl_EditClick;
			repositoryItemSearchLookUpEdit_Templates.Buttons[3].Click += LabelEditorControl_DeleteClick;
			// No label exists yet, so these buttons start disabled; the LabelTemplate setter
			// enables them later.
			barButtonItem_Text.Enabled = LabelTemplate != null;
			barButtonItem_Barcode.Enabled = LabelTemplate != null;
			barButtonItem_Image.Enabled = LabelTemplate != null;
			barButtonItem_Symbols.Enabled = LabelTemplate != null;
			barButtonItem_Shapes.Enabled = LabelTemplate != null;
			Backlight = new Backlight(diagramControl);
			this.diagramControl.MouseWheel += DiagramControl_MouseWheel;
			// NoSort keeps the CommonProperties rows in their declared order instead of
			// alphabetical order.
			propertyGridControl1.OptionsBehavior.PropertySort = DevExpress.XtraVerticalGrid.PropertySort.NoSort;

		}

		/// <summary>
		/// Each wheel event moves zoom by one 0.25 step in the direction of Delta, whatever its
		/// size. The ends are held by checking the enum, not the float: at 1.0, scrolling up gives
		/// 1.25 and p125, while at p300 scrolling up leaves 3.0. Nothing happens before
		/// AttactProject has created m_commonProperties. The page is centred again after each step.
		/// </summary>
		private void DiagramControl_MouseWheel(object sender, MouseEventArgs e)
		{
			if(m_commonProperties == null)
				return;
			if(e.Delta > 0)
			{
				if(m_commonProperties.ZoomFactor != CommonProperties.ZoomFactorEnum.p300)
					m_zoomFactor += 0.25f;
			}
			else if(e.Delta < 0)
				if(m_commonProperties.ZoomFactor != CommonProperties.ZoomFactorEnum.p25)
					m_zoomFactor -= 0.25f;
			m_commonProperties.ZoomFactor = ConvertFloatToZoomFactorEnum(m_zoomFactor);
			DevExpress.Diagram.Core.Native.ScrollingActions.AlignPage(this.diagramControl, new Nullable<DevExpress.Diagram.Core.HorizontalAlignmentKind>(DevExpress.Diagram.Core.HorizontalAlignmentKind.Center), new Nullable<DevExpress.Diagram.Core.VerticalAlignmentKind>(DevExpress.Diagram.Core.VerticalAlignmentKind.Center));
		}

		/// <summary>
		/// Exact float equality holds here because every value is 1.0 plus or minus multiples of
		/// 0.25, and such values are exact in binary. Any value outside the list falls through to
		/// p100.
		/// </summary>
		private CommonProperties.ZoomFactorEnum ConvertFloatToZoomFactorEnum(float zoomFactor)
		{
			if(zoomFactor == 0.25f) return CommonProperties.ZoomFactorEnum.p25;
			else if(zoomFactor == 0.5f) return CommonProperties.ZoomFactorEnum.p50;
			else if(zoomFactor == 0.75f) return CommonProperties.ZoomFactorEnum.p75;
			else if(zoomFactor == 1.0f) return CommonProperties.ZoomFactorEnum.p100;
			else if(zoomFactor == 1.25f) return CommonProperties.ZoomFactorEnum.p125;
			else if(zoomFactor == 1.5f) return CommonProperties.ZoomFactorEnum.p150;
			else if(zoomFactor == 1.75f) return CommonProperties.ZoomFactorEnum.p175;
			else if(zoomFactor == 2.0f) return CommonProperties.ZoomFactorEnum.p200;
			else if(zoomFactor == 2.25f) return CommonProperties.ZoomFactorEnum.p225;
			else if(zoomFactor == 2.5f) return CommonProperties.ZoomFactorEnum.p250;
			else if(zoomFactor == 2.75f) return CommonProperties.ZoomFactorEnum.p275;
			else if(zoomFactor == 3.0f) return CommonProperties.ZoomFactorEnum.p300;
			return CommonProperties.ZoomFactorEnum.p100;
		}

		/// <summary>
		/// Delete needs KeyData with no modifiers, while C and V need Ctrl. Both Copy and Paste use
		/// the in-process clipboard, and Delete asks for confirmation first.
		/// </summary>
		private void DiagramControl_KeyDown(object sender, KeyEventArgs e)
		{
			e.SuppressKeyPress = false;
			if(e.KeyData == Keys.Delete)
			{
				Delete();
			}
			else if(e.Control && e.KeyCode == Keys.C)
			{
				Copy();
			}
			else if(e.Control && e.KeyCode == Keys.V)
			{
				Paste();
			}
		}

		/// <summary>
		/// Works only when a Template is selected and the user confirms. It removes the template
		/// from the project and clears its product-type references through TemplateHelper. If no
		/// templates remain, the label being edited is dropped.
		/// </summary>
		private void LabelEditorControl_DeleteClick(object sender, EventArgs e)
		{
			if(barEditItem_Templates.EditValue != null)
			{
				if(XtraMessageBox.Show(this, "Удалить выбранный шаблон?", "Шаблоны", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					var selectedTemplate = (Template)barEditItem_Templates.EditValue;
					m_project.Templates.Remove(selectedTemplate);
					TemplateHelper.DeleteReferenceToProductType(m_project, selectedTemplate);
					if(m_project.Templates.Count == 0)
					{
						LabelTemplate = null;
					}
				}
			}
		}

		private void LabelEditorControl_EditClick(object sender, EventArgs e)
		{
			if(barEditItem_Templates.EditValue != null)
			{
				var temp = (Template)barEditItem_Templates.EditValue;
				// The old name is kept so that subtemplate friendly names, which embed it, can be
				// rewritten after the dialog. For example, renaming "A" to "B" turns "A (Ящик)"
				// into "B (Ящик)".
				var oldName = temp.Name;
				using(var dlg = new TemplateEditForm((Template)barEditItem_Templates.EditValue, m_project, false))
				{
					dlg.ShowDialog();
				}
				if(temp.Name != oldName)
					temp.LabelTemplate2024s.ForEach(x => x.FriendlyName = x.FriendlyName.Replace(oldName, temp.Name));
				// The data source is rebound and the template is looked up again by Id, so the
				// lookup reselects it and shows the edited name.
				repositoryItemSearchLookUpEdit_Templates.DataSource = m_project.Templates;
				barEditItem_Templates.Refresh();
				var editValue = m_project.Templates.FirstOrDefault(x => x.Id == temp.Id);
				if(editValue != null)
				{
					barEditItem_Templates.EditValue = editValue;
				}
				barEditItem_Templates.Refresh();
				barEditItem_Subtemplates.Refresh();
			}
		}

		/// <summary>
		/// A blank name after the dialog counts as a cancel, and nothing is added. Otherwise three
		/// 58 by 60 subtemplates are created, with Name suffixes _portion, _box and _container.
		/// Their FriendlyName suffixes "(Порция)", "(Ящик)" and "(Поддон)" are the ones
		/// barEditItem_Templates_EditValueChanged searches for.
		/// </summary>
		private void LabelEditorControl_AddClick(object sender, EventArgs e)
		{
			var newTemplate = new Template();
			using(var dlg = new TemplateEditForm(newTemplate, m_project, true))
			{
				dlg.ShowDialog();
				if(string.IsNullOrWhiteSpace(newTemplate.Name))
				{
					return;
				}
				var lt = new LabelTemplate2024();
				lt.Name = newTemplate.Name + "_portion";
				lt.FriendlyName = $"{newTemplate.Name} (Порция)";
				lt.Width = 58;
				lt.Height = 60;
				newTemplate.LabelTemplate2024s.Add(lt);
				lt = new LabelTemplate2024();
				lt.Name = newTemplate.Name + "_box";
				lt.FriendlyName = $"{newTemplate.Name} (Ящик)";
				lt.Width = 58;
				lt.Height = 60;
				newTemplate.LabelTemplate2024s.Add(lt);
				lt = new LabelTemplate2024();
				lt.Name = newTemplate.Name + "_container";
				lt.FriendlyName = $"{newTemplate.Name} (Поддон)";
				lt.Width = 58;
				lt.Height = 60;
				newTemplate.LabelTemplate2024s.Add(lt);

				// Adding the template raises Templates.CollectionChanged, which rebinds the
				// lookup. Selecting the new last entry then opens its first subtemplate through
				// the templates EditValueChanged handler.
				m_project.Templates.Add(newTemplate);
				barEditItem_Templates.EditValue = m_project.Templates.Last();
			}
		}

		private void DiagramControl_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// The click point is converted to document coordinates, because item Bounds are in
			// document units and not in screen pixels.
			var pointFloat = new DevExpress.Utils.PointFloat(e.X, e.Y);
			pointFloat = diagramControl.PointToDocument(pointFloat);
			var items = diagramControl.Items.Where(x => x.Bounds.Contains(pointFloat));
			// Where never returns null. The count test is what ends the method on a click over
			// empty canvas.
			if(items == null || items.Count() == 0)
			{
				return;
			}
			// The item with the highest ZIndex is the one drawn on top, so it is the one the user
			// sees under the cursor. Every diagram item is cast to IZindex here.
			var item = items.OrderBy(x => ((Common.Labels.BarcodeLabels.IZindex)x).ZIndex).Last();
			// Text, barcode and image items open the formula editor. The formula is replaced only
			// on OK, and other item types ignore the double-click.
			switch(item)
			{
				case TextBoxLabel tbLabel:
					{
						using(var dlg = new XtraFormulaEditorForm(m_project, tbLabel.Formula))
						{
							if(dlg.ShowDialog() == DialogResult.OK)
							{
								tbLabel.Formula = dlg.Formula;
							}
						}
					}
					break;
				case BarcodeLabel bcLabel:
					{
						using(var dlg = new XtraFormulaEditorForm(m_project, bcLabel.Formula))
						{
							if(dlg.ShowDialog() == DialogResult.OK)
							{
								bcLabel.Formula = dlg.Formula;
							}
						}
					}
					break;
				case ImageLabel imgLabel:
					{
						using(var dlg = new XtraFormulaEditorForm(m_project, imgLabel.Formula))
						{
							if(dlg.ShowDialog() == DialogResult.OK)
							{
								imgLabel.Formula = dlg.Formula;
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// The previous project is detached first: the canvas is cleared, its events are unhooked
		/// and the label is dropped. LabelTemplate = null runs while m_project still holds the old
		/// project. Then the lookups are reset and the new project is stored. A null project leaves
		/// the editor empty, with only CommonProperties and the observer reset.
		/// </summary>
		public void AttactProject( Project project, IFontsService fontsService, SvgSymbolsService svgSymbolsService )
		{
            m_fontService = fontsService;
            m_svgSymbolsService = svgSymbolsService;
			if( m_project != null )
			{
				diagramControl.Items.Clear();
				m_project.SelectedProductChanged -= OnSelectedProductChanged;
                m_project.ProjectSettings.PropertyChanged -= project_PropertyChanged;
                m_project.SelectedOperatorChanged -= OnSelectedOperatorChanged;
                m_project.SelectedTaraChanged -= OnSelectedTaraChanged;
                m_project.Templates.CollectionChanged -= Templates_CollectionChanged;
                repositoryItemComboBox_Subtemplates.Items.Clear();
				m_project.BeforeSave -= M_project_BeforeSave;
				LabelTemplate = null;
			}
			repositoryItemSearchLookUpEdit_Templates.DataSource = null;
			repositoryItemComboBox_Subtemplates.Items.Clear();
			barEditItem_Templates.EditValue = null;

			m_project = project;
			// A new CommonProperties is created on every attach, including with a null project,
			// and its change event is subscribed fresh. It is made before a
			// template is chosen below, since loading the template sets its label size.
			m_commonProperties = new CommonProperties(this, this.m_project);

            this.propertyGridControl1.SelectedObject = m_commonProperties;
			m_commonProperties.PropertyChangedEx += M_commonProperties_PropertyChangedEx;
			projectObserver1.AttachProject( m_project );
			if( m_project != null )
			{
                // These subscriptions mirror the ones removed above. A later AttactProject depends
                // on that symmetry to detach cleanly.
                m_project.ProjectSettings.PropertyChanged += project_PropertyChanged;
                m_project.SelectedProductChanged += OnSelectedProductChanged;
                m_project.SelectedOperatorChanged += OnSelectedOperatorChanged;
                m_project.SelectedTaraChanged += OnSelectedTaraChanged;
                m_project.Templates.CollectionChanged += Templates_CollectionChanged;
                m_project.BeforeSave += M_project_BeforeSave;
                repositoryItemSearchLookUpEdit_Templates.DataSource = m_project.Templates;
				if(m_project.Templates.Count != 0)
				{
					// Selecting the first template fires barEditItem_Templates_EditValueChanged,
					// which fills the subtemplate combo and selects its first entry. The next two
					// lines then refill the combo with all of that template's subtemplates, in
					// collection order.
					barEditItem_Templates.EditValue = m_project.Templates.First();
					repositoryItemComboBox_Subtemplates.Items.Clear();
					repositoryItemComboBox_Subtemplates.Items.AddRange(m_project.Templates.First().LabelTemplate2024s);
				}
			}
		}

		/// <summary>
		/// Any CommonProperties change recomputes the page size from the current label. It reads
		/// LabelTemplate directly, so it expects a label to be set whenever a property changes.
		/// </summary>
		private void M_commonProperties_PropertyChangedEx(object sender, PropertyChangedEx e)
		{
			this.diagramControl.OptionsView.PageSize = new SizeF(this.LabelTemplate.Width * Common.Labels.Utils.GetDelta().Width, this.LabelTemplate.Height * Common.Labels.Utils.GetDelta().Height);
		}
		/// <summary>
		/// The backlight is switched off before the project is saved.
		/// </summary>
		private void M_project_BeforeSave(object sender, EventArgs e)
		{
			if(this.Backlight.IsOn)
				this.Backlight.Off();
		}

		/// <summary>
		/// A change of the selected tara, like a change of operator or product, redraws all items
		/// through FieldsRecalc.
		/// </summary>
		private void OnSelectedTaraChanged(object sender, EventArgs e)
		{
			FieldsRecalc();
		}

		private void OnSelectedOperatorChanged(object sender, EventArgs e)
		{
			FieldsRecalc();
		}

        /// <summary>
        /// When a removal takes out the label being edited, the editor drops that label and clears
        /// the template selection.
        /// </summary>
        private void LabelTemplate2024s_CollectionChanged( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
		{
			if( e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove )
			{
				if( LabelTemplate != null )
				{
					if( e.OldItems.Contains( LabelTemplate ) )
					{
						LabelTemplate = null;
						barEditItem_Templates.EditValue = null;
					}
				}
			}
		}

        /// <summary>
        /// The lookup is rebound on every change to the template list, so added and removed
        /// templates appear in it.
        /// </summary>
        private void Templates_CollectionChanged( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
		{
			repositoryItemSearchLookUpEdit_Templates.DataSource = m_project.Templates;
		}
        private void project_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Если не выбран шаблон
            if (LabelTemplate == null)
                return;

            // В ProjectSettings есть отдельные размеры для коробочной и паллетной этикеток, для этих шаблонов берутся они
            if (LabelTemplate.IsBoxTemplate && m_project.ProjectSettings.BoxLabelWidth.HasValue && m_project.ProjectSettings.BoxLabelHeight.HasValue)
            {
                LabelTemplate.Height = m_project.ProjectSettings.BoxLabelHeight.Value;
                LabelTemplate.Width = m_project.ProjectSettings.BoxLabelWidth.Value;
            }
            else if(LabelTemplate.IsPalletTemplate && m_project.ProjectSettings.PalletLabelWidth.HasValue && m_project.ProjectSettings.PalletLabelHeight.HasValue)
            {
                LabelTemplate.Height = m_project.ProjectSettings.PalletLabelHeight.Value;
                LabelTemplate.Width = m_project.ProjectSettings.PalletLabelWidth.Value;
            }
            else
            {
                // This branch also takes box or pallet labels whose own width or height is unset.
                // For example, a box label with BoxLabelWidth 100 but no BoxLabelHeight gets the
                // general Width and Height.
                LabelTemplate.Height = m_project.ProjectSettings.Height;
                LabelTemplate.Width = m_project.ProjectSettings.Width;
            }
            // Page size in diagram units is the label size times the per-axis factor from
            // Utils.GetDelta. The LabelTemplate setter and M_commonProperties_PropertyChangedEx
            // use the same formula.
            diagramControl.OptionsView.PageSize = new SizeF(LabelTemplate.Width * Common.Labels.Utils.GetDelta().Width, LabelTemplate.Height * Common.Labels.Utils.GetDelta().Height);
		}

		private void OnSelectedProductChanged(object sender, EventArgs e)
		{
			FieldsRecalc();
		}

		/// <summary>
		/// Redraws each canvas item by type: text boxes are invalidated, barcodes reassign their
		/// Formula and Draw, and image labels Draw. Other types are left alone. The first exception
		/// stops the loop and shows one message box; for a ZintNet error, the inner exception's
		/// message is used when there is one.
		/// </summary>
		private void FieldsRecalc()
		{
			try
			{
				diagramControl.Items.ForEach( item =>
				{
					if( item is TextBoxLabel )
					{
						( item as TextBoxLabel ).Invalidate();
					}
					else if( item is BarcodeLabel )
					{
						var label = ( item as BarcodeLabel );
						// The self-assignment runs the Formula setter again before Draw.
						label.Formula = label.Formula;
						label.Draw();
					}
					else if( item is BaseImageLabel )
					{
						( item as BaseImageLabel ).Draw();
					}
				} );

				// The item grid is refreshed so it shows the recalculated values.
				this.propertyGridControl_Label.Refresh();
			}
			catch(ZintNet.ZintNetDLLException ex)
			{
				var msg = ex.Message;
				if(ex.InnerException != null)
					msg = ex.InnerException.Message;
				XtraMessageBox.Show( this, msg, "Редактор этикеток", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			catch(Exception ex)
			{
				XtraMessageBox.Show( this, ex.Message, "Редактор этикеток", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		public LabelTemplate2024 LabelTemplate
		{
			get
			{
				return m_labelTemplate;
			}
			set
			{
				// Null is always accepted. A non-null label needs an attached project and, once a
				// Template is chosen, must be one of that template's subtemplates.
				if( value != null && m_project == null )
					throw new InvalidOperationException( "Project must be attached before set LabelTemplate!" );

				if( value != null && m_currentTemplate != null && !m_currentTemplate.LabelTemplate2024s.Contains( value ) )
					throw new ArgumentException( "LabelTemplate must be owned by attached project!" );

				if( Backlight.IsOn ) Backlight.Off();
                

                barButtonItem_Text.Enabled = LabelTemplate != null;
				barButtonItem_Barcode.Enabled = LabelTemplate != null;
				barButtonItem_Image.Enabled = LabelTemplate != null;
				barButtonItem_Symbols.Enabled = LabelTemplate != null;
				barButtonItem_Shapes.Enabled = LabelTemplate != null;

				// The old label's items are unhooked before the canvas is cleared, so they no
				// longer trigger FieldsRecalc or get mirrored onto the diagram.
				if( m_labelTemplate != null )
				{
					m_labelTemplate.Items.ForEach( x => ( x as INotifyPropertyChangedEx ).PropertyChangedEx -= LabelPropertyChangedEx );
					m_labelTemplate.Items.CollectionChanged -= LabelItemsCollectionChanged;
                }
                diagramControl.Items.Clear();
				m_labelTemplate = value;

				// If the project has product rows and none is selected, the first row becomes the
				// selected product.
				if( m_project != null && m_project.DataSet.Tables[ "Products" ].Rows.Count > 0)
				{
					if (m_project.SelectedProduct == null)
					    m_project.SelectedProduct = m_project.DataSet.Tables["Products"].Rows[0];
				}

				if( m_labelTemplate != null )
                {
                    
                    // The loop below adds items straight to the diagram rather than to Items, so
                    // this handler does not add them a second time.
                    m_labelTemplate.Items.CollectionChanged += LabelItemsCollectionChanged;
					m_labelTemplate.Items.ForEach( x =>
					{
						if( x is TextBoxLabel )
						{
							var label = x as TextBoxLabel;
							// Fonts are rebuilt from the stored FontEx through the font service. A
							// null result keeps the item's current font.
							var font = label.FontEx.GetFont( m_fontService );
							if( font != null ) label.Font = font;
							label.Invalidate();
						}
						else if( x is BarcodeLabel )
						{
							var label = x as BarcodeLabel;
							var font = label.FontEx.GetFont( m_fontService );
							if( font != null ) label.TextFont = font;
                            // A barcode that fails to draw shows an error, but the loop goes on,
                            // and the item is still placed on the canvas.
                            try
                            {
                                label.Draw();
                            }
                            catch (ZintNet.ZintNetDLLException ex)
                            {
                                var msg = ex.Message;
                                if (ex.InnerException != null)
                                    msg = ex.InnerException.Message;
                                XtraMessageBox.Show(this, msg, "Редактор этикеток", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            catch (Exception ex)
                            {
                                XtraMessageBox.Show(this, ex.Message, "Редактор этикеток", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
						else if( x is SymbolLabel )
						{
							var label = x as SymbolLabel;

							//проверим, есть ли такой символ в сервисе символов;
							//если его нет, запишем его данные в файл и добавим в сервис
							if( !m_svgSymbolsService.Exist( label.SymbolData ) )
							{
								var dirPath = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), "SimplePacking" ) + "\\SvgSymbols\\";
								if( !Directory.Exists( dirPath ) ) Directory.CreateDirectory( dirPath );
								var filePath = Path.Combine( dirPath, $"{Guid.NewGuid()}.svg" );
								if(label.SymbolData != null)
								{
									File.WriteAllBytes( filePath, label.SymbolData );
									m_svgSymbolsService.AddSvgSymbol(Path.GetFileNameWithoutExtension(filePath), filePath);
								}
							}
						}
						diagramControl.Items.Add( x );
						( x as INotifyPropertyChangedEx ).PropertyChangedEx += LabelPropertyChangedEx;
                    } );
					// Stacking is rebuilt only after all items are on the canvas, so the draw
					// order follows their stored ZIndex values.
					RefreshZIndex();
                    diagramControl.OptionsView.PageSize = new SizeF(m_labelTemplate.Width * Common.Labels.Utils.GetDelta().Width, m_labelTemplate.Height * Common.Labels.Utils.GetDelta().Height);
                    // m_labelTemplate is already assigned, so a PropertyChangedEx raised here
                    // sizes the page from the new label.
                    m_commonProperties.LabelWidth = m_labelTemplate.Width;
                    m_commonProperties.LabelHeight = m_labelTemplate.Height;
                }

				// After the swap, the add buttons reflect whether a label is now loaded.
				barButtonItem_Barcode.Enabled = m_labelTemplate != null;
				barButtonItem_Image.Enabled = m_labelTemplate != null;
				barButtonItem_Shapes.Enabled = m_labelTemplate != null;
				barButtonItem_Symbols.Enabled = m_labelTemplate != null;
				barButtonItem_Text.Enabled = m_labelTemplate != null;

				DevExpress.Diagram.Core.Native.ScrollingActions.AlignPage( this.diagramControl, new Nullable<DevExpress.Diagram.Core.HorizontalAlignmentKind>( DevExpress.Diagram.Core.HorizontalAlignmentKind.Center ), new Nullable<DevExpress.Diagram.Core.VerticalAlignmentKind>( DevExpress.Diagram.Core.VerticalAlignmentKind.Center ) );

				m_commonProperties.Refresh();
				this.propertyGridControl1.Refresh();
			}
		}

		/// <summary>
		/// Visits items in ascending ZIndex and brings each one to the front in turn, so the
		/// highest ends on top. For example, ZIndex values 2, 0, 1 are visited as 0, 1, 2. The
		/// selection is left on the topmost item.
		/// </summary>
		private void RefreshZIndex()
		{
			diagramControl.Items.OrderBy( x => ( ( Common.Labels.BarcodeLabels.IZindex )x ).ZIndex ).ForEach( x =>
			{
				diagramControl.SelectItem( x, ModifySelectionMode.ReplaceSelection );
				diagramControl.BringSelectedItemsToFront();
			} );
		}

		/// <summary>
		/// Mirrors Items onto the canvas. An added item is drawn, hooked for property changes and
		/// shown in the item grid, so after a multi-add the grid shows the last one. A removed item
		/// is unhooked and taken off. Other actions such as Reset are not handled here.
		/// </summary>
		private void LabelItemsCollectionChanged( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
		{
			if( e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add )
			{
				foreach( DiagramItem item in e.NewItems )
				{
					diagramControl.Items.Add( item );
					if( item is BaseImageLabel )
					{
						( item as BaseImageLabel ).Draw();
					}

					if( item is TextBoxLabel )
					{
						( item as TextBoxLabel ).Invalidate();
					}
					( item as INotifyPropertyChangedEx ).PropertyChangedEx += LabelPropertyChangedEx;
					propertyGridControl_Label.SelectedObject = item;
				}
			}
			else if( e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove )
			{
				foreach( DiagramItem oldItem in e.OldItems )
				{
					( oldItem as INotifyPropertyChangedEx ).PropertyChangedEx -= LabelPropertyChangedEx;
					diagramControl.Items.Remove( oldItem );
				}
			}
		}

		public ProjectObserver ProjectObserver
		{
			get
			{
				return projectObserver1;
			}
		}


		/// <summary>
		/// One selected item is shown alone, and several are edited together. An empty selection
		/// leaves the grid on whatever it last showed.
		/// </summary>
		private void DiagramControl_SelectionChanged( object sender, DiagramSelectionChangedEventArgs e )
		{
            if ( diagramControl.SelectedItems.Count == 1 )
			{
				propertyGridControl_Label.SelectedObject = diagramControl.SelectedItems[ 0 ];
			}
			else if ( diagramControl.SelectedItems.Count > 1 )
			{
				propertyGridControl_Label.SelectedObjects = diagramControl.SelectedItems.ToArray();
			}
		}

		/// <summary>
		/// Returns the next number for the default text formula 'ТЕКСТn'. The prefix and quotes are
		/// stripped and the rest is parsed; other formulas parse as 0. For example, 'ТЕКСТ1' and
		/// 'ТЕКСТ3' give a maximum of 3, so it returns 4.
		/// </summary>
		private int GetLastTextBoxLabelNumber()
		{
			var labels = diagramControl.Items.Where( x => x is TextBoxLabel ).Select( x => ( TextBoxLabel )x ).ToList();
			int max = 0;
			foreach( var label in labels )
			{
				int val;
				int.TryParse( label.Formula.Replace( "'ТЕКСТ", string.Empty ).Replace( "'", string.Empty ), out val );
				if( val > max ) max = val;
			}
			return max + 1;
		}

		/// <summary>
		/// Returns one above the highest ZIndex, or 0 on an empty canvas, so a new item lands on
		/// top. For example, values 0, 1 and 5 give 6.
		/// </summary>
		private int GetNextZIndex()
		{
			if( diagramControl.Items.Count == 0 )
				return 0;
			return diagramControl.Items.Max( diagramItem => ( ( Common.Labels.BarcodeLabels.IZindex )diagramItem ).ZIndex ) + 1;
		}

		private void barButtonItem_Text_ItemClick( object sender, ItemClickEventArgs e )
		{
			var newLabel = new TextBoxLabel() { Formula = $"'ТЕКСТ{GetLastTextBoxLabelNumber()}'", Alignment = TextAlignment.TopLeft };
			newLabel.ZIndex = GetNextZIndex();
			// Adding to Items is all that is needed: LabelItemsCollectionChanged puts the item on
			// the canvas and selects it in the grid.
			LabelTemplate.Items.Add( newLabel );
		}

		private void barButtonItem_Barcode_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( var dlg = new BarcodeSelectorForm() )
			{
				if( dlg.ShowDialog() == DialogResult.OK )
				{
					// Utils.GetBarcodeLabel builds the label for the barcode type chosen in the
					// dialog. Cancelling adds nothing.
					var newLabel = Common.Labels.Utils.GetBarcodeLabel( dlg.SelectedBarcodeType );
					newLabel.ZIndex = GetNextZIndex();
					LabelTemplate.Items.Add( newLabel );
				}
			}
		}

		private void barButtonItem_Image_ItemClick( object sender, ItemClickEventArgs e )
		{
			var newLabel = new ImageLabel();
			newLabel.ZIndex = GetNextZIndex();
			LabelTemplate.Items.Add( newLabel );
		}

		private void barButtonItem_Symbols_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( var dlg = new ChooseManipulativeSymbolsDialog() )
			{
				if( dlg.ShowDialog() == DialogResult.OK )
				{
					var symbolLabel = new SymbolLabel();
					// The dialog's data becomes the symbol's SymbolData. The LabelTemplate setter
					// registers it with the symbols service when the label is loaded again.
					symbolLabel.SymbolData = dlg.Data;
					symbolLabel.ZIndex = GetNextZIndex();
					LabelTemplate.Items.Add( symbolLabel );
				}
			}
		}

		private void barButtonItem_Shapes_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( var dlg = new ShapeSelectorForm() )
			{
				if( dlg.ShowDialog() == DialogResult.OK )
				{
					// The dialog yields either a built-in shape or a ready SymbolLabel, and the
					// shape is checked first. OK with neither adds nothing.
					if( dlg.SelectedShape != null )
					{
						var newLabel = new ShapeLabel();
						( newLabel as DiagramShape ).Shape = dlg.SelectedShape;
						newLabel.ZIndex = GetNextZIndex();
						LabelTemplate.Items.Add( newLabel );
					}
					else if( dlg.SymbolLabel != null )
					{
						dlg.SymbolLabel.ZIndex = GetNextZIndex();
						LabelTemplate.Items.Add( dlg.SymbolLabel );
					}
				}
			}
		}

		private void barEditItem_LabelTemplate_EditValueChanged( object sender, EventArgs e )
		{
			LabelTemplate = barEditItem_Templates.EditValue as LabelTemplate2024;
			if(m_project.DataSet.Tables["Products"].Rows.Count != 0)
			{
				m_project.SelectedProduct = m_project.DataSet.Tables["Products"].Rows[0];
			}
		}

		/// <summary>
		/// The backlight is paused while items are serialized and is switched back on afterwards.
		/// FontEx is rebuilt from the live font first, because Paste rebuilds the font from FontEx.
		/// Each selected item is binary-serialized together with its runtime type.
		/// </summary>
		private void Copy()
		{
			if( this.Backlight.IsOn )
			{
				this.m_IfTheBacklightWasOn = true;
				this.Backlight.Off();
			}

			foreach( var item in diagramControl.SelectedItems )
			{
				if( item is TextBoxLabel )
				{
					var label = item as TextBoxLabel;
					label.FontEx = new FontEx( label.Font, m_fontService );
				}
				else if( item is BarcodeLabel )
				{
					var label = item as BarcodeLabel;
					label.FontEx = new FontEx( label.TextFont, m_fontService );
				}
				var clipboardItem = new ClipboardItem();
				clipboardItem.Type = item.GetType();
				var binFormatter = new BinaryFormatter();
				using( var memStream = new MemoryStream() )
				{
					binFormatter.Serialize( memStream, item );
					var data = memStream.ToArray();

					clipboardItem.Data = data;
				}
				if( !m_clipboard.Contains( clipboardItem ) )
					m_clipboard.Add( clipboardItem );
			}
			if( this.m_IfTheBacklightWasOn )
			{
				this.m_IfTheBacklightWasOn = false;
				this.Backlight.On();
			}
		}

		private void barButtonItem1_ItemClick( object sender, ItemClickEventArgs e )
		{
			Copy();
		}

		private void barButtonItem2_ItemClick( object sender, ItemClickEventArgs e )
		{
			// The selection is copied to a list first, because removing items from the label takes
			// them off the diagram while the loop runs.
			List<DiagramItem> diagramItems = new List<DiagramItem>();
			diagramControl.SelectedItems.ForEach( x =>
			{
				diagramItems.Add( x );
			} );
			diagramItems.ForEach( x =>
			{
				// As in Copy, FontEx is refreshed from the live font, which Paste rebuilds it from.
				if( x is TextBoxLabel textBoxLabel )
					textBoxLabel.FontEx = new FontEx( textBoxLabel.Font, m_fontService );
				else if( x is BarcodeLabel barcodeLabel )
					barcodeLabel.FontEx = new FontEx( barcodeLabel.TextFont, m_fontService );
				var clipboardItem = new ClipboardItem();
				clipboardItem.Type = x.GetType();
				var binFormatter = new BinaryFormatter();
				using( var memStream = new MemoryStream() )
				{
					binFormatter.Serialize( memStream, x );
					var data = memStream.ToArray();

					clipboardItem.Data = data;
				}
				m_clipboard.Add( clipboardItem );
				// The removal raises LabelItemsCollectionChanged, which unhooks the item and takes
				// it off the canvas.
				LabelTemplate.Items.Remove( x );
			} );
		}

		/// <summary>
		/// Each entry is deserialized into a new object, its font is rebuilt from FontEx, and it is
		/// added to Items and so to the canvas. The pasted set becomes the selection. The clipboard
		/// is then emptied, so each copy can be pasted once.
		/// </summary>
		private void Paste()
		{
			if( m_clipboard.Count == 0 )
				return;
			var selectedItems = new List<DiagramItem>();
			var binFormatter = new BinaryFormatter();
			m_clipboard.ForEach( x =>
			{
				using( var memStream = new MemoryStream( x.Data ) )
				{
					var labelItem = ( DiagramItem ) binFormatter.Deserialize( memStream );
					if( labelItem is TextBoxLabel )
					{
						var label = labelItem as TextBoxLabel;
						label.Font = label.FontEx.GetFont( m_fontService );
					}
					else if( labelItem is BarcodeLabel )
					{
						var label = labelItem as BarcodeLabel;
						label.TextFont = label.FontEx.GetFont( m_fontService );
					}
					selectedItems.Add( labelItem );
					LabelTemplate.Items.Add( labelItem );
				}
			} );
			diagramControl.SelectItems( selectedItems, ModifySelectionMode.ReplaceSelection );
			m_clipboard.Clear();
		}

		private void barButtonItem3_ItemClick( object sender, ItemClickEventArgs e )
		{
			Paste();
		}

		/// <summary>
		/// Any property change on a label item redraws every item.
		/// </summary>
		private void LabelPropertyChangedEx( object sender, PropertyChangedEx e )
		{
			FieldsRecalc();
		}

		/// <summary>
		/// Asks for confirmation, then removes each selected item from the label. The selection is
		/// snapshotted first for the same reason as in cut.
		/// </summary>
		private void Delete()
		{
			if( XtraMessageBox.Show( this, "Удалить все выделенные элементы?", "Редактор этикеток", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.No )
				return;

			List<DiagramItem> diagramItems = new List<DiagramItem>();
			diagramControl.SelectedItems.ForEach( x =>
			{
				diagramItems.Add( x );
			} );
			diagramItems.ForEach( x =>
			{
				LabelTemplate.Items.Remove( x );
			} );
		}

		private void barButtonItem4_ItemClick( object sender, ItemClickEventArgs e )
		{
			Delete();
		}

		private void barButtonItem5_ItemClick( object sender, ItemClickEventArgs e )
		{
			diagramControl.SelectAll();
		}

		/// <summary>
		/// Each selected item gets a ZIndex one above the current maximum, and the maximum is read
		/// again after each one. For example, with items at 0, 1 and 2 and two of them selected,
		/// those two get 3 and then 4.
		/// </summary>
		private void barButtonItem6_ItemClick( object sender, ItemClickEventArgs e )
		{
			var maxZIndex = diagramControl.Items.Max( y => ( ( Common.Labels.BarcodeLabels.IZindex )y ).ZIndex );
			foreach( DiagramItem item in diagramControl.SelectedItems )
			{
				( ( Common.Labels.BarcodeLabels.IZindex )item ).ZIndex = maxZIndex + 1;
				diagramControl.BringSelectedItemsToFront();
				maxZIndex = diagramControl.Items.Max( y => ( ( Common.Labels.BarcodeLabels.IZindex )y ).ZIndex );
			}
		}

		/// <summary>
		/// The mirror of bring-forward: each selected item goes one below the current minimum.
		/// Starting from 0, two selected items get -1 and then -2, so ZIndex can go negative.
		/// </summary>
		private void barButtonItem7_ItemClick( object sender, ItemClickEventArgs e )
		{
			var minZIndex = diagramControl.Items.Min( y => ( ( Common.Labels.BarcodeLabels.IZindex )y ).ZIndex );
			foreach( DiagramItem item in diagramControl.SelectedItems )
			{
				( ( Common.Labels.BarcodeLabels.IZindex )item ).ZIndex = minZIndex - 1;
				diagramControl.SendSelectedItemsToBack();
				minZIndex = diagramControl.Items.Min( y => ( ( Common.Labels.BarcodeLabels.IZindex )y ).ZIndex );
			}
		}

		/// <summary>
		/// The combo gets at most three subtemplates, the first match for each FriendlyName suffix,
		/// always in the order "(Порция)", "(Ящик)", "(Поддон)". Its first entry is then selected,
		/// which fires the subtemplate handler. A null selection leaves the combo empty and
		/// m_currentTemplate unchanged.
		/// </summary>
		private void barEditItem_Templates_EditValueChanged( object sender, EventArgs e )
		{
			repositoryItemComboBox_Subtemplates.Items.Clear();
			if( (barEditItem_Templates.EditValue as Template) is var temp && temp != null)
			{
				m_currentTemplate = temp;
				var tempP = temp.LabelTemplate2024s.FirstOrDefault( x => x.FriendlyName.EndsWith( "(Порция)" ) );
				if( tempP != null ) repositoryItemComboBox_Subtemplates.Items.Add( tempP );
				var tempG = temp.LabelTemplate2024s.FirstOrDefault( x => x.FriendlyName.EndsWith( "(Ящик)" ) );
				if( tempG != null ) repositoryItemComboBox_Subtemplates.Items.Add( tempG );
				var tempK = temp.LabelTemplate2024s.FirstOrDefault( x => x.FriendlyName.EndsWith( "(Поддон)" ) );
				if( tempK != null ) repositoryItemComboBox_Subtemplates.Items.Add( tempK );
				if( temp.LabelTemplate2024s.Count > 0 )
					barEditItem_Subtemplates.EditValue = repositoryItemComboBox_Subtemplates.Items[ 0 ];
			}
		}

		private void barEditItem_Subtemplates_EditValueChanged( object sender, EventArgs e )
		{
			// An empty or non-label value sets LabelTemplate to null and clears the canvas.
			this.LabelTemplate = barEditItem_Subtemplates.EditValue as LabelTemplate2024;

			this.projectObserver1.FilterItemsByTemplate( m_currentTemplate );
		}

		/// <summary>
		/// Link indices follow the order of the menu links: 0 cut, 1 copy, 2 paste, 3 delete, 4
		/// select all, 5 forward, 6 back. Paste shows only when the clipboard holds items, and
		/// select all only when the canvas has items. The chained assignment gives one selection
		/// flag to links 3, 5 and 6 and to hasSelection.
		/// </summary>
		private void popupMenu_Context_BeforePopup( object sender, System.ComponentModel.CancelEventArgs e )
		{
			popupMenu_Context.ItemLinks[ 2 ].Visible = m_clipboard.Count > 0;
			popupMenu_Context.ItemLinks[ 4 ].Visible = diagramControl.Items.Count > 0;
			var hasSelection = popupMenu_Context.ItemLinks[ 3 ].Visible =
			popupMenu_Context.ItemLinks[ 5 ].Visible =
			popupMenu_Context.ItemLinks[ 6 ].Visible = diagramControl.SelectedItems.Count != 0;
			popupMenu_Context.ItemLinks[ 1 ].Visible = hasSelection;
			popupMenu_Context.ItemLinks[ 0 ].Visible = hasSelection;
		}

		private void barButtonItem_Backlight_ItemClick( object sender, ItemClickEventArgs e )
		{
			// Toggles the backlight between on and off.
			if( !Backlight.IsOn )
				this.Backlight.On();
			else
				this.Backlight.Off();
		}
	}
}
