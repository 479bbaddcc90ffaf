// Stand-in for the maker's update web service (UpdateService2012.asmx), which can't be had here.
// SOAP on HttpListener at 127.0.0.1:<port> (the first argument, 8090 by default):
// - GET /UpdateService2012.asmx answers 200, so the updater sees the service up;
// - GetLicenseInfo answers a DataSet with one empty table: a licence-server stand-in always refuses;
// - GetServicePack answers the packs of packs.xml of the product, main version and version type
//   asked whose Version is above the one asked, Version ascending, Path made into a URL here;
// - GET /files/<name> serves files/<name>; a .telbenia pack is packed with TELBENIA's own Compress
//   from the folder files/<name without extension>/ when asked for.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using TELBENIA;

namespace UpdateServer
{
    class Program
    {
        const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        const string Tempuri = "http://tempuri.org/";
        static readonly string Root = AppDomain.CurrentDomain.BaseDirectory;

        static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "8090";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Console.WriteLine("UpdateServer listening on http://127.0.0.1:" + port + "/UpdateService2012.asmx");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(delegate
                {
                    try
                    {
                        Handle(ctx);
                        ctx.Response.Close();
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine(e.Message);
                        ctx.Response.Abort();
                    }
                });
            }
        }

        static void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            byte[] body;
            if (ctx.Request.HttpMethod == "POST")
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(ctx.Request.InputStream);
                XmlElement call = (XmlElement)doc.GetElementsByTagName("Body", SoapNs)[0].SelectSingleNode("*");
                DataSet ds;
                if (call.LocalName == "GetLicenseInfo")
                {
                    ds = new DataSet();
                    ds.Tables.Add("License");
                }
                else if (call.LocalName == "GetServicePack")
                {
                    ds = ServicePacks(call, "http://" + ctx.Request.Url.Authority + "/files/");
                }
                else
                {
                    // An unknown SOAP method gets a bare 404 here, whereas an ASP.NET web service
                    // answers with a SOAP fault.
                    ctx.Response.StatusCode = 404;
                    return;
                }
                body = SoapResponse(call.LocalName, ds);
                ctx.Response.ContentType = "text/xml; charset=utf-8";
            }
            else if (path.StartsWith("/files/"))
            {
                string name = Path.GetFileName(Uri.UnescapeDataString(path.Substring(7)));
                string file = Path.Combine(Root, "files", name);
                if (Path.GetExtension(name) == ".telbenia")
                {
                    file = Path.GetTempFileName();
                    TELBENIACompress.Compress(Path.Combine(Root, "files", Path.GetFileNameWithoutExtension(name)) + "/", file);
                    body = File.ReadAllBytes(file);
                    File.Delete(file);
                }
                else
                {
                    body = File.ReadAllBytes(file);
                }
                ctx.Response.ContentType = "application/octet-stream";
            }
            else if (path.EndsWith("/UpdateService2012.asmx"))
            {
                // A GET on the .asmx returns only this short text here, whereas an ASP.NET web
                // service answers with an HTML page describing its operations.
                body = Encoding.UTF8.GetBytes("UpdateService2012");
            }
            else
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            ctx.Response.StatusCode = 200;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }

        static DataSet ServicePacks(XmlElement call, string filesUrl)
        {
            DataSet all = new DataSet("NewDataSet");
            DataTable packs = all.Tables.Add("Table");
            packs.Columns.Add("SPackID", typeof(int));
            packs.Columns.Add("SoftName");
            packs.Columns.Add("MostlyVersion");
            packs.Columns.Add("VersionTypeID", typeof(int));
            packs.Columns.Add("Version", typeof(decimal));
            foreach (string column in new[] { "Grade", "DateAndTime", "Remark", "Path", "Session", "SN" })
                packs.Columns.Add(column);
            all.ReadXml(Path.Combine(Root, "packs.xml"), XmlReadMode.IgnoreSchema);

            string softName = call["softName", Tempuri].InnerText;
            string mostlyVersion = call["mostlyVersion", Tempuri].InnerText;
            int versionTypeID = int.Parse(call["versionTypeID", Tempuri].InnerText);
            decimal version = decimal.Parse(call["version", Tempuri].InnerText, CultureInfo.InvariantCulture);

            DataSet result = all.Clone();
            foreach (DataRow row in packs.Select(null, "Version"))
            {
                if ((string)row["SoftName"] == softName && (string)row["MostlyVersion"] == mostlyVersion
                    && (int)row["VersionTypeID"] == versionTypeID && (decimal)row["Version"] > version)
                {
                    DataRow added = result.Tables[0].Rows.Add(row.ItemArray);
                    if (row["Path"] is string)
                        added["Path"] = filesUrl + row["Path"];
                }
            }
            return result;
        }

        static byte[] SoapResponse(string method, DataSet ds)
        {
            MemoryStream body = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(body, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartElement("soap", "Envelope", SoapNs);
                w.WriteStartElement("soap", "Body", SoapNs);
                w.WriteStartElement(method + "Response", Tempuri);
                w.WriteStartElement(method + "Result", Tempuri);
                ((IXmlSerializable)ds).WriteXml(w);
                w.WriteEndDocument();
            }
            return body.ToArray();
        }
    }
}
