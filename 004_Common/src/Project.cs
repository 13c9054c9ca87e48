/*
 * Holds one packing project in memory and reads and writes it. The project is made of label
 * templates, named sets of variables and counters, dynamic variables, a DataSet of tables, project
 * settings and grid layouts. Load clears the collections and reads the XML, either from a .SPPA
 * zip archive, together with its fonts and grid layouts, or from a plain XML file. It checks the
 * file's version, then fills settings, templates, variables, counters, dynamic variables and the
 * DataSet in that order. Save and SaveToStream raise BeforeSave and build the same XML with
 * GetXDocument. Event handlers on most parts set HasChanges, which Load and Save reset to false.
 */
using DevExpress.XtraEditors;
using NCalc;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Windows;
using Common.Fonts;
using Common.Label;
using Common.Labels;
using DevExpress.Utils.Extensions;
using DevExpress.XtraDiagram;
using Ionic.Zip;
using Common.DataBase;

namespace Common
{
    /// <summary>
    /// PropertyChanged is raised only for the scalar properties, through OnProperyChanged.
    /// Collection, table and template edits reach the object only through HasChanges, and
    /// OnProjectChanged at the end lets outside code mark the project dirty the same way.
    /// </summary>
    public class Project : INotifyPropertyChanged, INotifyProjectChanged
    {
        /// <summary>
        /// These set names double as XML element names under Variables and Counters in
        /// GetXDocument, ParseVariables and ParseCounters. Renaming one stops older files from
        /// loading that set. NomenclatureSetName is used only for variables, and user counters are
        /// stored under UserRequestSetName.
        /// </summary>
        public const string ProductSetName = "Product";
        public const string BoxSetName = "Box";
        public const string ContainterSetName = "Container";
        public const string OperatorSetName = "Operator";
        public const string UserRequestSetName = "UserRequest";
        public const string SystemSetName = "System";
        public static string NomenclatureSetName = "Nomenclature";

        /// <summary>
        /// Table and column names used to look up parts of m_dataSet; for example, SelectedProduct
        /// reads IdProductType from the product row and searches the ProductTypes table by its Id
        /// column.
        /// </summary>
        public const string ProductsTable_IdProductTypeField = "IdProductType";
        public const string ProductsTable_IdContainerPortionField = "IdContainerPortion";
        public const string ProductsTable_IdContainerBoxField = "IdContainerBox";
        public const string ProductsTable_IdContainerPalletField = "IdContainerPallet";
        public const string TaraTable_IdField = "Id";
        public const string TaraTable_WeightField = "Weight";
        public const string TaraTable_NameField = "Name";
        /// <summary>
        /// LogsTableName drives UseMarkingLog, and Load adds an empty Logs table when a loaded
        /// schema lacks it.
        /// </summary>
        public const string ProductsTableName = "Products";
        public const string OperatorsTableName = "Operators";
        public const string TaraTableName = "Containers";
        public const string ProductTypesTableName = "ProductTypes";
        public const string LogsTableName = "Logs";
        public const string HonestSignsTableName = "HonestSigns";
        public const string HonestSignCodesTableName = "HonestSignCodes";
        public const string PuttingIntoCirculationDataTableName = "PuttingIntoCirculationData";
        public const string NomenclatureVariableReferencesTableName = "NomenclatureVariableReferences";
        public static string TemplatesTableName = "Templates";
        public static string TemplatesTable_IdProductTypeFieldName = "IdProductType";

        /// <summary>
        /// ProductsTable_PrintCountFieldName is matched with Contains in DeserializeDataSetContent,
        /// so any column whose name includes this text gets the stricter parsing where a failed
        /// parse stores DBNull.
        /// </summary>
        public const string ProductsTypeTable_NameFieldName = "Name";
        public const string ProductsTypeTable_IdFieldName = "Id";
        public const string ProductsTable_OzonFieldName = "SPOzonOfferIdField";
        public const string ProductsTable_ProductNameFieldName = "Name";
        public const string ProductsTable_HonestSignCodesFieldName = "SPHonestSignCodesField";
        public const string ProductsTable_TargetWeightFieldName = "SPTargetWeightField";
        public const string ProductsTable_ToleranceFieldName = "SPToleranceField";
        public const string ProductsTable_PortionWeightFieldName = "SPPortionWeightField";
        public const string ProductsTable_PortionCountFieldName = "SPPortionCountField";
        public const string ProductsTable_BoxWeightFieldName = "SPBoxWeightField";
        public const string ProductsTable_BoxCountFieldName = "SPBoxCountField";
        public const string ProductsTable_PrintCountFieldName = "SPPrintCountField";

        public const string OzonTableName = "OZON";
        public const string OzonTable_OfferIdField = "OfferId";
        public const string OzonTable_ProductNameField = "Name";
        public const string WildberriesTableName = "WB";
        public const string WildberriesTable_Id = "Id";
        public const string WildberriesTable_Name = "Brand";
        public const string ProductsTable_WildberriesFieldName = "SPWBIdField";

        public const string HonestSignTable_Id = "Id";
        public const string HonestSignTable_Name = "Name";
        public const string HonestSignTable_LoadDateTime = "LoadDateTime";
        public const string HonestSignTable_Count = "Count";

        public const string MinimumWeightVariableName = "Минимальный вес";
        public const string MaximumWeightVariableName = "Максимальный вес";

        /// <summary>
        /// PortionCount, BoxCount, BoxWeight, ContainerWeight and ContainerCount are created in the
        /// constructor with five decimal places and a range of 0 to 999999.99999, then added to
        /// SystemVariables. ContainerWeight and ContainerCount carry the variable names
        /// PalletWeight and PalletCount.
        /// </summary>
        public readonly NumericVariable PortionCount;

        public readonly NumericVariable BoxCount;

        public readonly NumericVariable ContainerCount;

        public readonly NumericVariable BoxWeight;

        public readonly NumericVariable ContainerWeight;

        public readonly NumericVariable BoxWeightNet;

        public readonly NumericVariable ContainerWeightNet;

        /// <summary>
        /// Starts as a SpDataSet, but Load replaces it with a plain DataSet whenever the file has a
        /// DataSet element, and then calls SubscribeToDataSet again for the new instance.
        /// </summary>
        private DataSet m_dataSet;
        private readonly ProjectSettings m_projectSettings;
        /// <summary>
        /// Backing field for HasChanges; written only through that property's setter, so
        /// PropertyChanged fires on each real transition.
        /// </summary>
        private bool m_hasChanges;
        private string m_fileName;
        private bool m_isWeightAndProductCodeFromBarcode;
        /// <summary>
        /// The selected rows point into tables of m_dataSet. Each setter compares by reference and
        /// raises its own event only when a different row object is assigned.
        /// </summary>
        private DataRow m_selectedOperator;
        private DataRow m_selectedProduct;
        private DataRow m_selectedTara;
        private DataRow m_selectedPortionTara;
        private DataRow m_selectedContainerTara;
        private DataRow m_selectedBoxTara;
        private string m_symbolDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SimplePacking") + "\\SvgSymbols\\";
        /// <summary>
        /// Set by Load before LoadTemplates runs, because LoadTemplates hands every template to
        /// this service at its end.
        /// </summary>
        private IFontsService m_fontsService;
        /// <summary>
        /// These collections are readonly and are refilled in place by Load with Clear and Add, so
        /// anyone bound to them keeps the same instance. All except m_systemVariables are hooked to
        /// ObservableCollection_OnChanged in the constructor.
        /// </summary>
        private readonly ObservableCollection<Variable> m_portionVariables = new ObservableCollection<Variable>();
        private readonly ObservableCollection<Variable> m_boxVariables = new ObservableCollection<Variable>();
        private readonly ObservableCollection<Variable> m_containterVariables = new ObservableCollection<Variable>();
        private readonly ObservableCollection<Variable> m_operatorVariables = new ObservableCollection<Variable>();
        private readonly ObservableCollection<Variable> m_userRequestVariables = new ObservableCollection<Variable>();
        private readonly ObservableCollection<Variable> m_systemVariables = new ObservableCollection<Variable>();
        private readonly ObservableCollection<Counter> m_productCounters = new ObservableCollection<Counter>();
        private readonly ObservableCollection<Counter> m_boxCounters = new ObservableCollection<Counter>();
        private readonly ObservableCollection<Counter> m_containterCounters = new ObservableCollection<Counter>();
        private readonly ObservableCollection<Counter> m_operatorCounters = new ObservableCollection<Counter>();
        private readonly ObservableCollection<Counter> m_userCounters = new ObservableCollection<Counter>();
        private readonly ObservableCollection<DynamicVariable> m_dynamicVariables = new ObservableCollection<DynamicVariable>();
        private readonly ObservableCollection<Variable> m_nomenclatureVariables = new ObservableCollection<Variable>();
        /// <summary>
        /// Per-product copies of ProductCounters keyed by product id, built lazily by
        /// GetOrCreateCountersForProduct. The setter allows null, which that method handles by
        /// creating a new dictionary.
        /// </summary>
        public Dictionary<int, List<Counter>> RuntimeProductCounters { get; set; } = new Dictionary<int, List<Counter>>();

