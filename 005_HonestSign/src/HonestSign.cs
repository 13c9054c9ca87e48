/*
 * Wraps a national goods-marking service. It signs requests with a certificate from the current
 * user's store and sends them over HTTP to two servers: a code-issuing server (the "Suz" address)
 * and a main server. The state these calls share is a Settings object kept in a LiteDB file, which
 * holds the sandbox flag, certificate serial, OMS id, connection identifier, product group and
 * cached token. Calls to the code-issuing server first call CheckToken, which picks the server
 * pair and renews the cached token when needed. Calls to the main server's document API get a
 * fresh bearer token on every call. Each failure is rethrown as a HonestSignException whose
 * message is pulled from the server's error body where possible.
 */
using HonestSign.Helpers;
using HonestSign.Helpers.Interfaces;
using HonestSign.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace HonestSign
{
    /// <summary>
    /// Built once per database path. The constructor loads the fixed lookup lists, opens the data
    /// collections and loads or creates the settings record. Server addresses are picked from
    /// Settings.IsSandbox later, when a call is made or the flag changes.
    /// </summary>
    public class HonestSign
    {
        /// <summary>
        /// Default addresses, used only when the matching appSettings key is absent; the comments
        /// mark production versus sandbox and main versus code-issuing server.
        /// </summary>
        private const string m_serverProduct = "https://markirovka.crpt.ru"; //ПРОД
        private const string m_serverSandbox = "https://markirovka.sandbox.crptech.ru"; //SANDBOX
        private const string m_serverProductSuz = "https://suzgrid.crpt.ru"; //SUZ PROD
        private const string m_serverSandboxSuz = "https://suz.sandbox.crptech.ru"; //TEST

        /// <summary>
        /// Адреса сервиса. По умолчанию константы выше; заменяются ключами appSettings
        /// HonestSign.ServerProduct, HonestSign.ServerSandbox, HonestSign.ServerProductSuz и
        /// HonestSign.ServerSandboxSuz или присвоением (например, стенд на этой машине).
        /// </summary>
        public static string ServerProduct { get; set; } = ConfigurationManager.AppSettings["HonestSign.ServerProduct"] ?? m_serverProduct;
        /// <summary>
        /// Like the other three address properties, this is read from configuration once, when the
        /// type is first used. Assigning a new value at run time changes nothing until
        /// SelectServers runs again.
        /// </summary>
        public static string ServerSandbox { get; set; } = ConfigurationManager.AppSettings["HonestSign.ServerSandbox"] ?? m_serverSandbox;
        public static string ServerProductSuz { get; set; } = ConfigurationManager.AppSettings["HonestSign.ServerProductSuz"] ?? m_serverProductSuz;
        public static string ServerSandboxSuz { get; set; } = ConfigurationManager.AppSettings["HonestSign.ServerSandboxSuz"] ?? m_serverSandboxSuz;

        /// <summary>
        /// Loaded from the database by LoadSettings and never null after construction. Its
        /// PropertyChanged event is watched so that toggling IsSandbox switches servers
        /// immediately.
        /// </summary>
        public Settings Settings { get; private set; }
        public UtilisationReportForDBCollection UtilisationReportForDBCollection { get; set; }
        public DropoutReportForDBCollection DropoutReportForDBCollection { get; set; }
        public PuttingIntoCirculationCollection PuttingIntoCirculations { get; set; }
        public ReceiptCollection ReceiptCollection { get; set; }

        public MarkingCodesOrderCollection MarkingCodesOrderCollection { get; set; }

        /// <summary>
        /// Fixed reference lists filled by Init. Incoming API codes are matched against these, as
        /// GetStatusOfReportAsync does with ReportsStatuses.
        /// </summary>
        public List<ProductGroupItem> ProductGroupItems { get; private set; }
        public List<CisTypeItem> CisTypeItems { get; private set; }
        public List<CertificateType> CertificateTypes { get; private set; }
        public List<DropoutReason> DropoutReasonItems { get; private set; }
        public List<OrderStatus> OrdersStatuses { get; private set; }
        public List<ReportStatus> ReportsStatuses { get; private set; }
        public List<ReceiptReason> ReceiptReasonItems { get; private set; }

        /// <summary>
        /// Created with the same database path as the collections, so all of them work on one
        /// LiteDB file.
        /// </summary>
        public AggregationDataCollector AggregationDataCollector { get; private set; }

        /// <summary>
        /// Base addresses of the main and code-issuing servers. They stay null until SelectServers
        /// runs, so any request built before that cannot form its Uri.
        /// </summary>
        private string m_server;
        private string m_serverSuz;
        /// <summary>
        /// Every LiteDB access in this class opens this file anew inside a using block and closes
        /// it at once; no connection is kept open between calls.
        /// </summary>
        private string m_honestSignDatabasePath;

        /// <summary>
        /// A null, empty or whitespace path is rejected before anything touches the database. Pass
        /// settingsAreManagedExternally = true when a fresh settings object should not be written
        /// to the database automatically.
        /// </summary>
        public HonestSign(string honestSignDatabasePath, bool settingsAreManagedExternally = false)
        {
            if (string.IsNullOrWhiteSpace(honestSignDatabasePath))
            {
                throw new ArgumentNullException(nameof(honestSignDatabasePath));
            }

            m_honestSignDatabasePath = honestSignDatabasePath;

            // Init only fills in-memory lists and needs no database, so it runs first.
            Init();

            MarkingCodesOrderCollection = new MarkingCodesOrderCollection(m_honestSignDatabasePath);

            LoadSettings(settingsAreManagedExternally);

            UtilisationReportForDBCollection = new UtilisationReportForDBCollection(m_honestSignDatabasePath);

            DropoutReportForDBCollection = new DropoutReportForDBCollection(m_honestSignDatabasePath);

            PuttingIntoCirculations = new PuttingIntoCirculationCollection(m_honestSignDatabasePath);

            ReceiptCollection = new ReceiptCollection(m_honestSignDatabasePath);

            AggregationDataCollector = new AggregationDataCollector(m_honestSignDatabasePath);

            // Only IsSandbox changes are acted on (see Settings_PropertyChanged). No server is
            // chosen here; the first CheckToken or GetTokenTrueAPIAsync call does that.
            Settings.PropertyChanged += Settings_PropertyChanged;
        }

        /// <summary>
        /// Copies the sandbox or production pair of static addresses into the instance fields based
        /// on Settings.IsSandbox. It reads the static properties at call time, so reassigned
        /// addresses take effect on the next call.
        /// </summary>
        private void SelectServers()
        {
            if (Settings.IsSandbox)
            {
                m_server = ServerSandbox;
                m_serverSuz = ServerSandboxSuz;
            }
            else
            {
                m_server = ServerProduct;
                m_serverSuz = ServerProductSuz;
            }
        }

        /// <summary>
        /// Reacts only to the IsSandbox property name. Other settings changes, including Token
        /// updates made by GetTokenAsync, are ignored here.
        /// </summary>
        private void Settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Settings.IsSandbox):
                    SelectServers();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the code-to-caption lookup lists. Each entry pairs the string the API uses with a
        /// Russian caption for display. The order of entries is the display order wherever a list
        /// is bound.
        /// </summary>
        private void Init()
        {
            #region ТН
            ProductGroupItems = new List<ProductGroupItem>();
            // The two numbers for each product group are passed to ProductGroupItem exactly as
            // written; the first string is the ApiName that later goes into URL paths and the "pg"
            // parameter.
            ProductGroupItems.Add(new ProductGroupItem("milk", 8, "Молочная продукция", 20));
            ProductGroupItems.Add(new ProductGroupItem("water", 13, "Питьевая вода", 16));
            ProductGroupItems.Add(new ProductGroupItem("beer", 15, "Пиво, напитки, изготавливаемые на основе пива и слабоалкогольные напитки", 18));
            ProductGroupItems.Add(new ProductGroupItem("petfood", 20, "Корма для животных", 26));
            ProductGroupItems.Add(new ProductGroupItem("seafood", 21, "Морепродукты", 27));
            ProductGroupItems.Add(new ProductGroupItem("meat", 25, "Мясо", 32));
            ProductGroupItems.Add(new ProductGroupItem("vegetableoil", 33, "Растительные масла", 51));
            ProductGroupItems.Add(new ProductGroupItem("grocery", 37, "Бакалейная продукция (43)", 43));
            ProductGroupItems.Add(new ProductGroupItem("nabeer", 22, "Безалкогольное пиво", 28));
            ProductGroupItems.Add(new ProductGroupItem("softdrinks", 23, "Соковая продукция и безалкогольные напитки", 29));
            #endregion

            #region Типы КИЗов
            // Marking code kinds: single unit, bundle, group package and set.
            CisTypeItems = new List<CisTypeItem>();
            CisTypeItems.Add(new CisTypeItem("UNIT", "Единица товара"));
            CisTypeItems.Add(new CisTypeItem("BUNDLE", "Комплект"));
            CisTypeItems.Add(new CisTypeItem("GROUP", "Групповая потребительская упаковка"));
            CisTypeItems.Add(new CisTypeItem("SET", "Набор"));
            #endregion

            #region Причины вывода из оборота
            // Reasons for withdrawing codes from circulation. SendDropoutReportAsync sends the
            // chosen item's ApiName as "reason".
            DropoutReasonItems = new List<DropoutReason>();
            DropoutReasonItems.Add(new DropoutReason("DEFECT", "Брак"));
            DropoutReasonItems.Add(new DropoutReason("EXPIRY", "Истек срок годности"));
            DropoutReasonItems.Add(new DropoutReason("QA_SAMPLES", "Лабораторные образцы"));
            DropoutReasonItems.Add(new DropoutReason("PRODUCT_RECALL", "Отзыв с рынка"));
            DropoutReasonItems.Add(new DropoutReason("COMPLAINTS", "Рекламации"));
            DropoutReasonItems.Add(new DropoutReason("PRODUCT_TESTING", "Тестирование продукта"));
            DropoutReasonItems.Add(new DropoutReason("DEMO_SAMPLES", "Демонстрационные образцы"));
            DropoutReasonItems.Add(new DropoutReason("OTHER", "Другие причины"));
            DropoutReasonItems.Add(new DropoutReason("DAMAGE_LOSS", "Утрата товаров"));
            DropoutReasonItems.Add(new DropoutReason("DESTRUCTION", "Уничтожение товаров"));
            DropoutReasonItems.Add(new DropoutReason("LIQUIDATION", "Ликвидация предприятия"));
            DropoutReasonItems.Add(new DropoutReason("CONFISCATION", "Конфискация товаров"));
            DropoutReasonItems.Add(new DropoutReason("OWN_USE_EXCISE", "Использование для собственных нужд с уплатой акциза"));
            #endregion

            #region Причины оприходования
            // Reasons used by the receipt document sent through SendReceiptDocumentAsync.
            ReceiptReasonItems = new List<ReceiptReason>();
            ReceiptReasonItems.Add(new ReceiptReason("BEYOND_EEC_EXPORT", "Экспорт за пределы стран ЕАЭС"));
            ReceiptReasonItems.Add(new ReceiptReason("BY_SAMPLES", "Продажа по образцам"));
            ReceiptReasonItems.Add(new ReceiptReason("CONFISCATION", "Конфискация"));
            ReceiptReasonItems.Add(new ReceiptReason("DESTRUCTION", "Уничтожение"));
            ReceiptReasonItems.Add(new ReceiptReason("DISTANCE", "Дистанционная продажа"));
            ReceiptReasonItems.Add(new ReceiptReason("DONATION", "Безвозмездная передача"));
            ReceiptReasonItems.Add(new ReceiptReason("EAS_TRADE", "Трансграничная продажа в страны ЕАЭС"));
            ReceiptReasonItems.Add(new ReceiptReason("EXPIRATION", "Истечение срока годности"));
            ReceiptReasonItems.Add(new ReceiptReason("LOSS", "Утрата"));
            ReceiptReasonItems.Add(new ReceiptReason("OTHER", "Другое"));
            ReceiptReasonItems.Add(new ReceiptReason("OWN_USE", "Использование для собственных нужд"));
            ReceiptReasonItems.Add(new ReceiptReason("PACKING", "Фасовка"));
            ReceiptReasonItems.Add(new ReceiptReason("PRODUCTION_USE", "Использование для производственных целей"));
            ReceiptReasonItems.Add(new ReceiptReason("RETAIL", "Розничная продажа"));
            ReceiptReasonItems.Add(new ReceiptReason("RETURN", "Возврат физическому лицу"));
            ReceiptReasonItems.Add(new ReceiptReason("STATE_CONTRACT", "Продажа по государственному (муниципальному) контракту"));
            ReceiptReasonItems.Add(new ReceiptReason("STATE_SECRET", "Продажа по сделке с государственной тайной"));
            ReceiptReasonItems.Add(new ReceiptReason("UTILIZATION", "Утилизация"));
            ReceiptReasonItems.Add(new ReceiptReason("VENDING", "Продажа через вендинговый аппарат"));
            #endregion

            #region Статусы заказов кодов маркировки
            // Order states returned by the code-issuing server, from creation to closure.
            OrdersStatuses = new List<OrderStatus>();
            OrdersStatuses.Add(new OrderStatus("CREATED", "Заказ создан"));
            OrdersStatuses.Add(new OrderStatus("PENDING", "Заказ ожидает подтверждения ГИС МТ"));
            OrdersStatuses.Add(new OrderStatus("DECLINED", "Заказ не подтверждён в ГИС МТ"));
            OrdersStatuses.Add(new OrderStatus("APPROVED", "Заказ подтверждён в ГИС МТ"));
            OrdersStatuses.Add(new OrderStatus("READY", "Заказ готов"));
            OrdersStatuses.Add(new OrderStatus("CLOSED", "Заказ закрыт"));
            #endregion

            #region Статусы отчетов
            // Report states. GetStatusOfReportAsync returns the entry whose ApiName equals the
            // upper-cased server status, or null when none matches.
            ReportsStatuses = new List<ReportStatus>();
            ReportsStatuses.Add(new ReportStatus("DRAFT", "Отчет получен СУЗ (Черновик)"));
            ReportsStatuses.Add(new ReportStatus("PENDING", "Отчет находится в ожидании"));
            ReportsStatuses.Add(new ReportStatus("READY_TO_SEND", "Отчет готов к отправке в РЭ"));
            ReportsStatuses.Add(new ReportStatus("REJECTED", "Отчет отклонен"));
            ReportsStatuses.Add(new ReportStatus("SENT", "Отчет отправлен"));
            ReportsStatuses.Add(new ReportStatus("CHECK", "Выполняется проверка метаданных отчёта"));
            ReportsStatuses.Add(new ReportStatus("SUCCESS", "Отчёт обработан успешно"));
            ReportsStatuses.Add(new ReportStatus("FAILED", "Отчёт обработан с ошибкой"));
            ReportsStatuses.Add(new ReportStatus("PARTIALLY", "Отчёт обработан частично"));
            #endregion

            #region Типы сертификатов
            // Kinds of conformity document a product may carry.
            CertificateTypes = new List<CertificateType>();
            CertificateTypes.Add(new CertificateType("CONFORMITY_CERTIFICATE", "Сертификат соответствия"));
            CertificateTypes.Add(new CertificateType("CONFORMITY_DECLARATION", "Декларация соответствия"));
            CertificateTypes.Add(new CertificateType("STATE_REGISTRATION_CERTIFICATE", "Свидетельство о государственной регистрации"));
            #endregion
        }

        /// <summary>
        /// Получение токена авторизации
        /// </summary>
        private async Task<string> GetTokenAsync()
        {
            // Two-step login: fetch a challenge and sign it (GetUUIDAndDataAsync), then exchange
            // the signed challenge for a token. Both calls use m_server, so SelectServers must
            // already have run; CheckToken ensures that.
            var uUIDAndDataResponse = await GetUUIDAndDataAsync();
            var token = await GetTokenAsync(uUIDAndDataResponse);

            // The token and the local time it was received are saved to the database, so a new
            // instance on the same file reuses the token until CheckToken's 10-hour limit.
            Settings.Token = token;
            Settings.TokenCreateDateTime = DateTime.Now;
            SaveSettings();

            return token;
        }

        /// <summary>
        /// Проверка токена на актуальность
        /// </summary>
        /// <returns></returns>
        private async Task<string> CheckToken()
        {
            // Called first so that m_server and m_serverSuz are set before any request, including
            // the token requests below.
            SelectServers();

            if (string.IsNullOrWhiteSpace(Settings.Token))
            {
                var getToken = await GetTokenAsync();
                return getToken;
            }

            // Elapsed time since the stored token was received. Example: token saved at 08:00,
            // check at 17:59 gives 9.98 h and the token is reused; at 18:00 it is exactly 10 h and
            // a new one is fetched.
            var now = DateTime.Now.Subtract(Settings.TokenCreateDateTime);
            // The comparison is >=, so a token exactly 10 hours old is replaced.
            if (now.TotalHours >= 10)
            {
                var getToken = await GetTokenAsync();
                return getToken;
            }
            else
            {
                //Ничего не делаем, т.к. токен создан меньше, чем 10 часов назад
                //и является актуальным
            }

            return Settings.Token;
        }

        /// <summary>
        /// Создание заказа на эмиссию кодов маркировки САЩ
        /// </summary>
        /// <param name="orderForTheIssueOfMarkingCodesReques"></param>
        /// <returns></returns>
        public async Task<MarkingCodesOrderResponse> CreateOrderForMCAsync(MarkingCodesOrderReques orderForTheIssueOfMarkingCodesReques)
        {
            // Checked before CheckToken, so a missing OMS id fails without any network or
            // certificate access.
            if (string.IsNullOrWhiteSpace(Settings.OMSId))
            {
                throw new HonestSignException("Укажите OmsID в настройках");
            }

            // The returned token is ignored; the request below reads Settings.Token, which
            // CheckToken refreshes when needed.
            await CheckToken();

            MarkingCodesOrderResponse orderForTheIssueOfMarkingCodesResponse = new MarkingCodesOrderResponse();
            try
            {
                // The order is turned into a JObject once. Its compact text is signed, and that
                // same object is sent as the body, which ties the signature to the body's
                // contents.
                var jsonContent = JObject.FromObject(orderForTheIssueOfMarkingCodesReques);
                var webJsonContent = jsonContent.ToString(Newtonsoft.Json.Formatting.None);
                // A detached signature (true): the signature excludes the data, which travels
                // separately as the request body, and goes into the X-Signature header.
                var signatureContent = WriteDataByEDS(webJsonContent, true);

                // Orders go to the code-issuing server at /api/v3/order, with the OMS id in the
                // query string and the cached token in the clientToken header.
                var apiAccessor = new ApiAccessor(new Uri(m_serverSuz));
                var request = apiAccessor.MakeRequest()
                                    .SetMethod(ApiRequestMethod.POST)
                                    .SetPath("/api/v3/order")
                                    .SetParameter("omsId", Settings.OMSId)
                                    .SetHeader("clientToken", Settings.Token)
                                    .SetHeader("X-Signature", signatureContent)
                                    .SetContent(jsonContent);
                
                var response = await apiAccessor.DoRequestAsync(request);

                // Only three fields of the reply are copied. Missing fields come back as null, or
                // as 0 for the timestamp, rather than throwing.
                JToken resultObj = response.ResponceObject;
                orderForTheIssueOfMarkingCodesResponse.OmsId = resultObj.Value<string>("omsId");
                orderForTheIssueOfMarkingCodesResponse.OrderId = resultObj.Value<string>("orderId");
                orderForTheIssueOfMarkingCodesResponse.ExpectedCompleteTimestamp = resultObj.Value<long>("expectedCompleteTimestamp");

                return orderForTheIssueOfMarkingCodesResponse;
            }
            catch (WebException webEx)
            {
                throw new HonestSignException(GetWebExceptionData(webEx), webEx);
            }
            catch (Exception ex)
            {
                throw new HonestSignException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Reads the error response body as JSON and collects every globalErrors[].error, every
        /// fieldErrors[].fieldError and a code/error_message pair, one per line. Example:
        /// {"globalErrors":[{"error":"A"}],"fieldErrors":[{"fieldError":"B"}]} gives "A\r\nB\r\n".
        /// An empty result falls back to the WebException's own message.
        /// </summary>
        private string GetWebExceptionData(WebException webException)
        {
            try
            {
                // Uses dynamic access. A missing or non-JSON body, or no Response at all, throws
                // here and is caught below.
                dynamic responce = JsonConvert.DeserializeObject(new StreamReader(webException.Response.GetResponseStream()).ReadToEnd());
                var sb = new StringBuilder();
                // Each section is optional; absent members read as null on the dynamic object and
                // are skipped.
                if (responce.globalErrors != null)
                {
                    foreach (var globalError in responce.globalErrors)
                    {
                        sb.AppendLine((string)globalError.error);
                    }
                }
                if (responce.fieldErrors != null)
                {
                    foreach (var fieldError in responce.fieldErrors)
                    {
                        sb.AppendLine((string)fieldError.fieldError);
                    }
                }
                // This pair is added only when both members are present.
                if(responce.code != null && responce.error_message != null)
                {
                    sb.AppendLine(string.Format("Код ошибки: {0}\r\nОшибка: {1}", responce.code, responce.error_message));
                }
                // Whitespace-only output counts as empty, so the transport message is used
                // instead.
                return string.IsNullOrWhiteSpace(sb.ToString()) ? webException.Message : sb.ToString();
            }
            catch (Exception ex)
            {
                // A body that cannot be parsed still yields a message; both the parse error and
                // the transport error are shown.
                return string.Format("  Exception: {0}\r\n  WebException: {1}", ex.Message, webException.Message);
            }
        }

        /// <summary>
        /// Formats an error reply that arrived without an HTTP error status. Missing members show
        /// as empty places in the string.
        /// </summary>
        private string GetHonestSignExceptionMessage(JToken jToken)
        {
            var code = jToken.Value<string>("code");
            var error_message = jToken.Value<string>("error_message");
            var description = jToken.Value<string>("description");
            
            return string.Format("Код ошибки: {0}\r\nОшибка: {1}\r\nОписание: {2}", code, error_message, description);
        }

        /// <summary>
        /// Получение кодов маркировки из заказа
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="quantity"></param>
        /// <param name="gtin"></param>
        /// <returns></returns>
        public async Task<MarkingCodesFromOrderResponse> GetMCFromOrderAsync(string orderId, int quantity, string gtin)
        {
            if (string.IsNullOrWhiteSpace(Settings.OMSId))
            {
                throw new HonestSignException("Укажите OmsID в настройках");
            }
            if (Settings.ProductGroup == null)
            {
                throw new HonestSignException("Не выбрана товарная группа");
            }

            // Checking the product group before the token means a missing group fails before any
            // login.
            await CheckToken();

            try
            {
                MarkingCodesFromOrderResponse getMarkingCodesFromOrderResponse = new MarkingCodesFromOrderResponse();
                
                var apiAccessor = new ApiAccessor(new Uri(m_serverSuz));
                // The product group's ApiName goes into the path, e.g. "milk" gives
                // /api/v2/milk/codes; quantity and gtin go into the query string.
                var request = apiAccessor.MakeRequest()
                                    .SetMethod(ApiRequestMethod.GET)
                                    .SetPath(string.Format(@"/api/v2/{0}/codes", Settings.ProductGroup.ApiName))
                                    .SetParameter("orderId", orderId)
                                    .SetParameter("omsId", Settings.OMSId)
                                    .SetParameter("quantity", quantity.ToString())
                                    .SetParameter("gtin", gtin)
                                    .SetHeader("clientToken", Settings.Token);
                
                var response = await apiAccessor.DoRequestAsync(request);

                JToken resultObj = response.ResponceObject;
                getMarkingCodesFromOrderResponse.OmsId = resultObj.Value<string>("omsId");
                getMarkingCodesFromOrderResponse.BlockId = resultObj.Value<string>("blockId");
                // The codes array is converted to strings. If the reply has no "codes" member,
                // ToObject on null throws and is rethrown as HonestSignException.
                JArray jarr = resultObj.Value<JArray>("codes");
                getMarkingCodesFromOrderResponse.Codes = jarr.ToObject<List<string>>();

                return getMarkingCodesFromOrderResponse;
            }
            catch (WebException webEx)
            {
                throw new HonestSignException(GetWebExceptionData(webEx), webEx);
            }
            catch (Exception ex)
            {
                throw new HonestSignException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Получение токена
        /// </summary>
        public async Task<string> GetTokenAsync(UUIDAndDataResponse uUIDAndDataResponse)
        {
            // The connection identifier becomes the last path segment of the auth URL, so it must
            // be present.
            if(string.IsNullOrWhiteSpace(Settings.ConnIdentifier))
            {
                throw new HonestSignException("Укажите идентификатор соединения в настройках");
            }

            try
            {
                // The object sent is the uuid and signed data from GetUUIDAndDataAsync, serialized
                // as-is.
                JObject collection = JObject.FromObject(uUIDAndDataResponse);

                var apiAccessor = new ApiAccessor(new Uri(m_server));
                var request = apiAccessor.MakeRequest()
                                    .SetMethod(ApiRequestMethod.POST)
                                    .SetPath("/api/v3/auth/cert/" + Settings.ConnIdentifier)
                                    .SetContent(collection);

                var response = await apiAccessor.DoRequestAsync(request);

                // A reply with no usable token is treated as an error reply and formatted from its
                // code, error_message and description. The HonestSignException thrown here is
                // caught by the general catch and rewrapped with the same message.
                JToken tokenResponse = response.ResponceObject;
                var token = tokenResponse.Value<string>("token");
                if (string.IsNullOrWhiteSpace(token))
                {
                    throw new HonestSignException(GetHonestSignExceptionMessage(tokenResponse));
                }

                return token;
            }
            catch (WebException webEx)
            {
                throw new HonestSignException(GetWebExceptionData(webEx), webEx);
            }
            catch (Exception ex)
            {
                throw new HonestSignException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Получение данных которые необходимо подписать ЭП
        /// </summary>
        /// <returns></returns>
        public async Task<UUIDAndDataResponse> GetUUIDAndDataAsync()
        {
            try
            {
                // Requests the login challenge from the main server; m_server must already be set
                // by SelectServers.
                var apiAccessor = new ApiAccessor(new Uri(m_server));
                var request = apiAccessor.MakeRequest()
                                    .SetMethod(ApiRequestMethod.GET)
                                    .SetPath("/api/v3/auth/cert/key");

                var response = await apiAccessor.DoRequestAsync(request);

                // The challenge data is signed with an attached signature (false), so the signed
                // text is embedded in the Base64 CMS message returned as "data", paired with the
                // challenge uuid.
                JToken data = response.ResponceObject;
                return new UUIDAndDataResponse
                {
                    uuid = data.Value<string>("uuid"),

                    //Получаем строку которую подписываем и возвращаем. 
                    data = WriteDataByEDS(data.Value<string>("data"), false)
                };
            }
            catch (WebException webEx)
            {
                throw new HonestSignException(GetWebExceptionData(webEx), webEx);
            }
            catch (Exception ex)
            {
                throw new HonestSignException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Поиск в хранилище сертификата по его серийному номеру
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public X509Certificate2 FindCertificate(string serialNumber)
        {
            // Looks only in the current user's personal store. With validOnly false, expired or
            // untrusted certificates are also returned.
            var x509Store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            x509Store.Open(OpenFlags.ReadOnly);
            // Matching is by serial number string as held in Settings.Certificate.
            var certificates = x509Store.Certificates.Find(X509FindType.FindBySerialNumber, serialNumber, false);
            x509Store.Close();
            // When several certificates share the serial, the first one found is used; null means
            // no match.
            if (certificates != null && certificates.Count > 0)
                return certificates[0];

            return null;
        }

        /// <summary>
        /// Encodes the text as UTF-8, signs it with the certificate named in Settings, and returns
        /// the CMS message as Base64. A missing certificate throws a plain Exception, which callers
        /// wrap in HonestSignException.
        /// </summary>
        private string WriteDataByEDS(string data, bool detached)
        {
            byte[] messagebytes = Encoding.UTF8.GetBytes(data);
            X509Certificate2 cert = FindCertificate(Settings.Certificate);
            if(cert == null)
            {
                throw new Exception("Сертификат не найден!");
            }
            // detached decides whether the data is embedded in the signature: auth challenges use
            // attached, documents and reports use detached.
            byte[] encodedMessage = SignMsg(messagebytes, cert, detached);
            return Convert.ToBase64String(encodedMessage);
        }

        /// <summary>
        /// Builds a CMS/PKCS#7 SignedData over the bytes with one signer for the given certificate.
        /// Signing needs the certificate's private key to be reachable.
        /// </summary>
        private byte[] SignMsg(byte[] msgBytes, X509Certificate2 certificate, bool detached)
        {
            // With detached = true the encoded result holds only the signature, and the receiver
            // must have the exact same bytes to verify it.
            var signedCms = new SignedCms(new ContentInfo(msgBytes), detached);
            var cmsSigner = new CmsSigner(certificate);
            signedCms.ComputeSignature(cmsSigner);
            return signedCms.Encode();
        }

        /// <summary>
        /// Lists every certificate in the current user's personal store for a picker, with no
        /// filtering by validity or key presence.
        /// </summary>
        public List<CertificateComboBoxItem> GetCertificates()
        {
            var certificates = new List<CertificateComboBoxItem>();
            var x509Store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            x509Store.Open(OpenFlags.ReadOnly);
            var x509Certificate2Enumerator = x509Store.Certificates.GetEnumerator();
            while (x509Certificate2Enumerator.MoveNext())
            {
                var currentX509Certificate2 = x509Certificate2Enumerator.Current;
                certificates.Add(new CertificateComboBoxItem(currentX509Certificate2));
            }
            x509Store.Close();
            // Sorted by expiry, latest first, so the longest-lived certificate comes first.
            return certificates.OrderByDescending(x => x.X509Certificate2.NotAfter).ToList();
        }

        /// <summary>
        /// Writes the current Settings over its stored record. LiteDB's Update does not insert, so
        /// nothing is stored if no record exists yet (see LoadSettings with
        /// settingsAreManagedExternally).
        /// </summary>
        public void SaveSettings()
        {
            using (var db = new LiteDB.LiteDatabase(m_honestSignDatabasePath))
            {
                var settings = db.GetCollection<Settings>();
                settings.Update(Settings);
            }
        }

        /// <summary>
        /// Uses the first stored settings record if any exists. Otherwise it creates defaults and
        /// stores them, unless settings are managed externally, in which case the new object stays
        /// in memory only.
        /// </summary>
        private void LoadSettings(bool settingsAreManagedExternally)
        {
            using (var db = new LiteDB.LiteDatabase(m_honestSignDatabasePath))
            {
                var settingsCollection = db.GetCollection<Settings>();
                var setting = settingsCollection.FindAll();
                // Any extra records beyond the first are ignored.
                if (setting.Count() > 0)
                {
                    Settings = setting.First();
                    return;
                }

                Settings = new Settings();
                // When this is skipped, later SaveSettings calls have no record to update.
                if (!settingsAreManagedExternally)
                {
                    settingsCollection.Insert(Settings);
                }
            }
        }

        /// <summary>
        /// Получение ключа и данных для входа в True API
        /// </summary>
        /// <returns></returns>
        private async Task<string> GetTokenTrueAPIAsync()
        {
            try
            {
                // Picks servers itself because this path does not go through CheckToken.
                SelectServers();

                var apiAccessor = new ApiAccessor(new Uri(m_server));
                var request = apiAccessor.MakeRequest()
                                    .SetMethod(ApiRequestMethod.GET)
                                    .SetPath("/api/v3/true-api/auth/key");

                var responseData = await apiAccessor.DoRequestAsync(request);

                JToken data = responseData.ResponceObject;
                // Same challenge-and-sign pattern as the other login, against the document API's
                // endpoints: attached signature of the challenge data plus its uuid.
                JObject collection = JObject.FromObject(new UUIDAndDataResponse
                {
                    uuid = data.Value<string>("uuid"),
                    data = WriteDataByEDS(data.Value<string>("data"), false),
                });

                // The signed challenge is exchanged for a bearer token. The token is returned
                // without being stored, so each document send logs in again.
                var apiAccessorToken = new ApiAccessor(new Uri(m_server));
                var requestToken = apiAccessorToken.MakeRequest()
                                    .SetMethod(ApiRequestMethod.POST)
                                    .SetPath("/api/v3/true-api/auth/simpleSignIn")
                                    .SetContent(collection);

                var responseTokens = await apiAccessorToken.DoRequestAsync(requestToken);

                JToken tokenResponses = responseTokens.ResponceObject;
                // A reply without "token" yields null here; callers would then send "Bearer " with
                // an empty token.
                var tokens = tokenResponses.Value<string>("token");

                return tokens;
            }
            catch (WebException webEx)
            {
                throw new HonestSignException(GetWebExceptionData(webEx), webEx);
            }
            catch (Exception ex)
            {
                throw new HonestSignException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Отправка документа ввода в оборот
        /// </summary>
        /// <returns></returns>
        public async Task<string> SendIntroduceGoodsDocumentAsync(PuttingIntoCirculation puttingIntoCirculation)
        {
            // The group check precedes the login so that no round trip happens without a group.
            if (Settings.ProductGroup == null)
            {
                throw new HonestSignException("Не выбрана товарная группа");
            }
            // Fetched outside the try block, so failures here surface as the HonestSignException
            // thrown inside GetTokenTrueAPIAsync, without a second wrap.
            var token = await GetTokenTrueAPIAsync();

            try
            {
                var jsonSerializersetting = new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore
                };
                // Null properties are left out. The same string is both Base64-encoded as the
                // document and signed, so the two match byte for byte.
                var jString = JsonConvert.SerializeObject(puttingIntoCirculation, jsonSerializersetting);
                var encodedString = Convert.ToBase64String(Encoding.UTF8.GetBytes(jString));
                // Detached signature over the unencoded JSON text.
                var sendContent = WriteDataByEDS(jString, true);

                // The envelope carries the Base64 document, its signature and the document type;
                // DocumentFormat is fixed to MANUAL.
                var document = new Document
                {
                    DocumentFormat = "MANUAL",
                    ProductDocument = encodedString,
                    Signature = sendContent,
                    Type = "LP_INTRODUCE_GOODS",
                };

                JObject collection = JObject.FromObject(document);

                var apiAccessor = new ApiAccessor(new Uri(m_server));
                // The product group goes in the "pg" query parameter; authorization is the bearer
                // token from GetTokenTrueAPIAsync, not the cached clientToken.
                var request = apiAccessor.MakeRequest()
                                    .SetMethod(ApiRequestMethod.POST)
                                    .SetPath("/api/v3/true-api/lk/documents/create")
                                    .SetParameter("pg", Settings.ProductGroup.ApiName)
                                    .SetHeader("Authorization", $"Bearer {token}")
                                    .SetContent(collection);

                var response = await apiAccessor.DoRequestAsync(request);

                JToken resultObj = response.ResponceObject;

                return resultObj.Value<string>("id");
            }
            catch (WebException webEx)
            {
                throw new HonestSignException(GetWebExceptionData(webEx), webEx);
            }
            catch (Exception ex)
            {
                throw new HonestSignException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Получение статуса отчета
        /// </summary>
        /// <returns></returns>
        public async Task<ReportStatus> GetStatusOfReportAsync(string reportId)
        {
            // Report status is read from the code-issuing server, so the OMS id is required.
            if (string.IsNullOrWhiteSpace(Settings.OMSId))
            {
                throw new HonestSignException("Укажите OmsID в настройках");
            }

            await CheckToken();
            try
            {
                var apiAccessor = new ApiAccessor(new Uri(m_serverSuz));
                var request = apiAccessor.MakeRequest()
                                    .SetMethod(ApiRequestMethod.GET)
                                    .SetPath("/api/v3/report/info")
                                    .SetParameter("reportId", reportId)
                                    .SetParameter("omsId", Settings.OMSId)
                                    .SetHeader("clientToken", Settings.Token);


                var response = await apiAccessor.DoRequestAsync(request);

                JToken resultObj = response.ResponceObject;
                var status = resultObj.Value<string>("reportStatus");

                // The server status is upper-cased before matching, e.g. "success" maps to the
                // SUCCESS entry. A status not in ReportsStatuses returns null.
                return ReportsStatuses.FirstOrDefault(x => x.ApiName == status.ToUpper());
            }
            catch (WebException webEx)
            {
                throw new HonestSignException(GetWebExceptionData(webEx), webEx);
            }
            catch (Exception ex)
            {
                throw new HonestSignException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// Отправка отчета о выбытии
        /// </summary>
        /// <returns></returns>
        public async Task<string> SendDropoutReportAsync(ProductGroupItem productGroupItem, string[] sntins, DropoutReason dropoutReason)
        {
            // productGroupItem and dropoutReason are read without null checks; their ApiName
            // values go into the body.
            if (string.IsNullOrWhiteSpace(Settings.OMSId))
            {
                throw new HonestSignException("Укажите OmsID в настройках");
            }

            await CheckToken();

            try
            {
                // An anonymous object whose property names become the JSON keys as written:
                // productGroup, reason and sntins.
                var dataToSend = new
                {
                    productGroup = productGroupItem.ApiName,
                    reason = dropoutReason.ApiName,
                    sntins = sntins,
                };

                // As with orders, the compact text of this JObject is what gets signed and the
                // JObject itself is the body.
                var jsonContent = JObject.FromObject(dataToSend);

                var webJsonContent = jsonContent.ToString(Newtonsoft.Json.Formatting.None);
                var signatureContent = WriteDataByEDS(webJsonContent, true);

                var apiAccessor = new ApiAccessor(new Uri(m_serverSuz));
                var request = apiAccessor.MakeRequest()
                                    .SetMethod(ApiRequestMethod.POST)
                                    .SetPath("/api/v3/dropout")
                                    .SetParameter("omsId", Settings.OMSId)
                                    .SetHeader("clientToken", Settings.Token)
                                    .SetHeader("X-Signature", signatureContent)
                                    .SetContent(jsonContent);

                var response = await apiAccessor.DoRequestAsync(request);

                JToken resultObj = response.ResponceObject;

                return resultObj.Value<string>("reportId");
            }
            catch (WebException webEx)
            {
                throw new HonestSignException(GetWebExceptionData(webEx), webEx);
            }
            catch (Exception ex)
            {
                throw new HonestSignException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// Overwrites the stored order that has the same id; an order not yet stored is not added.
        /// </summary>
        public void UpdateMarkingCodesOrder(MarkingCodesOrder markingCodesOrder)
        {
            using (var db = new LiteDB.LiteDatabase(m_honestSignDatabasePath))
            {
                var collection = db.GetCollection<MarkingCodesOrder>();
                collection.Update(markingCodesOrder);
            }
        }

        /// <summary>
        /// Returns the raw order list reply without mapping it into model objects.
        /// </summary>
        public async Task<JToken> GetAllOrderForMCAsync()
        {
            if (string.IsNullOrWhiteSpace(Settings.OMSId))
            {
                throw new HonestSignException("Укажите OmsID в настройках");
            }

            await CheckToken();

            try
            {
                var apiAccessor = new ApiAccessor(new Uri(m_serverSuz));
                var request = apiAccessor.MakeRequest()
                                    .SetMethod(ApiRequestMethod.GET)
                                    .SetPath("/api/v3/order/list")
                                    .SetParameter("omsId", Settings.OMSId)
                                    .SetHeader("clientToken", Settings.Token);

                var response = await apiAccessor.DoRequestAsync(request);

                return response.ResponceObject;
            }
            catch (WebException webEx)
            {
                throw new HonestSignException(GetWebExceptionData(webEx), webEx);
            }
            catch (Exception ex)
            {
                throw new HonestSignException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// The caller builds the JSON. It is signed and sent unchanged, so any change to jobj after
        /// this call does not affect the request.
        /// </summary>
        public async Task<string> SendUtilisationReportAsync(JObject jobj)
        {
            if (string.IsNullOrWhiteSpace(Settings.OMSId))
            {
                throw new HonestSignException("Укажите OmsID в настройках");
            }

            await CheckToken();

            try
            {
                // Compact text of the caller's object; its detached signature goes in X-Signature.
                var webJsonContent = jobj.ToString(Newtonsoft.Json.Formatting.None);
                var signatureContent = WriteDataByEDS(webJsonContent, true);

                var apiAccessor = new ApiAccessor(new Uri(m_serverSuz));
                var request = apiAccessor.MakeRequest()
                                    .SetMethod(ApiRequestMethod.POST)
                                    .SetPath("/api/v3/utilisation")
                                    .SetParameter("omsId", Settings.OMSId)
                                    .SetHeader("clientToken", Settings.Token)
                                    .SetHeader("X-Signature", signatureContent)
                                    .SetContent(jobj);

                var response = await apiAccessor.DoRequestAsync(request);

                JToken resultObj = response.ResponceObject;

                return resultObj.Value<string>("reportId");
            }
            catch (WebException webEx)
            {
                throw new HonestSignException(GetWebExceptionData(webEx), webEx);
            }
            catch (Exception ex)
            {
                throw new HonestSignException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// Отправка документа оприходования
        /// </summary>
        /// <returns></returns>
        public async Task<string> SendReceiptDocumentAsync(Receipt receipt)
        {
            if (Settings.ProductGroup == null)
            {
                throw new HonestSignException("Не выбрана товарная группа");
            }
            // Like the intro-goods send, this logs into the document API on every call.
            var token = await GetTokenTrueAPIAsync();

            try
            {
                // Unlike SendIntroduceGoodsDocumentAsync, null properties are kept here, since
                // JObject.FromObject uses default serializer settings.
                var jObj = JObject.FromObject(receipt);
                var webJsonContent = jObj.ToString(Newtonsoft.Json.Formatting.None);
                var encodedString = Convert.ToBase64String(Encoding.UTF8.GetBytes(webJsonContent));
                var signatureContent = WriteDataByEDS(webJsonContent, true);

                var document = new Document
                {
                    DocumentFormat = "MANUAL",
                    ProductDocument = encodedString,
                    Signature = signatureContent,
                    Type = "LK_RECEIPT",
                };

                var jDocument = JObject.FromObject(document);

                var apiAccessor = new ApiAccessor(new Uri(m_server));
                var request = apiAccessor.MakeRequest()
                                    .SetMethod(ApiRequestMethod.POST)
                                    .SetPath("/api/v3/true-api/lk/documents/create")
                                    .SetParameter("pg", Settings.ProductGroup.ApiName)
                                    .SetHeader("Authorization", $"Bearer {token}")
                                    .SetContent(jDocument);

                var response = await apiAccessor.DoRequestAsync(request);

                JToken resultObj = response.ResponceObject;

                return resultObj.Value<string>("id");
            }
            catch (WebException webEx)
            {
                throw new HonestSignException(GetWebExceptionData(webEx), webEx);
            }
            catch (Exception ex)
            {
                throw new HonestSignException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Aggregation reports go to the code-issuing server with clientToken and a detached
        /// signature, like the other reports.
        /// </summary>
        internal async Task<string> SendAggregationReportAsync(AggregationReport aggregationReport)
        {
            if (string.IsNullOrWhiteSpace(Settings.OMSId))
            {
                throw new HonestSignException("Укажите OmsID в настройках");
            }

            await CheckToken();

            try
            {
                var jsonSerializersetting = new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore
                };
                // Null members are dropped. The signature is computed over this exact string.
                var jString = JsonConvert.SerializeObject(aggregationReport, jsonSerializersetting);
                // The string is parsed back into a JObject only for the request body, so body and
                // signature come from the same text.
                var jObj = JObject.Parse(jString);
                var signatureContent = WriteDataByEDS(jString, true);

                var apiAccessor = new ApiAccessor(new Uri(m_serverSuz));
                var request = apiAccessor.MakeRequest()
                                    .SetMethod(ApiRequestMethod.POST)
                                    .SetPath("/api/v3/aggregation")
                                    .SetParameter("omsId", Settings.OMSId)
                                    .SetHeader("clientToken", Settings.Token)
                                    .SetHeader("X-Signature", signatureContent)
                                    .SetContent(jObj);

                var response = await apiAccessor.DoRequestAsync(request);

                JToken resultObj = response.ResponceObject;

                return resultObj.Value<string>("reportId");
            }
            catch (WebException webEx)
            {
                throw new HonestSignException(GetWebExceptionData(webEx), webEx);
            }
            catch (Exception ex)
            {
                throw new HonestSignException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Stores the report in its own named collection, keyed by ReportId. Insert with an id that
        /// is already stored fails instead of replacing it; use UpdateAggregationReport for
        /// existing reports.
        /// </summary>
        internal void SaveAggregationReport(AggregationReport aggregationReport)
        {
            using (var db = new LiteDB.LiteDatabase(m_honestSignDatabasePath))
            {
                var collection = db.GetCollection<AggregationReport>("aggregationReports");
                // The server-assigned report id is the document key, so a report can be stored
                // only once it has a ReportId.
                var id = new LiteDB.BsonValue(aggregationReport.ReportId);
                collection.Insert(id, aggregationReport);
            }
        }

        /// <summary>
        /// Copies every stored aggregation report into a list before the database closes, so the
        /// result stays usable after the using block.
        /// </summary>
        internal IEnumerable<AggregationReport> LoadAggregationReports()
        {
            var result = new List<AggregationReport>();
            using (var db = new LiteDB.LiteDatabase(m_honestSignDatabasePath))
            {
                var collection = db.GetCollection<AggregationReport>("aggregationReports");
                result.AddRange(collection.FindAll());
            }
            return result;
        }

        /// <summary>
        /// Replaces the stored report with the same ReportId. Nothing is added when no such report
        /// exists.
        /// </summary>
        internal void UpdateAggregationReport(AggregationReport aggregationReport)
        {
            using (var db = new LiteDB.LiteDatabase(m_honestSignDatabasePath))
            {
                var collection = db.GetCollection<AggregationReport>("aggregationReports");
                var id = new LiteDB.BsonValue(aggregationReport.ReportId);
                collection.Update(id, aggregationReport);
            }
        }
    }
}
