using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;

namespace RENROLIN.Utils
{
    public class MyService
    {
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Run a query of the server and return its answer as a Xml document, null when the server can't be reached
        /// </summary>
        /// <param name="url"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        public async Task<XmlDocument> Process(string url, string query)
        {
            try
            {
                return MyUtils.GetResourceTextFile(await client.GetStringAsync(url + query));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
