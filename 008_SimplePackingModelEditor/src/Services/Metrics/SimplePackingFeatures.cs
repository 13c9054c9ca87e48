/*
 * Holds the feature names and label parameter keys and values that are sent to the metrics
 * service, grouped by product area in nested static classes.
 */
namespace SimplePacking.Model.Editor.Services.Metrics;

public static class SimplePackingFeatures
{
    private const string MetricName = "sp.feature";

    public static class HonestSign
    {
        private const string MetricName = "honest_sign";

        /// <summary>
        /// The HonestSign and Marketplace fields are static readonly, so they cannot be reassigned
        /// after type initialization.
        /// </summary>
        public static readonly string Aggregation = "sp.feature_honest_sign_aggregation";

        public static readonly string MarkingCodesFromFiles = "sp.feature_honest_sign_marking_codes_from_files";

        public static readonly string MarkingCodesFromTrueApi = "sp.feature_honest_sign_marking_codes_from_trueapi";

        public static readonly string ReportOnUtilization = "sp.feature_honest_sign_report_on_utilization";

        public static readonly string ReportOnDropout = "sp.feature_honest_sign_report_on_dropout";

        public static readonly string PuttingOnCircuation = "sp.feature_honest_sign_putting_on_circuation";

        public static readonly string Receipt = "sp.feature_honest_sign_receipt";
    }

    public static class Marketplace
    {
        private const string MetricName = "marketplace";

        public static readonly string Ozon = "sp.feature_marketplace_ozon";

        public static readonly string Wb = "sp.feature_marketplace_wb";
    }

    public static class Project
    {
        private const string MetricName = "project";

        public static class Labeling
        {
            private const string MetricName = "labeling";

            /// <summary>
            /// Project members are mutable static fields, read at each registration, so their
            /// current value is what gets sent; LabelSize is the feature name and the fields below
            /// are its parameter keys and values.
            /// </summary>
            public static string LabelSize = "sp.feature_project_labeling_label_size";
            /// <summary>
            /// This is the key for the size parameter, whose value is width and height joined by x,
            /// such as 100x60.
            /// </summary>
            public static string LabelSizeParam = "size";
            /// <summary>
            /// This is the key for the template kind, whose value is one of the three strings that
            /// follow, or null when none applies.
            /// </summary>
            public static string LabelTemplateTypeParam = "type";
            public static string LabelTemplateTypePortion = "portion";
            public static string LabelTemplateTypeBox = "box";
            public static string LabelTemplateTypePallet = "pallet";
        }

        public static class MarkingLog
        {
            private const string MetricName = "marking_log";

            /// <summary>
            /// Sent once per save when the project's marking log is turned on.
            /// </summary>
            public static string Using = "sp.feature_project_marking_log_using";
        }

        public static class Importing
        {
            private const string MetricName = "importing";

            public static string Using = "sp.feature_project_importing_using";
        }

        public static class Settings
        {
            private const string MetricName = "setting";

            /// <summary>
            /// Each setting name is sent once per save when its project flag is true;
            /// MarkingPallets follows the container flag.
            /// </summary>
            public static string MarkingBoxes = "sp.feature_project_setting_marking_boxes";
            public static string MarkingPallets = "sp.feature_project_setting_marking_pallets";
            public static string UseOperators = "sp.feature_project_setting_using_operators";
            public static string UseBarcodeScannerAsInput = "sp.feature_project_setting_using_barcode_scanner_as_input";
        }
    }
}