        /// <summary>
        /// Layout bytes as read from the archive by ReadGridLayouts. SetGridLayout compares against
        /// them only to decide whether the project became dirty.
        /// </summary>
        public Dictionary<string, byte[]> GridLayouts { get; } = new Dictionary<string, byte[]>();

        /// <summary>
        /// Layouts handed in through SetGridLayout. These, not GridLayouts, are what
        /// WriteGridLayouts puts into the archive on Save.
        /// </summary>
        public Dictionary<string, byte[]> ActualGridLayouts { get; } = new Dictionary<string, byte[]>();
        public ObservableCollection<Common.Label.Template> Templates { get; } = new ObservableCollection<Label.Template>();

        /// <summary>
        /// Builds an empty project. The change handlers are attached before the system variables
        /// are added, but m_systemVariables has no handler, so those additions never set
        /// HasChanges.
        /// </summary>
        public Project()
        {
            // Subscribing right after creation makes edits to the initial tables mark the project
            // dirty.
            m_dataSet = new SpDataSet();
            SubscribeToDataSet();

            // Templates has its own handler so that each added template's PropertyChanged is also
            // watched.
            Templates.CollectionChanged += Templates_CollectionChanged;

            m_projectSettings = new ProjectSettings();
            // The settings handler both marks the project dirty and resizes label templates when a
            // label size changes.
            m_projectSettings.PropertyChanged += ProjectSettingsOnPropertyChanged;

            m_portionVariables.CollectionChanged += ObservableCollection_OnChanged;
            m_boxVariables.CollectionChanged += ObservableCollection_OnChanged;
            m_containterVariables.CollectionChanged += ObservableCollection_OnChanged;
            m_operatorVariables.CollectionChanged += ObservableCollection_OnChanged;
            m_userRequestVariables.CollectionChanged += ObservableCollection_OnChanged;
            m_nomenclatureVariables.CollectionChanged += ObservableCollection_OnChanged;

            m_productCounters.CollectionChanged += ObservableCollection_OnChanged;
            m_boxCounters.CollectionChanged += ObservableCollection_OnChanged;
            m_containterCounters.CollectionChanged += ObservableCollection_OnChanged;
            m_operatorCounters.CollectionChanged += ObservableCollection_OnChanged;
            m_userCounters.CollectionChanged += ObservableCollection_OnChanged;
            
            m_dynamicVariables.CollectionChanged += ObservableCollection_OnChanged;

            // Each numeric system variable uses the same bounds: five decimal places, a minimum of
            // 0.0 and a maximum of 999999.99999.
            PortionCount = new NumericVariable
            {
                Name = "PortionCount",
                DecimalPlaces = 5,
                MinValue = 0.0M,
                MaxValue = 999999.99999M
            };

            BoxWeight = new NumericVariable
            {
                Name = "BoxWeight",
                DecimalPlaces = 5,
                MinValue = 0.0M,
                MaxValue = 999999.99999M
            };

            BoxCount = new NumericVariable
            {
                Name = "BoxCount",
                DecimalPlaces = 5,
                MinValue = 0.0M,
                MaxValue = 999999.99999M
            };

            ContainerWeight = new NumericVariable
            {
                Name = "PalletWeight",
                DecimalPlaces = 5,
                MinValue = 0.0M,
                MaxValue = 999999.99999M
            };

            ContainerCount = new NumericVariable
            {
                Name = "PalletCount",
                DecimalPlaces = 5,
                MinValue = 0.0M,
                MaxValue = 999999.99999M
            };

            // SystemVariables is not serialized in GetXDocument, so these five entries exist only
            // because the constructor adds them here.
            m_systemVariables.Add(PortionCount);
            m_systemVariables.Add(BoxWeight);
            m_systemVariables.Add(BoxCount);
            m_systemVariables.Add(ContainerWeight);
            m_systemVariables.Add(ContainerCount);

            HasChanges = false;
        }

