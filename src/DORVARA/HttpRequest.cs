/*
 * Holds one HTTP call: URL, parameters, method, context, body bytes and timeout. FinalUrl is the
 * address a loader hits. For GET with parameters it appends them as an escaped query string. Any
 * other method, or no parameters, gives the plain URL and leaves the parameters for the loader to
 * send.
 */
using System;
using System.Text;
using System.Collections;

namespace DORVARA{
    public class HttpRequest{
        /// <summary>
        /// Compared against Method after ToUpper, so a method of "get" also counts as GET.
        /// </summary>
        public static string GET = "GET";
        public static string POST = "POST";

        string url;
        System.Collections.IDictionary paramters;
        string method;
        IDictionary context;
        byte[] data;
        int timeout;
        public string FinalUrl{
        get{ 
            // Method must be set whenever parameters are, or ToUpper throws on null.
            if (paramters != null && method.ToUpper().Equals (HttpRequest.GET)) {
                var str = escapeUrlParams(paramters);
                return url + "?" + str;
              }
              return url;
          }
        }

        string escapeUrlParams(IDictionary paramters){
            var stb = new StringBuilder ();
            var count = paramters.Count;
            var indx = 0;
            foreach(DictionaryEntry entry in paramters){
                indx ++;
                stb.Append(Uri.EscapeDataString(entry.Key.ToString()));
                stb.Append("=");
                // Key and value are escaped separately, so = and & inside them cannot split pairs;
                // a null value throws on ToString.
                stb.Append(Uri.EscapeDataString(entry.Value.ToString()));
                // The separator goes only between pairs, counted against Count, so none trails the
                // last pair.
                if(indx < count){
                    stb.Append("&");
                }
            }
            return stb.ToString();
        }

        #region getter setter
        public string Url{
            get { return url; }
            set { url = value; }
        }

        public System.Collections.IDictionary Paramters{
            get { return paramters; }
            set { paramters = value; }
        }

        public string Method{
            get { return method; }
            set { method = value; }
        }

        public IDictionary Context{
            get { return context; }
            set { context = value; }
        }

        public byte[] Data{
            get { return data; }
            set { data = value; }
        }
        public int TimeoutSeconds{
            get { return timeout; }
            set { timeout = value; }
        }
        #endregion
    }
}
