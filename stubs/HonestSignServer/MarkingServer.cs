// Stand-in for the marking-code service: an HTTP server on 127.0.0.1 answering the sign-in, order station and document endpoints that HonestSign calls, with its own state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HonestSignServer
{
    /// <summary>
    /// Issues challenges and tokens for a correctly signed challenge, takes orders and hands out their codes,
    /// accepts signed utilisation, dropout and aggregation reports (checked when their status is first asked for)
    /// and signed documents. Every answer comes from what was sent to it before.
    /// </summary>
    public sealed class MarkingServer : IDisposable
    {
        sealed class Order
        {
            public string OrderId;
            public string ProductGroup;
            public DateTime Created;
            public Dictionary<string, Queue<string>> Buffers = new Dictionary<string, Queue<string>>();
        }

        sealed class Report
        {
            public string Kind;
            public JObject Body;
            public string Status;
        }

        sealed class Request
        {
            public string Method;
            public string Path;
            public Dictionary<string, string> Query = new Dictionary<string, string>();
            public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public byte[] Body;

            public string Get(Dictionary<string, string> values, string key)
            {
                string value;
                return values.TryGetValue(key, out value) ? value : null;
            }
        }

        sealed class Response
        {
            public int Status;
            public string ContentType;
            public byte[] Body;
        }

        const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        readonly TcpListener m_listener;
        readonly object m_lock = new object();
        readonly Random m_random = new Random();
        readonly Dictionary<string, string> m_challenges = new Dictionary<string, string>();
        // token -> serial number of the certificate that signed in
        readonly Dictionary<string, string> m_clientTokens = new Dictionary<string, string>();
        readonly Dictionary<string, string> m_bearerTokens = new Dictionary<string, string>();
        readonly Dictionary<string, Order> m_orders = new Dictionary<string, Order>();
        readonly HashSet<string> m_issuedCodes = new HashSet<string>();
        readonly Dictionary<string, Report> m_reports = new Dictionary<string, Report>();
        readonly Dictionary<string, JObject> m_documents = new Dictionary<string, JObject>();

        /// <summary>Port 0 takes a free port; omsId null makes a new one.</summary>
        public MarkingServer(int port = 0, string omsId = null)
        {
            OmsId = omsId ?? Guid.NewGuid().ToString();
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Task.Run(AcceptLoop);
        }

        public string OmsId { get; }

        public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

        /// <summary>
        /// The stub answers plain HTTP on the loopback address only, whereas the real service is
        /// reached over HTTPS.
        /// </summary>
        public string Address => "http://127.0.0.1:" + Port;

        /// <summary>Tokens issued so far (order station and documents).</summary>
        public int TokensIssued
        {
            get { lock (m_lock) return m_clientTokens.Count + m_bearerTokens.Count; }
        }

        /// <summary>A document accepted by documents/create (its decoded content), or null.</summary>
        public JObject FindDocument(string id)
        {
            JObject document;
            lock (m_lock) return m_documents.TryGetValue(id, out document) ? document : null;
        }

        /// <summary>The body of an accepted report, or null.</summary>
        public JObject FindReport(string reportId)
        {
            Report report;
            lock (m_lock) return m_reports.TryGetValue(reportId, out report) ? report.Body : null;
        }

        public void Dispose()
        {
            m_listener.Stop();
        }

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await m_listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var request = ReadRequest(stream);
                    if (request == null)
                        return;
                    Response response;
                    lock (m_lock)
                    {
                        try
                        {
                            response = Handle(request);
                        }
                        catch (JsonException)
                        {
                            response = OmsError(400, "Тело запроса не является JSON");
                        }
                    }
                    // Each connection serves one request and is then closed, where the real
                    // service keeps connections open for further requests.
                    var head = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: {2}\r\nContent-Length: {3}\r\nConnection: close\r\n\r\n",
                        response.Status, response.Status == 200 ? "OK" : "Error", response.ContentType, response.Body.Length));
                    stream.Write(head, 0, head.Length);
                    stream.Write(response.Body, 0, response.Body.Length);
                }
                catch (IOException)
                {
                }
            }
        }

        static Request ReadRequest(NetworkStream stream)
        {
            var head = new List<byte>();
            while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
            {
                int b = stream.ReadByte();
                if (b < 0)
                    return null;
                head.Add((byte)b);
            }
            var lines = Encoding.UTF8.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            var first = lines[0].Split(' ');
            var request = new Request { Method = first[0] };
            var target = first[1];
            int q = target.IndexOf('?');
            request.Path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
            if (q >= 0)
            {
                foreach (var pair in target.Substring(q + 1).Split('&').Where(x => x.Length > 0))
                {
                    int eq = pair.IndexOf('=');
                    request.Query[Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
            }
            foreach (var line in lines.Skip(1))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                    request.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            if (string.Equals(request.Get(request.Headers, "Expect"), "100-continue", StringComparison.OrdinalIgnoreCase))
            {
                var go = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                stream.Write(go, 0, go.Length);
            }
            int length;
            // Only a Content-Length body is read; a chunked body is taken as empty, where a real
            // HTTP server would decode it.
            int.TryParse(request.Get(request.Headers, "Content-Length"), out length);
            request.Body = new byte[length];
            for (int read = 0; read < length;)
            {
                int n = stream.Read(request.Body, read, length - read);
                if (n <= 0)
                    return null;
                read += n;
            }
            return request;
        }

        Response Handle(Request r)
        {
            var route = r.Method + " " + r.Path;
            switch (route)
            {
                case "GET /api/v3/auth/cert/key":
                case "GET /api/v3/true-api/auth/key":
                    return Challenge();
                case "POST /api/v3/true-api/auth/simpleSignIn":
                    return SignIn(r, m_bearerTokens);
                case "POST /api/v3/order":
                    return CreateOrder(r);
                case "GET /api/v3/order/list":
                    return ListOrders(r);
                case "POST /api/v3/utilisation":
                    return AcceptReport(r, "UTILISATION");
                case "POST /api/v3/dropout":
                    return AcceptReport(r, "DROPOUT");
                case "POST /api/v3/aggregation":
                    return AcceptReport(r, "AGGREGATION");
                case "GET /api/v3/report/info":
                    return ReportInfo(r);
                case "POST /api/v3/true-api/lk/documents/create":
                    return CreateDocument(r);
            }
            if (r.Method == "POST" && r.Path.StartsWith("/api/v3/auth/cert/") && r.Path.Length > "/api/v3/auth/cert/".Length)
                return SignIn(r, m_clientTokens);
            var codes = Regex.Match(r.Path, "^/api/v2/([^/]+)/codes$");
            if (r.Method == "GET" && codes.Success)
                return GetCodes(r, codes.Groups[1].Value);
            return ApiError(404, "Нет такого метода: " + route);
        }

        // ---- sign-in ----

        Response Challenge()
        {
            var uuid = Guid.NewGuid().ToString();
            var data = RandomText(30);
            m_challenges[uuid] = data;
            return Json(200, new JObject { ["uuid"] = uuid, ["data"] = data });
        }

        Response SignIn(Request r, Dictionary<string, string> tokens)
        {
            var body = JObject.Parse(Encoding.UTF8.GetString(r.Body));
            var uuid = (string)body["uuid"] ?? "";
            string challenge;
            if (!m_challenges.TryGetValue(uuid, out challenge))
                return ApiError(401, "Неизвестный или уже использованный uuid");
            m_challenges.Remove(uuid);

            var cms = new SignedCms();
            try
            {
                cms.Decode(Convert.FromBase64String((string)body["data"] ?? ""));
                cms.CheckSignature(true);
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException)
            {
                return ApiError(401, "Подпись не прошла проверку", e.Message);
            }
            if (Encoding.UTF8.GetString(cms.ContentInfo.Content) != challenge)
                return ApiError(401, "Подписаны не те данные, что были выданы");

            // Tokens here never expire and last until the server is disposed, while the real
            // service's tokens expire after a fixed time.
            var token = Guid.NewGuid().ToString();
            tokens[token] = cms.SignerInfos[0].Certificate.SerialNumber;
            return Json(200, new JObject { ["token"] = token });
        }

        /// <summary>A detached signature over content, made with the certificate of the signed-in owner.</summary>
        static bool SignedBy(byte[] content, string signature, string serialNumber)
        {
            try
            {
                var cms = new SignedCms(new ContentInfo(content), true);
                cms.Decode(Convert.FromBase64String(signature ?? ""));
                cms.CheckSignature(true);
                return cms.SignerInfos[0].Certificate.SerialNumber == serialNumber;
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException)
            {
                return false;
            }
        }

        /// <summary>Checks omsId, clientToken and (for signed calls) X-Signature of an order station call; null when all is well.</summary>
        Response CheckOms(Request r, bool signed)
        {
            var omsId = r.Get(r.Query, "omsId");
            if (omsId != OmsId)
                return OmsError(400, "Станция управления заказами не найдена: " + omsId);
            string owner;
            if (!m_clientTokens.TryGetValue(r.Get(r.Headers, "clientToken") ?? "", out owner))
                return OmsError(401, "Неверный или просроченный clientToken");
            if (signed && !SignedBy(r.Body, r.Get(r.Headers, "X-Signature"), owner))
                return OmsError(400, "Подпись X-Signature не соответствует телу запроса");
            return null;
        }

        // ---- orders ----

        Response CreateOrder(Request r)
        {
            var error = CheckOms(r, true);
            if (error != null)
                return error;
            var body = JObject.Parse(Encoding.UTF8.GetString(r.Body));
            var order = new Order { OrderId = Guid.NewGuid().ToString(), ProductGroup = (string)body["productGroup"], Created = DateTime.Now };
            if (string.IsNullOrEmpty(order.ProductGroup))
                return FieldError("productGroup", "Не указана товарная группа");
            var products = body["products"] as JArray;
            if (products == null || products.Count == 0)
                return FieldError("products", "В заказе нет позиций");
            foreach (var product in products)
            {
                var gtin = (string)product["gtin"] ?? "";
                var quantity = (int?)product["quantity"] ?? 0;
                if (!Regex.IsMatch(gtin, @"^\d{14}$"))
                    return FieldError("products.gtin", "GTIN должен состоять из 14 цифр: " + gtin);
                if (quantity <= 0)
                    return FieldError("products.quantity", "Количество кодов должно быть больше нуля");
                var buffer = new Queue<string>();
                // All codes are made at once, so an order is READY as soon as it is created and
                // expectedCompleteTimestamp is always 0; the real station fills its buffers
                // asynchronously.
                while (buffer.Count < quantity)
                    buffer.Enqueue("01" + gtin + "21" + RandomText(13) + "\u001D93" + RandomText(4));
                order.Buffers[gtin] = buffer;
            }
            m_orders[order.OrderId] = order;
            return Json(200, new JObject { ["omsId"] = OmsId, ["orderId"] = order.OrderId, ["expectedCompleteTimestamp"] = 0 });
        }

        Response GetCodes(Request r, string productGroup)
        {
            var error = CheckOms(r, false);
            if (error != null)
                return error;
            Order order;
            if (!m_orders.TryGetValue(r.Get(r.Query, "orderId") ?? "", out order))
                return OmsError(404, "Заказ не найден: " + r.Get(r.Query, "orderId"));
            if (order.ProductGroup != productGroup)
                return OmsError(400, "Заказ сделан для товарной группы " + order.ProductGroup);
            Queue<string> buffer;
            if (!order.Buffers.TryGetValue(r.Get(r.Query, "gtin") ?? "", out buffer))
                return OmsError(400, "В заказе нет GTIN " + r.Get(r.Query, "gtin"));
            int quantity;
            if (!int.TryParse(r.Get(r.Query, "quantity"), out quantity) || quantity <= 0)
                return FieldError("quantity", "Количество кодов должно быть больше нуля");
            if (quantity > buffer.Count)
                return OmsError(400, string.Format("В буфере осталось {0} кодов, запрошено {1}", buffer.Count, quantity));
            var codes = new JArray();
            while (codes.Count < quantity)
            {
                var code = buffer.Dequeue();
                m_issuedCodes.Add(code);
                codes.Add(code);
            }
            return Json(200, new JObject { ["omsId"] = OmsId, ["codes"] = codes, ["blockId"] = Guid.NewGuid().ToString() });
        }

        Response ListOrders(Request r)
        {
            var error = CheckOms(r, false);
            if (error != null)
                return error;
            var infos = new JArray(m_orders.Values.OrderBy(x => x.Created).Select(order => new JObject
            {
                ["orderId"] = order.OrderId,
                ["productGroup"] = order.ProductGroup,
                ["orderStatus"] = order.Buffers.Values.Any(x => x.Count > 0) ? "READY" : "CLOSED",
                ["createdTimestamp"] = new DateTimeOffset(order.Created).ToUnixTimeMilliseconds(),
                ["buffers"] = new JArray(order.Buffers.Select(x => new JObject { ["gtin"] = x.Key, ["leftInBuffer"] = x.Value.Count })),
            }));
            return Json(200, new JObject { ["omsId"] = OmsId, ["orderInfos"] = infos });
        }

        // ---- reports ----

        Response AcceptReport(Request r, string kind)
        {
            var error = CheckOms(r, true);
            if (error != null)
                return error;
            var body = JObject.Parse(Encoding.UTF8.GetString(r.Body));
            if (kind == "AGGREGATION")
            {
                if (string.IsNullOrEmpty((string)body["participantId"]))
                    return FieldError("participantId", "Не указан ИНН участника оборота");
                if (!(body["aggregationUnits"] is JArray units) || units.Count == 0)
                    return FieldError("aggregationUnits", "В отчете нет единиц агрегации");
                if (units.Any(x => string.IsNullOrEmpty((string)x["unitSerialNumber"])))
                    return FieldError("aggregationUnits.unitSerialNumber", "Не указан код единицы агрегации");
            }
            else
            {
                if (!(body["sntins"] is JArray sntins) || sntins.Count == 0)
                    return FieldError("sntins", "В отчете нет кодов маркировки");
                if (kind == "DROPOUT" && string.IsNullOrEmpty((string)body["reason"]))
                    return FieldError("reason", "Не указана причина выбытия");
            }
            var reportId = Guid.NewGuid().ToString();
            m_reports[reportId] = new Report { Kind = kind, Body = body, Status = "PENDING" };
            return Json(200, new JObject { ["omsId"] = OmsId, ["reportId"] = reportId });
        }

        Response ReportInfo(Request r)
        {
            var error = CheckOms(r, false);
            if (error != null)
                return error;
            var reportId = r.Get(r.Query, "reportId") ?? "";
            Report report;
            if (!m_reports.TryGetValue(reportId, out report))
                return OmsError(404, "Отчет не найден: " + reportId);
            // A report is processed when its status is first asked for.
            if (report.Status == "PENDING")
            {
                // Only these two checks are made, and only on this first query; the real station
                // processes a report by itself after it arrives, whether or not its status is
                // asked for.
                bool valid = report.Kind == "AGGREGATION"
                    ? report.Body["aggregationUnits"].All(x => (int?)x["aggregatedItemsCount"] == (x["sntins"] as JArray)?.Count)
                    : report.Body["sntins"].All(x => m_issuedCodes.Contains((string)x));
                report.Status = valid ? "SUCCESS" : "REJECTED";
            }
            return Json(200, new JObject { ["omsId"] = OmsId, ["reportId"] = reportId, ["reportStatus"] = report.Status });
        }

        // ---- documents ----

        Response CreateDocument(Request r)
        {
            var authorization = r.Get(r.Headers, "Authorization") ?? "";
            string owner;
            if (!authorization.StartsWith("Bearer ") || !m_bearerTokens.TryGetValue(authorization.Substring("Bearer ".Length), out owner))
                return ApiError(401, "Требуется авторизация");
            if (string.IsNullOrEmpty(r.Get(r.Query, "pg")))
                return ApiError(400, "Не указана товарная группа (pg)");
            var body = JObject.Parse(Encoding.UTF8.GetString(r.Body));
            if ((string)body["document_format"] != "MANUAL")
                return ApiError(400, "Неподдерживаемый формат документа: " + (string)body["document_format"]);
            byte[] content;
            try
            {
                content = Convert.FromBase64String((string)body["product_document"] ?? "");
            }
            catch (FormatException)
            {
                return ApiError(400, "product_document не в Base64");
            }
            if (!SignedBy(content, (string)body["signature"], owner))
                return ApiError(400, "Подпись документа не прошла проверку");

            var document = JObject.Parse(Encoding.UTF8.GetString(content));
            string[] required;
            string codeField;
            switch ((string)body["type"])
            {
                case "LP_INTRODUCE_GOODS":
                    required = new[] { "participant_inn", "production_date" };
                    codeField = "uit_code";
                    break;
                case "LK_RECEIPT":
                    required = new[] { "inn", "action", "action_date" };
                    codeField = "cis";
                    break;
                default:
                    return ApiError(400, "Неизвестный тип документа: " + (string)body["type"]);
            }
            var missing = required.FirstOrDefault(x => string.IsNullOrWhiteSpace((string)document[x]));
            if (missing != null)
                return ApiError(400, "Не заполнено обязательное поле " + missing);
            var products = document["products"] as JArray;
            if (products == null || products.Count == 0)
                return ApiError(400, "В документе нет товаров");
            var unknown = products.Select(x => (string)x[codeField] ?? "").FirstOrDefault(x => !m_issuedCodes.Contains(x));
            if (unknown != null)
                return ApiError(400, "Код маркировки не найден: " + unknown);

            var id = Guid.NewGuid().ToString();
            m_documents[id] = document;
            return new Response { Status = 200, ContentType = "text/plain;charset=UTF-8", Body = Encoding.UTF8.GetBytes(id) };
        }

        // ---- answers ----

        string RandomText(int length)
        {
            var chars = new char[length];
            for (int i = 0; i < length; i++)
                chars[i] = Alphabet[m_random.Next(Alphabet.Length)];
            return new string(chars);
        }

        static Response Json(int status, JObject body)
        {
            return new Response { Status = status, ContentType = "application/json;charset=UTF-8", Body = Encoding.UTF8.GetBytes(body.ToString(Formatting.None)) };
        }

        /// <summary>Sign-in and documents errors: code, error_message, description.</summary>
        static Response ApiError(int status, string message, string description = null)
        {
            return Json(status, new JObject { ["code"] = status.ToString(), ["error_message"] = message, ["description"] = description });
        }

        /// <summary>Order station errors: globalErrors.</summary>
        static Response OmsError(int status, string message)
        {
            return Json(status, new JObject { ["success"] = false, ["globalErrors"] = new JArray(new JObject { ["error"] = message, ["errorCode"] = status }) });
        }

        static Response FieldError(string field, string message)
        {
            return Json(400, new JObject { ["success"] = false, ["fieldErrors"] = new JArray(new JObject { ["fieldName"] = field, ["fieldError"] = message }) });
        }
    }
}
