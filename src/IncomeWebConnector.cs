/*
 * Sends HTTP requests and turns the JSON replies into objects of a type the caller chooses, using
 * DataContractJsonSerializer. GetWebResponse sends a GET. PostWebResponse posts a string
 * dictionary as a URL-encoded form, and EncryptedWebResponse follows the same steps. Each call
 * returns null on any failure and leaves the exception message in the static lastError. The next
 * call clears that value, so GetLastError must be read straight after the call that failed.
 */
using System;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using Modules;
using System.IO;
using System.Net;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Json;

namespace IncomeAnalyzer
{
    public class IncomeWebConnector
    {
        /// <summary>
        /// Shared by all three request methods and reset at the start of each one.
        /// </summary>
        static string lastError = "";

        public static object GetWebResponse(string url, Type responseType)
        {
            lastError = "";
            object result = null;
            try
            {
                // A URL that does not create an HttpWebRequest leaves this null, and the
                // NullReferenceException that follows ends in the catch.
                HttpWebRequest webRequest = WebRequest.Create(url) as HttpWebRequest;
                using (HttpWebResponse webResponse = webRequest.GetResponse() as HttpWebResponse)
                {
                    // GetResponse already throws a WebException for most error statuses. This
                    // check catches the remaining non-OK statuses that arrive without an
                    // exception.
                    if (webResponse.StatusCode != HttpStatusCode.OK)
                        throw new Exception(String.Format(
                        "Server error (HTTP {0}: {1}).",
                        webResponse.StatusCode,
                        webResponse.StatusDescription));

                    // responseType must be a data contract type whose member names match the JSON
                    // keys, as IncomeLicense does.
                    DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(responseType);
                    result = jsonSerializer.ReadObject(webResponse.GetResponseStream());
                }
            }
            catch (System.Exception ex)
            {
                // Only the message is kept, not the stack trace, and null is returned.
                lastError = ex.Message;
            }
            return result;
        }

        public static object PostWebResponse(string url, Dictionary<string, string> fieldValuePairs, Type responseType)
        {
            lastError = "";
            object result = null;
            try
            {
                HttpWebRequest httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";

                // One "key=value" entry per dictionary pair, joined with "&" below.
                string[] items = new string[fieldValuePairs.Count()];
                int i = 0;
                foreach (KeyValuePair<string, string> kvp in fieldValuePairs)
                {
                    // Values are percent-encoded and a null value becomes empty, so a note of
                    // "a&b" is sent as note=a%26b. Keys are sent without escaping.
                    items[i] = kvp.Key + "=" + Uri.EscapeDataString(kvp.Value ?? "");
                    ++i;
                }

                // The StreamWriter writes UTF-8, and closing it finishes the request body before
                // GetResponse is called.
                using (StreamWriter dataStream = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    string formattedString = String.Join("&", items);
                    dataStream.Write(formattedString);
                }

                using (HttpWebResponse webResponse = httpWebRequest.GetResponse() as HttpWebResponse)
                {
                    // As in GetWebResponse, this handles non-OK statuses that did not throw.
                    if (webResponse.StatusCode != HttpStatusCode.OK)
                        throw new Exception(String.Format(
                        "Server error (HTTP {0}: {1}).",
                        webResponse.StatusCode,
                        webResponse.StatusDescription));

                    DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(responseType);
                    result = jsonSerializer.ReadObject(webResponse.GetResponseStream());
                }
            }
            catch (System.Exception ex)
            {
                lastError = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Posts the form and reads the JSON reply with exactly the same steps and failure handling
        /// as PostWebResponse.
        /// </summary>
        public static object EncryptedWebResponse(string url, Dictionary<string, string> fieldValuePairs, Type responseType)
        {
            lastError = "";
            object result = null;
            try
            {
                HttpWebRequest httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";

                string[] items = new string[fieldValuePairs.Count()];
                int i = 0;
                foreach (KeyValuePair<string, string> kvp in fieldValuePairs)
                {
                    items[i] = kvp.Key + "=" + Uri.EscapeDataString(kvp.Value ?? "");
                    ++i;
                }

                using (StreamWriter dataStream = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    string formattedString = String.Join("&", items);
                    dataStream.Write(formattedString);
                }

                using (HttpWebResponse webResponse = httpWebRequest.GetResponse() as HttpWebResponse)
                {
                    if (webResponse.StatusCode != HttpStatusCode.OK)
                        throw new Exception(String.Format(
                        "Server error (HTTP {0}: {1}).",
                        webResponse.StatusCode,
                        webResponse.StatusDescription));

                    DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(responseType);
                    result = jsonSerializer.ReadObject(webResponse.GetResponseStream());
                }
            }
            catch (System.Exception ex)
            {
                lastError = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Returns the message from the most recent failed call, or an empty string after a call
        /// that succeeded.
        /// </summary>
        public static string GetLastError()
        {
            return lastError;
        }
    }
}
