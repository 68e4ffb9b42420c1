/*
 * Holds four mutable strings (a code, two parameters and a description) that the constructor sets
 * together and paired get and set methods read or replace one at a time.
 */
namespace RENROLIN.Utils
{
    public class MyParameters
    {
        private string code, param1, param2, description;

        /// <summary>
        /// Stores the arguments unchanged and unchecked, so null or empty strings are kept and
        /// later returned as given.
        /// </summary>
        public MyParameters(string code, string param1, string param2, string description)
        {
            this.code = code;
            this.param1 = param1;
            this.param2 = param2;
            this.description = description;
        }

        public string getCode()
        {
            return code;
        }

        /// <summary>
        /// Each setter replaces only its own field; the other three keep their values.
        /// </summary>
        public void setCode(string code)
        {
            this.code = code;
        }

        public string getParam1()
        {
            return param1;
        }

        public void setParam1(string param1)
        {
            this.param1 = param1;
        }

        public string getParam2()
        {
            return param2;
        }

        public void setParam2(string param2)
        {
            this.param2 = param2;
        }

        public string getDescription()
        {
            return description;
        }

        public void setDescription(string description)
        {
            this.description = description;
        }
    }
}
