// Stand-in for the inspection bureau's receipt web service (Receipt.asmx), which cannot be had
// here: an HttpListener that answers the two SOAP 1.1 calls of module81.localhost.Receipt from a
// SQLite store made from receipts.sql. A query that fails answers HTTP 500.
// Usage: ReceiptService.exe <URL prefix, such as http://127.0.0.1:8081/> <store file>
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Mono.Data.Sqlite;

namespace ReceiptService
{
	class ReceiptService
	{
		const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
		const string Tempuri = "http://tempuri.org/";

		static void Main(string[] args)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(args[0]);
			listener.Start();
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					byte[] answer = Answer(context.Request.InputStream, args[1]);
					context.Response.ContentType = "text/xml; charset=utf-8";
					context.Response.OutputStream.Write(answer, 0, answer.Length);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e.Message);
					context.Response.StatusCode = 500;
				}
				context.Response.Close();
			}
		}

		// Reads the call and its parameters by local name, and answers with the DataSet as the
		// result element: its schema and diffgram.
		static byte[] Answer(Stream request, string store)
		{
			XmlDocument document = new XmlDocument();
			document.Load(request);
			XmlElement call = (XmlElement)document.GetElementsByTagName("*", Tempuri)[0];
			DataSet data = Query(call.LocalName, name => call[name, Tempuri].InnerText, store);

			MemoryStream body = new MemoryStream();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UTF8Encoding(false);
			using (XmlWriter writer = XmlWriter.Create(body, settings))
			{
				writer.WriteStartElement("soap", "Envelope", Soap);
				writer.WriteStartElement("soap", "Body", Soap);
				writer.WriteStartElement(call.LocalName + "Response", Tempuri);
				writer.WriteStartElement(call.LocalName + "Result", Tempuri);
				((IXmlSerializable)data).WriteXml(writer);
				writer.WriteEndDocument();
			}
			return body.ToArray();
		}

		// The rows of the registration number and area received from FTime up to LTime, and of
		// the number asked for, where one is given.
		static DataSet Query(string method, Func<string, string> parameter, string store)
		{
			string table, number, sql;
			if (method == "GetOrinetData")
			{
				table = "Orinet";
				number = parameter("CertNo");
				sql = "SELECT CERT_NO, CERT_KIND, CERT_STATE, REC_DATE, ACTION_DATE, ISSUER_DATE, NAME, TELEPHONE, PASS, MSG_TEXT, ORG_CODE FROM ORI_RECEIPT" +
					" WHERE REG_NO=? AND ORG_CODE=? AND REC_DATE>=? AND REC_DATE<? AND (?='' OR CERT_NO=?)";
			}
			else if (method == "GetDeclData")
			{
				table = "Decl";
				number = parameter("Decl_No");
				sql = "SELECT DECL_NO, RSP_GEN_TIME, RSP_SEND_TIME, MSG_TEXT, RSP_INFO, ORG_CODE FROM DECL_RECEIPT" +
					" WHERE REG_NO=? AND ORG_CODE=? AND RSP_GEN_TIME>=? AND RSP_GEN_TIME<? AND (?='' OR DECL_NO=?)";
			}
			else
				throw new NotSupportedException(method);

			using (SqliteConnection connection = new SqliteConnection("Data Source=" + store + ";FailIfMissing=True"))
			{
				SqliteCommand command = new SqliteCommand(sql, connection);
				foreach (string value in new[] { parameter("EntRegNo"), parameter("AreaCode"), Time(parameter("FTime")), Time(parameter("LTime")), number, number })
				{
					SqliteParameter bound = new SqliteParameter();
					bound.Value = value;
					command.Parameters.Add(bound);
				}
				DataSet data = new DataSet();
				new SqliteDataAdapter(command).Fill(data, table);
				return data;
			}
		}

		// An xsd:dateTime as this machine's local time, in the store's format.
		static string Time(string value)
		{
			return XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Local).ToString("yyyy-MM-dd HH:mm:ss");
		}
	}
}