        /// <summary>
        /// For Add and Remove, the handler attaches or detaches Template_PropertyChanged on the
        /// affected templates. Other actions, such as the Reset raised by Clear in Load, change no
        /// subscription but still set HasChanges.
        /// </summary>
        private void Templates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems.OfType<Common.Label.Template>())
                {
                    item.PropertyChanged += Template_PropertyChanged;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems.OfType<Common.Label.Template>())
                {
                    item.PropertyChanged -= Template_PropertyChanged;
                }
            }

            HasChanges = true;
        }

        /// <summary>
        /// Any property change on any watched template marks the whole project dirty, whatever the
        /// property name.
        /// </summary>
        private void Template_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            HasChanges = true;
        }

        /// <summary>
        /// Shared by all variable, counter and dynamic-variable collections. OfType skips items
        /// that do not implement INotifyPropertyChanged, so those items mark the project dirty only
        /// when added or removed, not when edited.
        /// </summary>
        private void ObservableCollection_OnChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems.OfType<INotifyPropertyChanged>())
                {
                    item.PropertyChanged += ProjectChanged;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems.OfType<INotifyPropertyChanged>())
                {
                    item.PropertyChanged -= ProjectChanged;
                }
            }

            HasChanges = true;
        }

        /// <summary>
        /// Hooks the table collection first so that tables added later are caught, then subscribes
        /// each table already present. ToList is needed because ForEach is a List method.
        /// </summary>
        private void SubscribeToDataSet()
        {
            m_dataSet.Tables.CollectionChanged += TablesOnCollectionChanged;
            m_dataSet.Tables.OfType<DataTable>().ToList().ForEach(SubscribeToDataTable);
        }

        /// <summary>
        /// Only the six label-size property names trigger a resize, and each LabelTemplate2024 of
        /// every template is then resized through SetLabelTemplate2024Size. Any other setting
        /// change only sets HasChanges.
        /// </summary>
        private void ProjectSettingsOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "Width"
                || propertyChangedEventArgs.PropertyName == "Height"
                || propertyChangedEventArgs.PropertyName == "BoxLabelWidth"
                || propertyChangedEventArgs.PropertyName == "BoxLabelHeight"
                || propertyChangedEventArgs.PropertyName == "PalletLabelWidth"
                || propertyChangedEventArgs.PropertyName == "PalletLabelHeight")
            {
                foreach (var template in Templates)
                {
                    foreach (var labelTemplate in template.LabelTemplate2024s)
                    {
                        SetLabelTemplate2024Size(labelTemplate);
                    }
                }
            }

            HasChanges = true;
        }

        /// <summary>
        /// ProjectChanged takes plain EventArgs, so it can be attached to all these typed DataTable
        /// events through delegate parameter contravariance.
        /// </summary>
        private void SubscribeToDataTable(DataTable dataTable)
        {
            dataTable.Columns.CollectionChanged += ProjectChanged;
            dataTable.ColumnChanged += ProjectChanged;
            dataTable.RowChanged += ProjectChanged;
            dataTable.RowDeleted += ProjectChanged;
            dataTable.TableCleared += ProjectChanged;
            dataTable.TableNewRow += DataTableOnTableNewRow;
        }

        /// <summary>
        /// NewRow raises TableNewRow for a row that is still Detached, so a freshly created row
        /// does not mark the project dirty. The later Rows.Add raises RowChanged, which does.
        /// </summary>
        private void DataTableOnTableNewRow(object sender, DataTableNewRowEventArgs dataTableNewRowEventArgs)
        {
            if (dataTableNewRowEventArgs.Row.RowState != DataRowState.Detached)
            {
                ProjectChanged(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Detaches the value, row, clear and new-row handlers when a table leaves the DataSet.
        /// </summary>
        private void UnSubscribeToDataTable(DataTable dataTable)
        {
            dataTable.ColumnChanged -= ProjectChanged;
            dataTable.RowChanged -= ProjectChanged;
            dataTable.RowDeleted -= ProjectChanged;
            dataTable.TableCleared -= ProjectChanged;
            dataTable.TableNewRow -= DataTableOnTableNewRow;
        }

        /// <summary>
        /// Element holds the added or removed DataTable. A Refresh action changes no subscription,
        /// but every action sets HasChanges.
        /// </summary>
        private void TablesOnCollectionChanged(object sender, CollectionChangeEventArgs collectionChangeEventArgs)
        {
            if (collectionChangeEventArgs.Action == CollectionChangeAction.Add)
            {
                var dataTable = (DataTable)collectionChangeEventArgs.Element;
                SubscribeToDataTable(dataTable);
            }
            else if (collectionChangeEventArgs.Action == CollectionChangeAction.Remove)
            {
                var dataTable = (DataTable)collectionChangeEventArgs.Element;
                UnSubscribeToDataTable(dataTable);
            }
            HasChanges = true;
        }

        /// <summary>
        /// A single target for all change events: the setter of HasChanges raises PropertyChanged
        /// only on the first change after a clean state.
        /// </summary>
        private void ProjectChanged(object obj, EventArgs e)
        {
            HasChanges = true;
        }

        /// <summary>
        /// Raised first by Save and SaveToStream, before the XML is built, so anything a handler
        /// changes is part of the output. For Save, layouts a handler passes to SetGridLayout are
        /// written as well.
        /// </summary>
        public event EventHandler BeforeSave;

        /// <summary>
        /// Marks the project dirty when the layout name is new, or when its bytes differ from those
        /// loaded from the archive. The bytes are stored in ActualGridLayouts in every case. For
        /// example, if "X" was loaded with bytes {1,2} and is set to {1,2} again, HasChanges stays
        /// as it was, but the entry is still saved. A null data array for a known name throws in
        /// SequenceEqual.
        /// </summary>
        public void SetGridLayout(string layoutName, byte[] data)
        {
            if (GridLayouts.TryGetValue(layoutName, out byte[] initialData))
            {
                if (!initialData.SequenceEqual(data))
                {
                    HasChanges = true;
                }
            }
            else
            {
                HasChanges = true;
            }

            ActualGridLayouts[layoutName] = data;
        }

        /// <summary>
        /// On the first call for a product id, it clones each counter of ProductCounters into a new
        /// list and caches that list. Later calls return the cached list, so counters added to
        /// ProductCounters afterwards do not appear for that product. For example, with two product
        /// counters, product 7 gets two clones, and a second call for 7 returns the same list
        /// object.
        /// </summary>
        public List<Counter> GetOrCreateCountersForProduct(int productId)
        {
            // RuntimeProductCounters has a public setter, so a null value is replaced here by a
            // fresh dictionary before use.
            var dict = RuntimeProductCounters ?? (RuntimeProductCounters = new Dictionary<int, List<Counter>>());

            if (dict.ContainsKey(productId))
            {
                return dict[productId];
            }

            var counters = m_productCounters.Select(x => (Counter)x.Clone()).ToList();

            return dict[productId] = counters;
        }

        public event EventHandler SelectedOperatorChanged;
        /// <summary>
        /// Raises SelectedOperatorChanged after the field is updated, so handlers read the new row.
        /// Setting the same row again raises nothing.
        /// </summary>
        public DataRow SelectedOperator
        {
            get
            {
                return m_selectedOperator;
            }
            set
            {
                if (m_selectedOperator == value)
                {
                    return;
                }

                m_selectedOperator = value;

                SelectedOperatorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public static int MaxPredefinedProductsColumnIdx => 6;

        public event EventHandler SelectedProductChanged;
        /// <summary>
        /// SelectedProductChanged is raised before SelectedProductType is recomputed, so its
        /// handlers still see the previous product type. SelectedProductTypeChanged follows only
        /// when the type row actually changes, except for a null product, where it is always
        /// raised.
        /// </summary>
        public DataRow SelectedProduct
        {
            get
            {
                return m_selectedProduct;
            }
            set
            {
                if (m_selectedProduct == value)
                {
                    return;
                }

                m_selectedProduct = value;

                SelectedProductChanged?.Invoke(this, EventArgs.Empty);

                DataRow productTypeRow = null;

                // A null product clears the type and raises SelectedProductTypeChanged even when
                // the type was already null.
                if (m_selectedProduct == null)
                {
                    SelectedProductType = null;
                    SelectedProductTypeChanged?.Invoke(this, EventArgs.Empty);
                    return;
                }

                // The product row must have an IdProductType column. A DBNull value is treated
                // like null and leaves the product without a type.
                var productTypeId = m_selectedProduct[ProductsTable_IdProductTypeField];

                // The ProductTypes table must exist, and both Id and IdProductType must hold boxed
                // ints, because the casts unbox them. When no row matches, FirstOrDefault leaves
                // productTypeRow null, and the product ends up with no type.
                if (productTypeId != null && productTypeId != DBNull.Value)
                {
                    productTypeRow = m_dataSet.Tables[ProductTypesTableName].AsEnumerable()
                        .FirstOrDefault(d => (int)d["Id"] == (int)productTypeId);
                }

                // Compared by reference, so selecting another product of the same type raises no
                // type event.
                if (SelectedProductType != productTypeRow)
                {
                    SelectedProductType = productTypeRow;
                    SelectedProductTypeChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler SelectedProductTypeChanged;
        /// <summary>
        /// Changed only by the SelectedProduct setter, which keeps it in step with the selected
        /// product's IdProductType.
        /// </summary>
        public DataRow SelectedProductType { get; private set; }

        /// <summary>
        /// The four tare selections are independent: setting one never changes another. Each raises
        /// its own event only when a different row object is assigned.
        /// </summary>
        public event EventHandler SelectedTaraChanged;
        public DataRow SelectedTara
        {
            get
            {
                return m_selectedTara;
            }
            set
            {
                if (m_selectedTara == value)
                {
                    return;
                }

                m_selectedTara = value;

                SelectedTaraChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler SelectedPortionTaraChanged;
        public DataRow SelectedPortionTara
        {
            get
            {
                return m_selectedPortionTara;
            }
            set
            {
                if (m_selectedPortionTara == value)
                {
                    return;
                }

                m_selectedPortionTara = value;

                SelectedPortionTaraChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler SelectedContainerTaraChanged;
        public DataRow SelectedContainerTara
        {
            get
            {
                return m_selectedContainerTara;
            }
            set
            {
                if (m_selectedContainerTara == value)
                {
                    return;
                }

                m_selectedContainerTara = value;

                SelectedContainerTaraChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler SelectedBoxTaraChanged;
        public DataRow SelectedBoxTara
        {
            get
            {
                return m_selectedBoxTara;
            }
            set
            {
                if (m_selectedBoxTara == value)
                {
                    return;
                }

                m_selectedBoxTara = value;

                SelectedBoxTaraChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public DataSet DataSet
        {
            get
            {
                return m_dataSet;
            }
        }

        /// <summary>
        /// The marking log is used when its table holds at least one entry.
        /// </summary>
        [XmlIgnore]
        public bool UseMarkingLog => m_dataSet.Tables.Contains(LogsTableName) && m_dataSet.Tables[LogsTableName].Rows.Count > 0;

        /// <summary>
        /// The application's project format version. MajorVer and MinorVer split it at the first
        /// dot, giving 2 and 8, and Load refuses files newer than this.
        /// </summary>
        public string Version => "2.8";

        [XmlIgnore]
        public int MajorVer
        {
            get
            {
                // IndexOf finds the first dot, so "2.8" gives p = 1 and Substring(0, 1) = "2".
                var p = Version.IndexOf('.');
                return int.Parse(Version.Substring(0, p));
            }
        }

        [XmlIgnore]
        public int MinorVer
        {
            get
            {
                // Everything after the first dot is parsed, so "2.8" yields 8. A version with a
                // second dot would make int.Parse throw FormatException.
                var p = Version.IndexOf('.');
                return int.Parse(Version.Substring(p + 1));
            }
        }

        /// <summary>
        /// Each scalar setter follows the same pattern: it returns early on an equal value, stores
        /// it, raises PropertyChanged with the property's name, and sets HasChanges.
        /// </summary>
        public bool IsWeightAndProductCodeFromBarcode
        {
            get
            {
                return m_isWeightAndProductCodeFromBarcode;
            }
            set
            {
                if (m_isWeightAndProductCodeFromBarcode == value)
                {
                    return;
                }

                m_isWeightAndProductCodeFromBarcode = value;

                OnProperyChanged("IsWeightAndProductCodeFromBarcode");
                HasChanges = true;
            }
        }

        /// <summary>
        /// The names passed in are string literals that must match the property names exactly, or
        /// bindings will not refresh.
        /// </summary>
        private void OnProperyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Defaults to 3 decimal places for a new project; Load may replace it from the root
        /// element.
        /// </summary>
        private int m_numberOfDecimalPlaces = 3;
        public int NumberOfDecimalPlaces
        {
            get
            {
                return m_numberOfDecimalPlaces;
            }
            set
            {
                if (m_numberOfDecimalPlaces == value)
                {
                    return;
                }
                m_numberOfDecimalPlaces = value;
                OnProperyChanged("NumberOfDecimalPlaces");
                HasChanges = true;
            }
        }

        /// <summary>
        /// Defaults for a new project: ProductCodePosition 3, ProductCodeLength 5, WeightPosition 8
        /// and WeightLength 5.
        /// </summary>
        private int m_productCodeLength = 5;
        public int ProductCodePosition
        {
            get
            {
                return m_productCodePosition;
            }
            set
            {
                if (m_productCodePosition == value)
                {
                    return;
                }
                m_productCodePosition = value;
                OnProperyChanged("ProductCodePosition");
                HasChanges = true;
            }
        }

        private int m_productCodePosition = 3;
        public int ProductCodeLength
        {
            get
            {
                return m_productCodeLength;
            }
            set
            {
                if (m_productCodeLength == value)
                {
                    return;
                }
                m_productCodeLength = value;
                OnProperyChanged("ProductCodeLength");
                HasChanges = true;
            }
        }

        private int m_weightPosition = 8;
        public int WeightPosition
        {
            get
            {
                return m_weightPosition;
            }
            set
            {
                if (m_weightPosition == value)
                {
                    return;
                }
                m_weightPosition = value;
                OnProperyChanged("WeightPosition");
                HasChanges = true;
            }
        }

        private int m_weightLength = 5;
        public int WeightLength
        {
            get
            {
                return m_weightLength;
            }
            set
            {
                if (m_weightLength == value)
                {
                    return;
                }
                m_weightLength = value;
                OnProperyChanged("WeightLength");
                HasChanges = true;
            }
        }

        /// <summary>
        /// Default project name until Load or a caller sets another.
        /// </summary>
        private string m_name = "Проект без названия";
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                if (m_name == value)
                {
                    return;
                }
                m_name = value;
                OnProperyChanged("Name");
                HasChanges = true;
            }
        }

        /// <summary>
        /// Set only by Load and Save after they succeed, and it does not touch HasChanges.
        /// </summary>
        [XmlIgnore]
        public string FileName
        {
            get
            {
                return m_fileName;
            }
            private set
            {
                if (m_fileName == value)
                {
                    return;
                }
                m_fileName = value;
                OnProperyChanged("FileName");
            }
        }

        /// <summary>
        /// Only code in this class can change it. Because the setter ignores equal values, a burst
        /// of edits raises one PropertyChanged, and Load and Save clear it last.
        /// </summary>
        [XmlIgnore]
        public bool HasChanges
        {
            get
            {
                return m_hasChanges;
            }
            private set
            {
                if (m_hasChanges == value)
                {
                    return;
                }
                m_hasChanges = value;
                OnProperyChanged("HasChanges");
            }
        }

        /// <summary>
        /// The same instance lives for the project's lifetime. Load fills it in place, so its
        /// PropertyChanged subscription from the constructor stays in effect.
        /// </summary>
        [XmlIgnore]
        public ProjectSettings ProjectSettings
        {
            get
            {
                return m_projectSettings;
            }
        }

        #region Variables

        /// <summary>
        /// Callers edit these collections directly; adding or removing items sets HasChanges
        /// through ObservableCollection_OnChanged.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<Variable> PortionVariables
        {
            get
            {
                return m_portionVariables;
            }
        }

        [XmlIgnore]
        public ObservableCollection<Variable> BoxVariables
        {
            get
            {
                return m_boxVariables;
            }
        }

        [XmlIgnore]
        public ObservableCollection<Variable> ContainterVariables
        {
            get
            {
                return m_containterVariables;
            }
        }

        [XmlIgnore]
        public ObservableCollection<Variable> OperatorVariables
        {
            get
            {
                return m_operatorVariables;
            }
        }

        [XmlIgnore]
        public ObservableCollection<Variable> UserRequestVariables
        {
            get
            {
                return m_userRequestVariables;
            }
        }

        /// <summary>
        /// Unlike the other sets, this collection is neither watched for changes nor written by
        /// GetXDocument or read by Load.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<Variable> SystemVariables
        {
            get
            {
                return m_systemVariables;
            }
        }

        #endregion

        #region Counters

        /// <summary>
        /// Serves as the source that GetOrCreateCountersForProduct clones for each product.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<Counter> ProductCounters
        {
            get
            {
                return m_productCounters;
            }
        }

        [XmlIgnore]
        public ObservableCollection<Counter> BoxCounters
        {
            get
            {
                return m_boxCounters;
            }
        }

        [XmlIgnore]
        public ObservableCollection<Counter> ContainterCounters
        {
            get
            {
                return m_containterCounters;
            }
        }

        [XmlIgnore]
        public ObservableCollection<Counter> OperatorCounters
        {
            get
            {
                return m_operatorCounters;
            }
        }

        /// <summary>
        /// Written to and read from the element named by UserRequestSetName.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<Counter> UserCounters
        {
            get
            {
                return m_userCounters;
            }
        }

        #endregion

        #region Dynamic Variables

        /// <summary>
        /// Saved under the DynamicVariables element and reloaded by ParseDynamicVariables.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<DynamicVariable> DynamicVariables
        {
            get
            {
                return m_dynamicVariables;
            }
        }

        #endregion

        /// <summary>
        /// Saved under the element named by NomenclatureSetName, which exists only for variables
        /// and has no counter set.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<Variable> NomenclatureVariables
        {
            get
            {
                return m_nomenclatureVariables;
            }
        }
        /// <summary>
        /// Returns true when a .SPPA archive held at least one font entry that passed the folder
        /// check, whether or not the file already existed. Plain XML files always return false. An
        /// exception from any step leaves the collections cleared and HasChanges true, because the
        /// Clear calls raised change events.
        /// </summary>
        public bool Load(string fileName, IFontsService fontsService)
        {
            var fileInfo = new FileInfo(fileName);
            // Stored before any parsing, because LoadTemplates calls into it.
            m_fontsService = fontsService;
            // Everything is cleared before reading, so items from the previous project never mix
            // with the new one. SystemVariables is not cleared and keeps the constructor's five
            // entries.
            Templates.Clear();
            m_portionVariables.Clear();
            m_boxVariables.Clear();
            m_containterVariables.Clear();
            m_operatorVariables.Clear();
            m_userRequestVariables.Clear();
            m_productCounters.Clear();
            m_boxCounters.Clear();
            m_containterCounters.Clear();
            m_operatorCounters.Clear();
            m_userCounters.Clear();
            m_dynamicVariables.Clear();
            m_nomenclatureVariables.Clear();
            // If an archive has no .xml entry, this empty document has no root, and the root check
            // below throws "XML structure incorrect".
            var xDocument = new XDocument();
            bool fontExtracted = false;

            // The extension is compared case-insensitively through ToUpper. Any other extension is
            // read as plain XML text.
            if (fileInfo.Extension.ToUpper() == ".SPPA")
            {
                using (var zipFile = new ZipFile(fileName, Encoding.UTF8))
                {
                    // Entry names are read as UTF-8, matching the setting Save uses when writing
                    // the archive.
                    zipFile.AlternateEncodingUsage = ZipOption.Always;
                    foreach (var zipEntry in zipFile.Entries)
                    {
                        if (zipEntry.IsDirectory)
                        {
                            continue;
                        }

                        // Each entry is extracted into memory first. Font entries are extracted a
                        // second time, directly into the target file.
                        using (var ms = new MemoryStream())
                        {
                            zipEntry.Extract(ms);
                            if (zipEntry.FileName.ToLower().EndsWith(".ttf"))
                            {
                                // Fonts go into a folder under the user's application data
                                // directory, which is created on first use.
                                var fontsDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SimplePacking") + "\\Fonts\\";
                                if (!Directory.Exists(fontsDir))
                                {
                                    Directory.CreateDirectory(fontsDir);
                                }

                                // The combined path is normalized and must stay inside the fonts
                                // folder. An entry such as "../a.ttf" resolves outside it and is
                                // skipped without counting as an extracted font.
                                var fontPath = Path.GetFullPath(Path.Combine(fontsDir, zipEntry.FileName));
                                if (!fontPath.StartsWith(Path.GetFullPath(fontsDir), StringComparison.OrdinalIgnoreCase))
                                {
                                    continue;
                                }

                                // An existing font file is left as is, but it still counts toward
                                // the true return value.
                                if (!File.Exists(fontPath))
                                {
                                    using (var fileStream = File.Create(fontPath))
                                    {
                                        zipEntry.Extract(fileStream);
                                    }
                                }

                                fontExtracted = true;
                                continue;
                            }

                            // This suffix check is case-sensitive, unlike the .ttf check, and a
                            // later .xml entry replaces the document read from an earlier one.
                            if (zipEntry.FileName.EndsWith(".xml"))
                            {
                                // Extract leaves the memory stream at its end, so it must be
                                // rewound before the XmlReader reads it.
                                ms.Position = 0;
                                ms.Seek(0, SeekOrigin.Begin);
                                using (XmlReader xr = XmlReader.Create(ms))
                                {
                                    xDocument = XDocument.Load(xr);
                                }
                            }
                        }
                    }

                    // Grid layouts are read only from archives; plain XML files carry none.
                    ReadGridLayouts(zipFile);
                }
            }
            else
            {
                using (var sr = File.OpenText(fileName))
                {
                    xDocument = XDocument.Load(XmlReader.Create(sr));
                }
            }

            // The root element name is required; any other root is rejected before the version
            // check.
            var rootElement = xDocument.Element("SimplePackingProject");
            if (rootElement == null)
            {
                throw new Exception("XML structure incorrect");
            }

            // minorVer is assigned on every path that does not throw, which the DataSet branch
            // relies on to pick the content format.
            int minorVer;
            var versionAttribute = rootElement.Attribute("Version");
            if (versionAttribute != null)
            {
                var versionStr = versionAttribute.Value ?? string.Empty;
                var versionTokens = versionStr.Split('.');
                // The version must have exactly two parts: "2.8" passes, while "2" or "2.8.1" is
                // rejected with FormatException.
                if (versionTokens.Length != 2)
                {
                    throw new FormatException("Несовместимые версии проекта и приложения");
                }

                int majorVer;
                if (!int.TryParse(versionTokens[0], out majorVer))
                {
                    throw new FormatException("Несовместимые версии проекта и приложения");
                }

                if (!int.TryParse(versionTokens[1], out minorVer))
                {
                    throw new FormatException("Несовместимые версии проекта и приложения");
                }

                // A file is refused when it is newer than this application: a higher major part,
                // or the same major part and a higher minor one. Older files, such as 1.0, load.
                if (majorVer > MajorVer || (majorVer == MajorVer && minorVer > MinorVer))
                {
                    throw new IncompatibleVersionException();
                }
            }
            else
            {
                throw new FormatException("Несовместимые версии проекта и приложения");
            }

            // Fills this object's own scalar properties, such as Name and the barcode settings,
            // from the root. Their setters set HasChanges, which is reset at the end of Load.
            XmlSerializerHelper.DeserializeProperties(this, rootElement);

            // Settings must be read before LoadTemplates, because SetLabelTemplate2024Size takes
            // the label sizes from m_projectSettings.
            var projectSettingsElement = rootElement.Element("ProjectSettings");
            if (projectSettingsElement != null)
            {
                XmlSerializerHelper.DeserializeProperties(m_projectSettings, projectSettingsElement);
            }

            // Throws when the root holds no template data in any of the known layouts.
            LoadTemplates(rootElement);

            // Every set element is optional; a missing one leaves its collection empty.
            var variablesElement = rootElement.Element("Variables");
            if (variablesElement != null)
            {
                ParseVariables(variablesElement, ProductSetName, m_portionVariables);
                ParseVariables(variablesElement, BoxSetName, m_boxVariables);
                ParseVariables(variablesElement, ContainterSetName, m_containterVariables);
                ParseVariables(variablesElement, OperatorSetName, m_operatorVariables);
                ParseVariables(variablesElement, UserRequestSetName, m_userRequestVariables);
                ParseVariables(variablesElement, NomenclatureSetName, m_nomenclatureVariables);
            }

            var countersElement = rootElement.Element("Counters");
            if (countersElement != null)
            {
                ParseCounters(countersElement, ProductSetName, m_productCounters);
                ParseCounters(countersElement, BoxSetName, m_boxCounters);
                ParseCounters(countersElement, ContainterSetName, m_containterCounters);
                ParseCounters(countersElement, OperatorSetName, m_operatorCounters);
                ParseCounters(countersElement, UserRequestSetName, m_userCounters);
            }

            var dynamicVariablesElement = rootElement.Element("DynamicVariables");
            if (dynamicVariablesElement != null)
            {
                ParseDynamicVariables(dynamicVariablesElement, m_dynamicVariables);
            }

            // Without a DataSet element, the previous m_dataSet and its rows are kept unchanged.
            var dataSetElement = rootElement.Element("DataSet");
            if (dataSetElement != null)
            {
                m_dataSet = new DataSet();

                var schemaElement = dataSetElement.Element("Schema");
                if (schemaElement != null)
                {
                    DeserializeDataSetSchema(schemaElement);

                    // A fresh SpDataSet supplies the Logs table definition. Clone copies only its
                    // structure, so the added table is empty, and this happens only when a Schema
                    // element exists.
                    if (!m_dataSet.Tables.Contains(LogsTableName))
                    {
                        var spDataSet = new SpDataSet();
                        m_dataSet.Tables.Add(spDataSet.Logs.Clone());
                    }
                }

                var contentElement = dataSetElement.Element("Content");
                if (contentElement != null)
                {
                    // Minor version 0 uses the old content layout, where each cell element is
                    // named after its column. Any other minor version uses Cell elements with a
                    // Name attribute. The major part is not consulted, so both "1.0" and "2.0"
                    // take the old path.
                    if (minorVer == 0)
                    {
                        DeserializeDataSetContentMinor0(contentElement);
                    }
                    else
                    {
                        DeserializeDataSetContent(contentElement);
                    }
                }

                // Subscribing after the rows are added means that loading rows does not go through
                // the project's handlers.
                SubscribeToDataSet();
            }

            // Runs after the DataSet has been replaced and filled, so each template is linked
            // while the loaded tables are already in place.
            foreach (var t in Templates)
            {
                TemplateHelper.AddReferenceToProductType(this, t);
            }
            // Set only after every step succeeded; HasChanges is cleared last so that all the
            // edits above leave the project clean.
            FileName = fileName;
            HasChanges = false;

            return fontExtracted;
        }

        /// <summary>
        /// Accepts three layouts: a Templates element with Template children, or one of the
        /// top-level LabelTemplates and LabelTemplate2024s elements. The top-level forms are
        /// grouped into Template objects by name. When both top-level elements are present, neither
        /// branch below runs and no templates are loaded.
        /// </summary>
        private void LoadTemplates(XElement rootElement)
        {
            XElement templatesElement = rootElement.Element("Templates");
            if (templatesElement == null)
            {
                var templatesElementTmp = rootElement.Element("LabelTemplates");
                var templates2024Element = rootElement.Element("LabelTemplate2024s");
                if (templatesElementTmp == null && templates2024Element == null)
                {
                    // A file with none of the three template elements is rejected.
                    throw new Exception("XML structure incorrect");
                }

                var labelTemplates2024 = new List<LabelTemplate2024>();

                if (templatesElementTmp != null && templates2024Element == null)
                {
                    //Более ранняя версия такого формата заполняем сразу по старой версии
                    var labelTemplateElements = templatesElementTmp.Elements("LabelTemplate");
                    foreach (var labelTemplateElement in labelTemplateElements)
                    {
                        // Each old LabelTemplate is converted: names are copied and each item goes
                        // through Converter.LabelItemToDiagramItem. Items for which the converter
                        // returns null are dropped.
                        var labelTemplate2024 = new LabelTemplate2024();
                        var labelTemplate = new LabelTemplate();
                        labelTemplate.Deserialize(labelTemplateElement);
                        SetLabelTemplate2024Size(labelTemplate2024);

                        labelTemplate2024.FriendlyName = labelTemplate.FriendlyName;
                        labelTemplate2024.Name = labelTemplate.Name;
                        labelTemplate.Items.ForEach(x =>
                        {
                            var diagramItem = Converter.LabelItemToDiagramItem(x, this);
                            if (diagramItem != null)
                            {
                                labelTemplate2024.Items.Add(diagramItem);
                            }
                        });
                        labelTemplates2024.Add(labelTemplate2024);
                    }
                }
                else if (templatesElementTmp == null && templates2024Element != null)
                {
                    // Label templates stored in the newer format are deserialized directly, then
                    // sized from the project settings.
                    var labelTemplateElements = templates2024Element.Elements("LabelTemplate2024");
                    foreach (var labelTemplateElement in labelTemplateElements)
                    {
                        var labelTemplate2024 = new LabelTemplate2024();
                        labelTemplate2024.Deserialize(labelTemplateElement);
                        SetLabelTemplate2024Size(labelTemplate2024);

                        labelTemplates2024.Add(labelTemplate2024);
                    }
                }

                // Sorting by FriendlyName, then stripping the " (Порция)", " (Ящик)" and "
                // (Поддон)" suffixes, groups the label templates of one product under one
                // Template. Only consecutive equal base names share a Template. For example, "A
                // (Порция)" and "A (Ящик)" both reduce to "A" and go into a single Template named
                // "A".
                string previousName = string.Empty;
                Label.Template template = null;
                foreach (var labelTemplate in labelTemplates2024.OrderBy(x => x.FriendlyName))
                {
                    string name = labelTemplate.FriendlyName;
                    name = name.Replace(" (Порция)", string.Empty)
                        .Replace(" (Ящик)", string.Empty)
                        .Replace(" (Поддон)", string.Empty);

                    if (name != previousName)
                    {
                        previousName = name;
                        template = new Label.Template();
                        template.Name = previousName;
                        Templates.Add(template);
                    }

                    template.LabelTemplate2024s.Add(labelTemplate);
                }
            }
            else
            {
                // Each Template first gets its own properties, then its label templates from one
                // of the two child formats.
                foreach (var templateElement in templatesElement.Elements("Template"))
                {
                    var template = new Label.Template();
                    XmlSerializerHelper.DeserializeProperties(template, templateElement);


                    List<XElement> templateElements1_1= templateElement.Elements("LabelTemplate").ToList();
                    List<XElement> templateElements2024 = templateElement.Elements("LabelTemplate2024").ToList();

                    // A Template with neither child kind is rejected. When both kinds are present,
                    // neither branch below runs, and the template is added with no label
                    // templates.
                    if(templateElements1_1.Count == 0 && templateElements2024.Count == 0)
                    {
                        throw new Exception("XML structure incorrect");
                    }

                    if (templateElements1_1.Count != 0 && templateElements2024.Count == 0)
                    {
                        //единственный вариант - хранится в первоначальной версии. Берем сразу по методу первой версии
                        var labelTemplateElements = templateElement.Elements("LabelTemplate");
                        foreach (var labelTemplateElement in labelTemplateElements)
                        {
                            var labelTemplate2024 = new LabelTemplate2024();
                            var labelTemplate = new LabelTemplate();
                            labelTemplate.Deserialize(labelTemplateElement);

                            labelTemplate2024.FriendlyName = labelTemplate.FriendlyName;
                            labelTemplate2024.Name = labelTemplate.Name;
                            labelTemplate.Items.ForEach(x =>
                            {
                                var diagramItem = Converter.LabelItemToDiagramItem(x, this);
                                if (diagramItem != null)
                                {
                                    labelTemplate2024.Items.Add(diagramItem);
                                }
                            });
                            SetLabelTemplate2024Size(labelTemplate2024);

                            template.LabelTemplate2024s.Add(labelTemplate2024);
                        }
                    }
                    else if(templateElements1_1.Count == 0 && templateElements2024.Count != 0)
                    {
                        //етественно только в формате 2024
                        foreach (var labelTemplateElement in templateElements2024)
                        {
                            var labelTemplate = new LabelTemplate2024();
                            labelTemplate.Deserialize(labelTemplateElement);
                            SetLabelTemplate2024Size(labelTemplate);

                            template.LabelTemplate2024s.Add(labelTemplate);
                        }
                    }
                    Templates.Add(template);
                }
            }

            // Called once with all loaded templates; m_fontsService must already be set by Load at
            // this point.
            m_fontsService.ExtractFont(Templates.ToList());
        }

        /// <summary>
        /// The parameter shadows the field of the same name, but Load passes that very field, so
        /// items are added to the project's collection.
        /// </summary>
        private void ParseDynamicVariables(XElement dynamicVariablesElement, ObservableCollection<DynamicVariable> m_dynamicVariables)
        {
            dynamicVariablesElement.Elements("DynamicVariable").Select(x => DynamicVariable.FromXElement(x)).ToList().ForEach(x => 
            {
                m_dynamicVariables.Add(x);
            });
        }

        /// <summary>
        /// Tables without a Name attribute are skipped. Extended properties come back as strings
        /// whatever their original type, because GetDataSetSchema writes them with ToString.
        /// </summary>
        private void DeserializeDataSetSchema(XElement element)
        {
            var tableElements = element.Elements("Table");
            foreach (var tableElement in tableElements)
            {
                var tableNameAttribute = tableElement.Attribute("Name");
                if (tableNameAttribute != null)
                {
                    var dataTable = new DataTable(tableNameAttribute.Value);
                    var columnElements = tableElement.Elements("Column");
                    foreach (var columnElement in columnElements)
                    {
                        var dataColumn = new DataColumn();
                        XmlSerializerHelper.DeserializeProperties(dataColumn, columnElement);
                        var extendedPropertiesElement = columnElement.Element("ExtendedProperties");
                        if (extendedPropertiesElement != null)
                        {
                            var extendedPropertiesElements = extendedPropertiesElement.Elements();
                            foreach (var extendedPropertiesElement1 in extendedPropertiesElements)
                            {
                                dataColumn.ExtendedProperties.Add(extendedPropertiesElement1.Name.LocalName, extendedPropertiesElement1.Value);
                            }
                        }

                        dataTable.Columns.Add(dataColumn);
                    }

                    m_dataSet.Tables.Add(dataTable);
                }
            }
        }

        /// <summary>
        /// Old layout: the local name of each child element must be a column of the table,
        /// otherwise the null column makes the row indexer throw. A null parse result is stored as
        /// DBNull, and tables not declared in the schema are skipped.
        /// </summary>
        private void DeserializeDataSetContentMinor0(XElement element)
        {
            var tableElements = element.Elements("Table");
            foreach (var tableElement in tableElements)
            {
                var tableNameAttribute = tableElement.Attribute("Name");
                if (tableNameAttribute != null && m_dataSet.Tables.Contains(tableNameAttribute.Value))
                {
                    var dataTable = m_dataSet.Tables[tableNameAttribute.Value];
                    var rowElements = tableElement.Elements("Row");
                    foreach (var rowElement in rowElements)
                    {
                        var dataRow = dataTable.NewRow();
                        var cellElements = rowElement.Elements();
                        foreach (var cellElement in cellElements)
                        {
                            var dataColumn = dataTable.Columns[cellElement.Name.LocalName];
                            bool isSuccessParse;
                            dataRow[dataColumn] = XmlSerializerHelper.TryParse(dataColumn.DataType, cellElement.Value, out isSuccessParse) ?? DBNull.Value;
                        }

                        dataTable.Rows.Add(dataRow);
                    }
                }
            }
        }

        /// <summary>
        /// Cells without a Name attribute are skipped, and the Name must be an existing column.
        /// Image columns are base64-decoded only when typed byte[], and otherwise left at the
        /// column default. Print-count columns store DBNull whenever the parse reports failure.
        /// Every other column stores the parse result, or DBNull when it is null.
        /// </summary>
        private void DeserializeDataSetContent(XElement element)
        {
            var tableElements = element.Elements("Table");
            foreach (var tableElement in tableElements)
            {
                var tableNameAttribute = tableElement.Attribute("Name");
                if (tableNameAttribute != null && m_dataSet.Tables.Contains(tableNameAttribute.Value))
                {
                    var dataTable = m_dataSet.Tables[tableNameAttribute.Value];
                    var rowElements = tableElement.Elements("Row");
                    foreach (var rowElement in rowElements)
                    {
                        var dataRow = dataTable.NewRow();
                        var cellElements = rowElement.Elements("Cell");
                        foreach (var cellElement in cellElements)
                        {
                            var nameAttribute = cellElement.Attribute("Name");

                            if (nameAttribute != null)
                            {
                                var dataColumn = dataTable.Columns[nameAttribute.Value];

                                if (dataColumn.ColumnName.Contains("SPImageField_"))
                                {
                                    if (dataColumn.DataType == typeof(byte[]))
                                    {
                                        dataRow[dataColumn] = Convert.FromBase64String(cellElement.Value);
                                    }
                                    continue;
                                }

                                bool isSuccessParse;
                                if (dataColumn.ColumnName.Contains(ProductsTable_PrintCountFieldName))
                                {
                                    var parsedCellValue = XmlSerializerHelper.TryParse(dataColumn.DataType, cellElement.Value, out isSuccessParse);

                                    dataRow[dataColumn] = isSuccessParse ? parsedCellValue ?? DBNull.Value : DBNull.Value;
                                }
                                else
                                {
                                    dataRow[dataColumn] = XmlSerializerHelper.TryParse(dataColumn.DataType, cellElement.Value, out isSuccessParse) ?? DBNull.Value;
                                }
                            }
                        }

                        dataTable.Rows.Add(dataRow);
                    }
                }
            }
        }

        /// <summary>
        /// A missing set element leaves the collection as it is; each Counter child is built by
        /// Counter.FromXElement.
        /// </summary>
        private void ParseCounters(XElement parent, string collectionName, ObservableCollection<Counter> collection)
        {
            var countersElement = parent.Element(collectionName);
            if (countersElement == null)
            {
                return;
            }

            countersElement.Elements("Counter").Select(x => Counter.FromXElement(x)).ToList().ForEach(x => 
            {
                collection.Add(x);
            });
        }

        /// <summary>
        /// Items are added by kind, first all String, then Numeric, then CalculatedNumeric
        /// elements, so a mixed file order is not kept within the collection. Elements with other
        /// names are ignored.
        /// </summary>
        private void ParseVariables(XElement parent, string collectionName, ObservableCollection<Variable> collection)
        {
            var variablesElement = parent.Element(collectionName);
            if (variablesElement == null)
            {
                return;
            }

            variablesElement.Elements("String").Select(elem =>
            {
                var v = new StringVariable();
                v.Deserialize(elem);
                return v;
            }).ToList().ForEach(collection.Add);

            variablesElement.Elements("Numeric").Select(elem =>
            {
                var v = new NumericVariable();
                v.Deserialize(elem);
                return v;
            }).ToList().ForEach(collection.Add);

            variablesElement.Elements("CalculatedNumeric").Select(elem =>
            {
                var v = new CalculatedNumericVariable();
                v.Deserialize(elem);
                return v;
            }).ToList().ForEach(collection.Add);
        }

        /// <summary>
        /// Always writes a zip archive holding project.xml and one GridLayouts/&lt;name&gt;.json
        /// entry per ActualGridLayouts item, whatever extension fileName has.
        /// </summary>
        public void Save(string fileName)
        {
            BeforeSave?.Invoke(this, EventArgs.Empty);

            var xDocument = GetXDocument();

            using (var zipFile = new ZipFile(Encoding.UTF8))
            {
                zipFile.AlternateEncodingUsage = ZipOption.Always;

                using (var ms = new MemoryStream())
                {
                    var xmlWriterSettings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true };
                    var writerSettings = new XmlWriterSettings { OmitXmlDeclaration = false, Encoding = Encoding.UTF8 };
                    // Flush pushes the buffered XML into the memory stream before ToArray copies
                    // it. The writer settings keep the XML declaration and use UTF-8.
                    using (var xw = XmlWriter.Create(ms, writerSettings))
                    {
                        xDocument.WriteTo(xw);
                        xw.Flush();
                        // The entry name ends in ".xml", which is what Load looks for when reading
                        // an archive.
                        zipFile.AddEntry("project.xml", ms.ToArray());
                    }
                }

                // Only layouts handed in through SetGridLayout are written; GridLayouts from the
                // loaded file serve only for comparison.
                WriteGridLayouts(zipFile);
                zipFile.Save(fileName);
            }

            // Reached only after zipFile.Save succeeds, so a failed save leaves FileName and
            // HasChanges unchanged.
            FileName = fileName;
            HasChanges = false;
        }

        /// <summary>
        /// The layout name is the entry path without the folder prefix and the .json suffix, so
        /// "GridLayouts/Products.json" becomes "Products".
        /// </summary>
        private void ReadGridLayouts(ZipFile zipFile)
        {
            foreach (var entry in zipFile.Entries.Where(e => e.FileName.StartsWith("GridLayouts/")))
            {
                var layoutName = entry.FileName.Replace("GridLayouts/", string.Empty).Replace(".json", string.Empty);

                using (var ms = new MemoryStream())
                {
                    entry.Extract(ms);
                    GridLayouts[layoutName] = ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Mirrors ReadGridLayouts, so a name written here is read back under the same key.
        /// </summary>
        private void WriteGridLayouts(ZipFile zipFile)
        {
            foreach (var layout in ActualGridLayouts)
            {
                zipFile.AddEntry("GridLayouts/" + layout.Key + ".json", layout.Value);
            }
        }

        /// <summary>
        /// Load finds each child element by name, so the order in which they are added here does
        /// not matter for reading back.
        /// </summary>
        private XDocument GetXDocument()
        {
            var xDocument = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));

            var rootElement = new XElement("SimplePackingProject");
            // The root carries this object's own scalar properties next to the child elements
            // added below.
            XmlSerializerHelper.SerializeProperties(this, rootElement);

            var projectSettingsElement = new XElement("ProjectSettings");
            XmlSerializerHelper.SerializeProperties(m_projectSettings, projectSettingsElement);

            var templatesElement = new XElement("Templates");

            foreach (var template in Templates)
            {
                templatesElement.Add(template.Serialize());
            }

            var variables = new XElement("Variables");
            var portionVariables = new XElement(ProductSetName);
            portionVariables.Add(m_portionVariables.Select(v => v.Serialize()));

            var boxVariables = new XElement(BoxSetName);
            boxVariables.Add(m_boxVariables.Select(v => v.Serialize()));

            var nomenclatureVariables = new XElement(NomenclatureSetName);
            nomenclatureVariables.Add(m_nomenclatureVariables.Select(v => v.Serialize()));

            var containerVariables = new XElement(ContainterSetName);
            containerVariables.Add(m_containterVariables.Select(v => v.Serialize()));

            var operatorVariables = new XElement(OperatorSetName);
            operatorVariables.Add(m_operatorVariables.Select(v => v.Serialize()));

            var userRequestVariables = new XElement(UserRequestSetName);
            userRequestVariables.Add(m_userRequestVariables.Select(v => v.Serialize()));

            variables.Add(portionVariables, boxVariables, containerVariables, operatorVariables, userRequestVariables, nomenclatureVariables);

            var counters = new XElement("Counters");
            var productCounters = new XElement(ProductSetName);
            productCounters.Add(m_productCounters.Select(c => c.Serialize()));

            var boxCounters = new XElement(BoxSetName);
            boxCounters.Add(m_boxCounters.Select(c => c.Serialize()));

            var containerCounters = new XElement(ContainterSetName);
            containerCounters.Add(m_containterCounters.Select(c => c.Serialize()));

            var operatorCounters = new XElement(OperatorSetName);
            operatorCounters.Add(m_operatorCounters.Select(c => c.Serialize()));

            var userCounters = new XElement(UserRequestSetName);
            userCounters.Add(m_userCounters.Select(c => c.Serialize()));

            counters.Add(productCounters, boxCounters, containerCounters, operatorCounters, userCounters);

            var dynamicVariables = new XElement("DynamicVariables");
            dynamicVariables.Add(m_dynamicVariables.Select(c => c.Serialize()));

            rootElement.Add(variables);
            rootElement.Add(counters);
            rootElement.Add(dynamicVariables);
            rootElement.Add(projectSettingsElement);

            rootElement.Add(templatesElement);

            // SerializeDataSet accepts all pending DataSet changes as a side effect, so row states
            // are reset on every save.
            rootElement.Add(SerializeDataSet());

            xDocument.Add(rootElement);
            return xDocument;
        }

        /// <summary>
        /// Writes plain XML with no grid layouts and changes neither FileName nor HasChanges.
        /// Disposing the XmlTextWriter also closes the caller's stream.
        /// </summary>
        public void SaveToStream(Stream stream)
        {
            BeforeSave?.Invoke(this, EventArgs.Empty);

            var xDocument = GetXDocument();
            using (var writer = new XmlTextWriter(stream, Encoding.UTF8))
            {
                xDocument.Save(writer);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// DataColumn properties are written through the helper, except ExtendedProperties,
        /// DefaultValue and DesignMode. Extended properties become child elements named by their
        /// keys, with a null value written as an empty string. A key that is not a valid XML name
        /// makes XElement throw.
        /// </summary>
        private XElement GetDataSetSchema()
        {
            var schemaElement = new XElement("Schema");
            foreach (DataTable table in m_dataSet.Tables)
            {
                var tableElement = new XElement("Table");
                tableElement.Add(new XAttribute("Name", table.TableName));

                foreach (DataColumn column in table.Columns)
                {
                    var columnElement = new XElement("Column");
                    XmlSerializerHelper.SerializeProperties(column, columnElement, "ExtendedProperties", "DefaultValue", "DesignMode");
                    var extendedPropertiesElement = new XElement("ExtendedProperties");

                    foreach (DictionaryEntry extendedProperty in column.ExtendedProperties)
                    {
                        var propElement = new XElement(extendedProperty.Key.ToString(), (extendedProperty.Value ?? string.Empty).ToString());
                        extendedPropertiesElement.Add(propElement);
                    }

                    columnElement.Add(extendedPropertiesElement);
                    tableElement.Add(columnElement);
                }

                schemaElement.Add(tableElement);
            }

            return schemaElement;
        }

        /// <summary>
        /// Every column of every row is written as a Cell with a Name attribute, which is the
        /// layout DeserializeDataSetContent reads for minor versions other than 0.
        /// </summary>
        private XElement GetDataSetContent()
        {
            var contentElement = new XElement("Content");

            foreach (DataTable table in m_dataSet.Tables)
            {
                var tableElement = new XElement("Table");
                tableElement.Add(new XAttribute("Name", table.TableName));

                table.Rows.OfType<DataRow>().Select(row =>
                {
                    var rowElement = new XElement("Row");
                    table.Columns.OfType<DataColumn>().Select(dataColumn => new XElement("Cell", XmlSerializerHelper.SerializeObject(row[dataColumn]), new XAttribute("Name", dataColumn.ColumnName))).ToList().ForEach(rowElement.Add);
                    return rowElement;
                }).ToList().ForEach(tableElement.Add);

                contentElement.Add(tableElement);
            }

            return contentElement;
        }

        /// <summary>
        /// AcceptChanges runs before the content is read, so rows marked Deleted are removed first;
        /// reading their values in GetDataSetContent would otherwise throw.
        /// </summary>
        private XElement SerializeDataSet()
        {
            if (m_dataSet.HasChanges())
            {
                m_dataSet.AcceptChanges();
            }

            var dataSetElement = new XElement("DataSet");
            dataSetElement.Add(GetDataSetSchema());
            dataSetElement.Add(GetDataSetContent());

            return dataSetElement;
        }

        /// <summary>
        /// A box template takes the box size only when both BoxLabelWidth and BoxLabelHeight have
        /// values, and a pallet template works the same way with the pallet sizes. Otherwise the
        /// general Width and Height apply. For example, a box template with a width but a null
        /// height falls through to the general size. A template flagged as both box and pallet gets
        /// the box size.
        /// </summary>
        public void SetLabelTemplate2024Size(LabelTemplate2024 labelTemplate)
        {
            if (labelTemplate.IsBoxTemplate)
            {
                if (m_projectSettings.BoxLabelWidth.HasValue)
                {
                    if (m_projectSettings.BoxLabelHeight.HasValue)
                    {
                        labelTemplate.Height = m_projectSettings.BoxLabelHeight.Value;
                        labelTemplate.Width = m_projectSettings.BoxLabelWidth.Value;
                        return;
                    }
                }
            }

            if (labelTemplate.IsPalletTemplate)
            {
                if (m_projectSettings.PalletLabelWidth.HasValue)
                {
                    if (m_projectSettings.PalletLabelHeight.HasValue)
                    {
                        labelTemplate.Height = m_projectSettings.PalletLabelHeight.Value;
                        labelTemplate.Width = m_projectSettings.PalletLabelWidth.Value;
                        return;
                    }
                }
            }

            labelTemplate.Height = m_projectSettings.Height;
            labelTemplate.Width = m_projectSettings.Width;
        }

        /// <summary>
        /// Public way for outside code to mark the project dirty; it goes through the same handler
        /// as all internal change events.
        /// </summary>
        public void OnProjectChanged()
        {
            ProjectChanged(this, EventArgs.Empty);
        }
    }
}
